using UnityEngine;

public class GuideFingerRotate : MonoBehaviour {
    public Transform positionRoot = null;
    public Transform fingerRoot = null;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Follows the target every frame, even while the game is paused, so the finger stays on a
        // moving UI element.
        if (positionRoot && fingerRoot)
        {
            fingerRoot.position = positionRoot.position;
        }
    }
}
