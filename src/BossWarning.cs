/*
 * Slides moveRoot in from the right screen edge (x = Screen.width) to the origin over moveTime
 * seconds once ResetMoveRoot arms it. Update advances the slide only while Global.isRun is true,
 * and stops once MoveToTarget reports arrival.
 */
using UnityEngine;

public class BossWarning : MonoBehaviour {
	public GameObject moveRoot;
	private bool moveComplete = false;
	private float lapsedTime = 0f;
	private float moveTime = 0.2f;
	private Vector3 moveOrigin = new Vector3(0, 0, 0);
	private Vector3 moveTarget = new Vector3(0, 0, 0);
	
	void Start() {

    }
	
	void Update() {
		if(!Global.isRun) {
			return;
		}
		
		if(!moveComplete) {
			if(MoveToTarget()) {
				moveComplete = true;
			}
		}
    }
	
	public void ResetMoveRoot() {
		if(moveRoot) {
			moveRoot.transform.position = new Vector3(Screen.width, 0, 0);
		}
		
		moveOrigin = new Vector3(Screen.width, 0, 0);
        moveTarget = new Vector3(0, 0, 0);
		
		moveComplete = false;
        lapsedTime = 0f;
	}
	
	/// <summary>
	/// Returns true when the move is finished; with moveTime 0.2 and a 0.05 s frame, one step puts
	/// the root a quarter of the way across. Without moveRoot it reports done at once.
	/// </summary>
	bool MoveToTarget() {
		if(moveRoot) {
			lapsedTime += Time.deltaTime;
			if (lapsedTime >= this.moveTime) {
	            moveRoot.transform.position = this.moveTarget;
	            return true;
	        }
	        moveRoot.transform.position = Vector3.Lerp(this.moveOrigin, this.moveTarget, lapsedTime / this.moveTime);
			return false;
		}
		return true;
	}
}
