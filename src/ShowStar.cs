/*
 * Spawns the star prefab as a child at this object's position with unit local scale, and destroys
 * it after 0.3 seconds.
 */
using UnityEngine;

public class ShowStar : MonoBehaviour {
	public GameObject starPrefab;
	public void create(){
		GameObject obj = Instantiate (starPrefab, transform.position, Quaternion.identity) as GameObject;
		obj.transform.parent = transform;
		obj.transform.localScale = Vector3.one;
		Destroy (obj, 0.3f);
	}
}
