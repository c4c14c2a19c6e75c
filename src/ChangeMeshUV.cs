/*
 * Once at start, remaps the mesh's UVs into one cell of a 3-by-3 texture grid picked by indexX and
 * indexY.
 */
using UnityEngine;

public class ChangeMeshUV : MonoBehaviour 
{
	public int indexX = 0;
	public int indexY = 0;
	
	void Start()
	{
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		
		Vector2[] uv = mesh.uv;
		
		for (int i = 0; i < uv.Length; i++ )
		{
			uv[i] = new Vector2((uv[i].x + indexX) * 1.0f /3.0f, (uv[i].y + indexY) * 1.0f /3.0f);
		} 
		
		mesh.uv = uv;
	}
}
