using UnityEngine;

/// <summary>
/// Holds tuning values for homing bullets; Start and Update do nothing here.
/// </summary>
public class TrackBullet : MonoBehaviour 
{
	GameObject trackNode;
	public float reactionTime = 0;
	public float gyrationRadius = 2.0f;
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
			
	}
}
