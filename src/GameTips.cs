using UnityEngine;

/// <summary>
/// Holds only a label reference; it has no behaviour.
/// </summary>
public class GameTips : MonoBehaviour {
    public GameObject tipsLabel;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	    
    }
}
