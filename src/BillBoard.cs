using UnityEngine;

public class BillBoard : MonoBehaviour {
    private Vector3 v;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (!Global.isRun)
        {
            return;
        }
        // Faces the main camera every frame while the game is running.
        transform.LookAt(Camera.main.transform.position);
	}
}
