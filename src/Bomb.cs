/*
 * Drops fire and explosion effects under the bomb at random intervals while a TweenPosition set up
 * by BombTriger carries it. On each drop it also calls BombAction on the triger passed in through
 * SetTriger.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {

	public GameObject prefabFire;
	public GameObject prefabExplode;
	public GameObject prefabShockwave;
	
	float lapsedTime = 0;
	float coolTime = 0.2f;
	GameObject bombTriger;
	
	void Start()
	{
		coolTime = Random.Range(0.3f, 0.5f);
	}
	
	void Update()
	{
		if(!Global.isRun)
			return;
		
		lapsedTime += Time.deltaTime;		
		if(lapsedTime > coolTime)
		{
			// Subtracting keeps the overshoot: 0.47 elapsed against 0.4 leaves 0.07 toward the
			// next, rerolled 0.3–0.5 s interval.
			lapsedTime -= coolTime;
			coolTime = Random.Range(0.3f, 0.5f);
			DropBomb();									// show skill
		}
	}
	
	public void RemoveAction()
	{
		Destroy(gameObject);
	}
	
	void DropBomb()
	{	
		// Y is flattened to 0, so effects appear 1.5 above ground rather than at the bomb's
		// height.
		Vector3 pos = new Vector3(transform.position.x, 0, transform.position.z);
		if(prefabFire)
		{
			GameObject fire = Instantiate(prefabFire, pos + new Vector3(0, 1.5f, 0), Quaternion.identity) as GameObject;
			Destroy(fire, 3);
		}

		if(prefabExplode)
		{
			GameObject explode = Instantiate(prefabExplode, pos + new Vector3(0, 1.5f, 0), Quaternion.identity) as GameObject;
			Destroy(explode, 1.5f);
		}
		
		if(bombTriger)
		{
			if(bombTriger.GetComponent<BombTriger>())
			{
				bombTriger.GetComponent<BombTriger>().BombAction();
			}
		}
	}
	
	public void SetTriger(GameObject triger)
	{
		bombTriger = triger;
	}
}
