/*
 * Once at start, merges the child meshes (this object's own included) in world coordinates into a
 * new mesh on its own MeshFilter, deactivating each source and then reactivating this object.
 */
using UnityEngine;

public class CombineMesh : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
		MeshFilter[] filters = GetComponentsInChildren <MeshFilter> ();
		CombineInstance[] combine = new CombineInstance[filters.Length];
		
		for (int i = 0; i < filters.Length; i++)
		{
			combine[i].mesh = filters[i].sharedMesh;
			combine[i].transform = filters[i].transform.localToWorldMatrix;
			filters[i].gameObject.active = false;
		}
			
		transform.GetComponent<MeshFilter>().mesh = new Mesh();
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
		transform.gameObject.active = true;
		

	
	}

}
