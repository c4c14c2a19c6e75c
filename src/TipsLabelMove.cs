using UnityEngine;

/// <summary>
/// Floating HUD tip: a LabelMove whose drift direction can be turned.
/// </summary>
public class TipsLabelMove : LabelMove 
{
	// Pickup tips drift up to 60 degrees left or right of straight up, so several do not overlap.
	public void RandomDirection()
	{
		float angle = Random.Range(-60.0f, 60.0f) * Mathf.Deg2Rad;
		direct = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0.0f) * direct.magnitude;
	}
}
