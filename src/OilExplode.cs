/*
 * Applies one burst of damage around its position and then removes itself. Start spawns an
 * optional effect that lasts five seconds, runs ChangeHealth once and destroys the object.
 * SetDamageValue has to be called before Start runs, or damageValue stays zero and nothing is hit.
 */
using UnityEngine;

public class OilExplode : MonoBehaviour 
{
	public GameObject prefabExplodeEffect;
	int damageValue;	
	float lengthRange;
	int damageFinalValue;
	float explodeRange = 20;			//爆炸范围
	
	// Use this for initialization
	void Start ()
	{		
		if (prefabExplodeEffect)
		{
			GameObject effect = Instantiate(prefabExplodeEffect, transform.position, Quaternion.identity) as GameObject;
			Destroy(effect, 5.0f);
		}
		ChangeHealth();
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		
	}
	
	public void SetDamageValue(int value)
	{
		damageValue = value;
	}
	
	void ChangeHealth()
	{	
		if (damageValue > 0)
		{
			GameObject[] enemyArry = GameObject.FindGameObjectsWithTag("ENEMY");
			foreach (GameObject enemy in enemyArry)
			{
				// Damage falls off linearly to zero at 20 units. With damageValue 100 and a target
				// 5 units away, lengthRange is 15 and the damage is 100 * 15 / 20 = 75.
				lengthRange = explodeRange - Vector3.Distance(enemy.transform.position, transform.position);
				if (lengthRange > 0)
				{
					damageFinalValue = (int)(damageValue*lengthRange/explodeRange);	
					// Truncation can give 0 near the edge, so anything in range takes at least 1.
					if (damageFinalValue <= 0)
					{
						damageFinalValue = 1;
					}		
					enemy.GetComponent<HealthAI>().ChangeHealth(damageFinalValue);
				}	
			}
			
			GameObject[] vipArry = GameObject.FindGameObjectsWithTag("VIP");
			foreach (GameObject vip in vipArry)
			{
				lengthRange = explodeRange - Vector3.Distance(vip.transform.position, transform.position);
				if (lengthRange > 0)
				{
					damageFinalValue = (int)(damageValue*lengthRange/explodeRange);	
					if (damageFinalValue <= 0)
					{
						damageFinalValue = 1;
					}		
					vip.GetComponent<HealthAI>().ChangeHealth(damageFinalValue);
				}	
			}
			
			// Only one object tagged CURPLAYER is looked up.
			GameObject curPlayer = GameObject.FindGameObjectWithTag("CURPLAYER");
			if (curPlayer)
			{
				lengthRange = explodeRange - Vector3.Distance(curPlayer.transform.position, transform.position);
				if (lengthRange > 0)
				{
					damageFinalValue = (int)(damageValue*lengthRange/explodeRange);	
					if (damageFinalValue <= 0)
					{
						damageFinalValue = 1;
					}		
					curPlayer.GetComponent<HealthAI>().ChangeHealth(damageFinalValue);
				}	
			}
		}
	}
}
