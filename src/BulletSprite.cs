/*
 * Builds a flat textured quad that shows one named sprite from an NGUI atlas. SetSpriteTextrue
 * does all the work, and Update only returns early while Global.isRun is false.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BulletSprite : MonoBehaviour 
{
	public UIAtlas spriteAtlas;
	public string spriteName;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!Global.isRun)
		{
			return;
		}
	}
	
	void SetSpriteTextrue()
	{
		UISpriteData spriteData = null;
		if (spriteAtlas!= null)
			spriteData = spriteAtlas.GetSprite(spriteName);
		if (spriteData != null)
		{

			Mesh mesh = new Mesh();
			GetComponent<MeshFilter>().mesh = mesh;
			
	        Vector2[] uv = new Vector2[4];
	        Vector3[] vertices = new Vector3[4];
	        int[] triangles = new int[] { 0, 1, 2, 1, 3, 2 };
	        Vector3[] normals = new Vector3[4];
			
			// The quad lies in the XZ plane from -1 to 1 with normals pointing up, and the index
			// list forms two triangles that share vertices 1 and 2.
			vertices[0] = new Vector3(-1, 0, 1);		
			vertices[1] = new Vector3(1, 0, 1);
			vertices[2] = new Vector3(-1, 0, -1);		
			vertices[3] = new Vector3(1, 0, -1);
			
			normals[0] = new Vector3(0, 1, 0);
			normals[1] = new Vector3(0, 1, 0);
			normals[2] = new Vector3(0, 1, 0);
			normals[3] = new Vector3(0, 1, 0);			
			
			// The sprite's pixel rect is converted to 0–1 texture coordinates using the size of
			// the shared material's main texture.
			Rect rectCoord = NGUIMath.ConvertToTexCoords(new Rect(spriteData.x, spriteData.y, spriteData.width, spriteData.height), renderer.sharedMaterial.mainTexture.width, renderer.sharedMaterial.mainTexture.height);
			Rect coordInPixels = NGUIMath.ConvertToPixels(rectCoord, renderer.sharedMaterial.mainTexture.width, renderer.sharedMaterial.mainTexture.height, true);
			
			// Vertices at z = -1 take the rect's lower edge and those at z = 1 take its upper
			// edge.
			uv[2] = new Vector2 (rectCoord.x, rectCoord.y);
			uv[3] = new Vector2 (rectCoord.width + rectCoord.x, rectCoord.y);
			uv[0] = new Vector2 (rectCoord.x, rectCoord.height + rectCoord.y);
			uv[1] = new Vector2 (rectCoord.width + rectCoord.x, rectCoord.height + rectCoord.y);
			
			mesh.vertices = vertices;
			mesh.uv = uv;	
			mesh.normals = normals; 
			mesh.triangles = triangles;
			
			// Width follows the sprite's aspect ratio, scaled by 0.9: a 64 by 32 pixel sprite
			// gives a scale of 1.8, 1, 0.9.
			transform.localScale = new Vector3((coordInPixels.width/coordInPixels.height)*0.9f, 1, 0.9f);			
		}
	}
}
