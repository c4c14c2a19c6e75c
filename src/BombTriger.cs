/*
 * Runs one bombing skill: it spawns three bombs, and each bomb drop damages a few of the enemies
 * found at Start and clears enemy bullets once. About 0.4 s in, every found enemy is hit. When all
 * bombs are gone, every found enemy is hit again, the triger destroys itself and Global.bombing is
 * cleared. Start must capture the enemies and the damage value before any bomb calls BombAction.
 */
using UnityEngine;
using System.Collections.Generic;

public class BombTriger : MonoBehaviour {
	
	public GameObject prefabBomb;
	int bombsCount = 3;
	float timeRange = 1.0f;
	List<GameObject> bombList = new List<GameObject>();
	
	GameObject[] enemyArry;
	int removeIndex = 0;
	int groupMax = 0;
	float clearTime = 0.4f;
	float clearLapsedTime = 0;
	bool removeBullet = false;
	int skillDamageValue;

	void Start()
	{
		SetBomb();
		GetEnemyArry();
		skillDamageValue = Global.useEquipData.useSkill;
	}
	
	void Update()
	{
		if(!Global.isRun)
			return;
		
		// At most one destroyed bomb is pruned per frame; the break stops the loop from skipping
		// the element that shifts into index i after RemoveAt.
		for(int i = 0; i < bombList.Count; i++)
		{
			if(bombList[i] == null)
			{
				bombList.RemoveAt(i);
				break;
			}
		}
		
		if(bombList.Count == 0)
		{
			HurtAllEnemy();
			Destroy(gameObject);
			Global.bombing = false;
		}
		
		if(clearLapsedTime < clearTime)
		{
			clearLapsedTime += Time.deltaTime;
			if(clearLapsedTime >= clearTime)
				HurtAllEnemy();
		}
	}
	
	void SetBomb()
	{	
		if(prefabBomb)
		{
			for(int i = 0; i < bombsCount; i++)
			{
				GameObject bomb = Instantiate(prefabBomb, new Vector3(0, 50, 0), Quaternion.identity) as GameObject;
				// Bombs start 8 units apart in x around the camera, with odd indices shifted 5 in
				// z, then tween straight to z=30.
				bomb.GetComponent<TweenPosition>().from = new Vector3(Camera.main.transform.position.x - 8 + 8 * i, 5, Camera.main.transform.position.z + (i % 2) * 5);
				bomb.GetComponent<TweenPosition>().to = new Vector3(Camera.main.transform.position.x - 8 + 8 * i, 5, 30);
				bomb.GetComponent<Bomb>().SetTriger(gameObject);
				bombList.Add(bomb);
			}
		}
	}
	
	void RemoveEnemyBullet()
	{
		if(removeBullet)
			return;
		
		removeBullet = true;
		GameObject[] bullets = GameObject.FindGameObjectsWithTag("ENEMYBULLET");
		for(int i = 0; i < bullets.Length; i++)
		{
			Destroy(bullets[i]);
		}
	}
	
	void HurtAllEnemy()
	{
		for(int i = 0; i < enemyArry.Length; i++)
		{
			if(enemyArry[i])
			{
				if(enemyArry[i].GetComponent<HealthAI>())
				{
					enemyArry[i].GetComponent<HealthAI>().ChangeHealth(skillDamageValue);
				}
			}
		}
	}

	
	// Start
	void GetEnemyArry()
	{
		enemyArry = GameObject.FindGameObjectsWithTag("ENEMY");
		// A third of the enemies, but at least 1: 7 enemies give 2.
		groupMax = enemyArry.Length / 3;
		if(groupMax == 0)
			groupMax = 1;
	}
	
	public void BombAction()
	{
		// The int upper bound is exclusive, so with groupMax 3 each drop hits the first 1 or 2
		// enemies in array order that have a HealthAI; with groupMax 1 it hits one.
		int valueRandom = Random.Range(1, groupMax);
		int count = 0;
		for(int i = 0; i < enemyArry.Length; i++)
		{
			if(count >= valueRandom)
				break;
			
			if(enemyArry[i])
			{
				if(enemyArry[i].GetComponent<HealthAI>())
				{
					enemyArry[i].GetComponent<HealthAI>().ChangeHealth(skillDamageValue);
					count += 1;
				}
			}
		}
		
		RemoveEnemyBullet();
	}
}
