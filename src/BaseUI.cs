using UnityEngine;

/// <summary>
/// Holds two corner anchors; Start and Update do nothing.
/// </summary>
public class BaseUI : MonoBehaviour {
	
	public Transform leftTop;
	public Transform rightBottom;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
