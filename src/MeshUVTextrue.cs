/*
 * Animates a sprite sheet of h columns by l rows, stepping to the next frame every speed seconds
 * and wrapping to the first after h*l frames.
 */
using UnityEngine;

public class MeshUVTextrue : MonoBehaviour 
{
	private float lapsedTime = 0;
	private int index = 0;
	public int h;
	public int l;
	Mesh mesh;
	Vector2[] uv;
	Vector2[] frameUV;
	public float speed = 0.1f;
	// Use this for initialization
	void Start ()
	{
		mesh = GetComponent<MeshFilter>().mesh;
		uv = mesh.uv;
		// mesh.uv returns a new copy, so uv keeps the original coordinates while frameUV is
		// rewritten each step.
		frameUV = mesh.uv;
	}
	
	// Update is called once per frame
	void Update () 
	{
		lapsedTime += Time.deltaTime;
		
		if(lapsedTime > speed)
		{
			lapsedTime = 0;
			index++;
			
			if(index > h*l-1)
			{
				index = 0;
			}
			
			// With h=4, index 5 gives column 1, row 1.
			int column = index % h;
			int row = index / h;
			
			for (int a = 0; a < uv.Length; a++)
			{
				
				frameUV[a] = new Vector2((uv[a].x + column)* 1.0f/h , (uv[a].y + row) * 1.0f/ l);   
			}
			
			mesh.uv = frameUV;
		}
	}
}
