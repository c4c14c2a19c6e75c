using UnityEngine;

public class MeshUVTextrue : MonoBehaviour 
{
	private float t = 0;
	private int index = 0;
	public int h;
	public int l;
	Mesh mesh;
	Vector2[] uv;
	Vector2[] uv1;
	public float speed = 0.1f;
	// Use this for initialization
	void Start ()
	{
		mesh = GetComponent<MeshFilter>().mesh;
		uv = mesh.uv;
		// The two arrays are separate copies, so uv keeps the original coordinates that every
		// frame is computed from.
		uv1 = mesh.uv;
	}
	
	// Update is called once per frame
	void Update () 
	{
		t += Time.deltaTime;
		
		// speed is the frame duration in seconds, not a rate.
		if(t > speed)
		{
			t = 0;
			index++;
			
			// The frame cycles through an h-column by l-row sheet; h and l must be nonzero.
			if(index > h*l-1)
			{
				index = 0;
			}
			
			int i = index % h;
			int j = index / h;
			
			for (int a = 0; a < uv.Length; a++)
			{
				
				uv1[a] = new Vector2((uv[a].x + i)* 1.0f/h , (uv[a].y + j) * 1.0f/ l);   
			}
			
			mesh.uv = uv1;
		}
	}
}
