/*
 * Makes moveObject hop 0.05 up and down every tenth of a second around its starting local
 * position. Once SetSignMove(true) is called, it also scrolls the texture of texturUVObject.
 */
using UnityEngine;

public class ClearLevelSign : MonoBehaviour
{
	private float lapsedTime = 0;
	
	public GameObject moveObject;
	private Vector3 moveLocalOrigin;
	
	public GameObject texturUVObject;
	private float UVLapsedTime = 0;
	
	private bool trackMove = false;
	
	// Use this for initialization
	void Start()
	{
		if (moveObject)
		{
			moveLocalOrigin = moveObject.transform.localPosition;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		lapsedTime += Time.deltaTime;
		
		// The value alternates between 0 and 1 each 0.1 s; for example, 0.25 s gives 2 % 2 = 0.
		int hop = (int)(lapsedTime * 10) % 2;
		
		if (moveObject)
			moveObject.transform.localPosition = moveLocalOrigin + new Vector3(0, hop * 0.05f, 0);
		if (trackMove)
		{
			// The offset falls by one per second and wraps back into the range 0 to 1.
			UVLapsedTime -= Time.deltaTime;
			if (UVLapsedTime < 0)
				UVLapsedTime ++;
			
			if (texturUVObject)
				texturUVObject.renderer.material.SetTextureOffset("_MainTex", new Vector2(UVLapsedTime, 0));
		}
	}
	
	public void SetSignMove(bool isMove)
	{
		trackMove = isMove;
	}
}
