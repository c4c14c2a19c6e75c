/*
 * Spawns enemies at this point on a fixed cycle. Start snaps the point to the centre of a 2.5-unit
 * grid cell. While the game runs, Update asks LevelEnemy for an enemy each cycleTime seconds if
 * the enemy cap isn't reached, no enemy or player is in the trigger, and no probe ray hits below.
 */
using UnityEngine;

public class TrigerNPC : MonoBehaviour
{
	private float lapsedTime = 0.0f;
	public float cycleTime = 2.0f;
	private GameObject levelEnemy;
	
	public System.Collections.Generic.List<Transform> trigerEmptyList = new System.Collections.Generic.List<Transform>();
	bool aroundEmpty = true;
	
	void Start()
	{
		lapsedTime = cycleTime;
		levelEnemy = GameObject.Find("PrefabLevelEnemy");
		
		Vector3 tarPos = gameObject.transform.position;
		// The cast truncates toward zero: x of 6.0 gives (int)2.4 = 2, so 5 + 1.25 = 6.25.
		tarPos = new Vector3((int)(tarPos.x / 2.5f) * 2.5f + 1.25f, 0f, (int)(tarPos.z / 2.5f) * 2.5f + 1.25f);
		gameObject.transform.position = tarPos;
	}
	
	void Update()
	{
		if(!Global.isRun)
		{
			return;
		}
		
		// The timer stops growing at cycleTime, so a blocked spawn fires on the first free frame
		// without building up extra spawns.
		if(lapsedTime < cycleTime)
		   lapsedTime += Time.deltaTime;
		if(lapsedTime >= cycleTime && aroundEmpty)
		{
			TrigerCreate();
			lapsedTime = lapsedTime - cycleTime;
		}
	}
	
	void TrigerCreate()
	{
		if(Global.sCurrentEnemyMax >= Global.sEnemyMax)
			return;
		
		if(!TrigerEmpty())
		{
			return;
		}
		
		if(levelEnemy && levelEnemy.GetComponent<LevelEnemy>())
		{
			levelEnemy.GetComponent<LevelEnemy>().EnemyCreate(gameObject);
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		if(other.tag == "ENEMY" || other.tag == "CURPLAYER")
		{
			aroundEmpty = false;
		}
		else
		{
			aroundEmpty = true;
		}
	}
	
	// Whatever leaves frees the spot; a collider still inside blocks it again on its next stay.
	void OnTriggerExit(Collider other)
	{
		aroundEmpty = true;
	}
	
	public bool TrigerEmpty()
	{
		for(int i = 0; i < trigerEmptyList.Count; i++)
		{
			Debug.DrawRay(trigerEmptyList[i].position, Vector3.down);
			if(Physics.Raycast(trigerEmptyList[i].position, Vector3.down, 1.9f))
			{
				return false;
			}
		}
		return true;
	}
}
