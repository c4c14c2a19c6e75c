/*
 * Moves this object to a random open spot whenever the object named "Kill" comes within 1 unit of
 * it, while Global.isRun is set.
 */
using UnityEngine;

public class Trageter : MonoBehaviour {
	GameObject killer;
	Vector3 orignRay;
	// Use this for initialization
	void Start () {
		killer = GameObject.Find("Kill");
	}
	
	// Update is called once per frame
	void Update () {
		if (!Global.isRun)
		{
			return;
		}
		if (null != killer)
		{
			float dist = (killer.transform.position - transform.position).magnitude;
			if (1f > dist)
			{
				RandomPos();
			}
		}
	}
	void RandomPos()
	{
		orignRay.y = 10;
		// The loop has no increment and ends only at break. It retries random points (x in -25 to
		// 25, z in -17 to 17) until a ray from height 10 going down 9.9 units hits nothing, then
		// places the object at y 0.
		for (int i=0; i<1;)
		{
			orignRay.x = Random.Range(-25f, 25f);
			orignRay.z = Random.Range(-17f, 17f);
			if (!Physics.Raycast(orignRay, Vector3.down, 9.9f))
			{
				orignRay.y = 0;
				transform.position = orignRay;
				break;
			}
		}
	}
}
