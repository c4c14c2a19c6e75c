using UnityEngine;

/// <summary>
/// Floating HUD tip, the twin of LabelMove: drifts while Global.isRun and is removed after duration.
/// </summary>
public class TipsLabelMove : MonoBehaviour 
{
	private float moveLapsedTime = 0.0f;
	public float duration = 1.0f;

	private Vector3 direct = new Vector3(0.0f, 0.2f, 0.0f); 

	void Update () 
	{
		if(!Global.isRun) return;
		Vector3 temp = transform.position;
		temp += direct * Time.deltaTime;
		transform.position = temp;

		moveLapsedTime += Time.deltaTime;
		if(moveLapsedTime >= duration)
		{
			NGUITools.Destroy(gameObject);
		}
	}

	// Pickup tips drift up to 60 degrees left or right of straight up, so several do not overlap.
	public void RandomDirection()
	{
		float angle = Random.Range(-60.0f, 60.0f) * Mathf.Deg2Rad;
		direct = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0.0f) * direct.magnitude;
	}
}
