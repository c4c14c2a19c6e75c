/*
 * Stretches moveObject along its x axis and tiles its texture by lengthScale, which spawners can
 * set before Start runs. The texture offset then scrolls at a rate that does not depend on frame
 * rate.
 */
using UnityEngine;

public class PathMoveUV : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		if (moveObject)
		{
			moveMat = moveObject.renderer.material;
			moveMat.SetTextureScale("_MainTex", new Vector2(lengthScale, 1));
			moveObject.transform.localScale = new Vector3(lengthScale, 1, 1);
		}
	}
	
	public float t;
	public GameObject moveObject;
	public float u = -0.002f;
	public float v = -0.005f;
	public float scale = 1;
	private Material moveMat;
	private Vector2 textureOffset = new Vector2(0, 0);
	public float lengthScale = 1;
	// Update is called once per frame
	void Update()
	{
		if (moveMat)
		{
			t += Time.deltaTime;
			if (t > 0.01)
			{
				// Each step is scaled by the elapsed time times 60, so the speed is u*scale*60 per
				// second; u = -0.002 gives -0.12 per second.
				textureOffset = new Vector2(textureOffset.x + u * scale * t * 60, textureOffset.y + v * scale * t * 60);
				
				moveMat.SetTextureOffset("_MainTex", textureOffset);
				t = 0;
			}
		}
	}
}
