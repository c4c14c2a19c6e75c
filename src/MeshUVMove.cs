using UnityEngine;

public class MeshUVMove : MonoBehaviour {

	public float speedU;

	public float speedV = 0.0f;


	Mesh mesh;
	Vector2[] uv;
	
	
		// Use this for initialization
	void Start () 
	{
		mesh = GetComponent<MeshFilter>().mesh;
		uv = mesh.uv;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// UVs accumulate without wrapping, so the texture must use repeat wrap mode; Start must have
	/// run first.
	/// </summary>
	public void MoveUV()
	{
		for (int i = 0; i < uv.Length; i++ )
		{
			uv[i] += new Vector2(Time.deltaTime * speedU, Time.deltaTime * speedV);
		} 
		
		mesh.uv = uv;
	}
	
}
