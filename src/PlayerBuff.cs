using UnityEngine;

/// <summary>
/// Has no behaviour.
/// </summary>
public class PlayerBuff : MonoBehaviour {
	
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void AddHealth(){
	}
}
