/*
 * Keeps a newly spawned unit hidden behind a spawn effect for showPlayerTime seconds. It then sets
 * RoleData.isCreate, which MoveAI's Update waits for, and shows the model and its blood bar
 * exactly once.
 */
using UnityEngine;

public class RoleAvatar : MonoBehaviour {
	public GameObject modelRoot;
	public GameObject prefabCreateEffect;
	public float showLapsedTime;
	public float effectExistTime = 3f;
	public float showPlayerTime = 0.75f;
	// Use this for initialization
	void Start () {
		modelRoot.SetActive(false);
		if(prefabCreateEffect) {
			GameObject go = Instantiate(prefabCreateEffect, transform.position, Quaternion.identity) as GameObject;
			Destroy(go, effectExistTime);
		}
	}
	void Update() {
		if(showLapsedTime < showPlayerTime) {
			showLapsedTime += Time.deltaTime;
			if(showLapsedTime >= showPlayerTime) {
				GetComponent<RoleData>().isCreate = true;
				modelRoot.SetActive(true);
				if(GetComponent<HealthAI>()) {
					GetComponent<HealthAI>().ShowBloodBar();
				}
			}
		}
	}
}
