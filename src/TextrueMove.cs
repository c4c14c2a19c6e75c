using UnityEngine;

public class TextrueMove : MonoBehaviour {
	public float t = 0.0f;//计时器 
	private Material mat; 
	//调整 刷新的时间 下面偏移的量
	public float u = -0.002f,v = -0.005f,scale = 1.0f;
	//贴图偏移初始值
	Vector2 textureOffset = new Vector2(0.0f,0.0f);
	void Start () {
		//得到材质
		mat = renderer.material;
	}
	
	void Update () {
		
		t += Time.deltaTime;//不停的叠加 时间做计数器；
		if(t > 0.01)
		{
			//不停的重新 给uv赋值，形成动画效果
			textureOffset = new Vector2(textureOffset.x+u*scale*t*60,textureOffset.y+v*scale*t*60);			
			mat.SetTextureOffset("_MainTex",textureOffset);	
			t = 0.0f;//计数器 清 ，重新 计时
		}
	}	
}
