/*
 * Moves a star sprite upward at the speed given by SetCallback, and tells its RewardFlashStar
 * spawner when it is destroyed so the live count drops.
 */
using UnityEngine;
public class RewardFlastStarItem : MonoBehaviour {

	private GameObject callbackObject;
	private float moveSpeed = 1f;
	private Vector3 moveDirect = new Vector3 (0f, 1f, 0f);
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// moveDirect.y holds the speed, so the star rises that many local units per second.
		transform.localPosition += moveDirect * Time.deltaTime;
	}
	
	public void SetCallback (GameObject go, float speed) {
		callbackObject = go;
		moveDirect.y = speed;
	}
	
	void OnDestroy () {
		if (callbackObject && callbackObject.GetComponent<RewardFlashStar>()) {
			callbackObject.GetComponent<RewardFlashStar>().ItemDestroyCallback();
		}
	}
}
