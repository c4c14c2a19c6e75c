using UnityEngine;

/// <summary>
/// Empty behaviour; it does nothing at Start or per frame.
/// </summary>
public class BossLighting05 : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
