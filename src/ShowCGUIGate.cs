using UnityEngine;

/// <summary>
/// Placed in the cutscene so the gate appears when this object starts, e.g. after the camera move.
/// </summary>
public class ShowCGUIGate : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		GlobalUI.self.ShowCGUIGate();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
