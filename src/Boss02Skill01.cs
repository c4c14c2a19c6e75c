/*
 * Telegraphs a boss strike at castPosition. An alert effect shows for alertTime; then the cast
 * effect appears and the current player is damaged once if within damageRange. After castTime the
 * cast effect and this object are removed. SetDuePosition and SetDamageValue have to be called
 * before Start and the first Update for the alert placement and the damage to use them.
 */
using UnityEngine;

public class Boss02Skill01 : MonoBehaviour {

	public GameObject prefabAlertRectEffect;
	GameObject alertRectEffect;
	public GameObject prefabCastEffect;
	GameObject castEffect;
	
	public float alertTime = 0.5f;
	public float damageRange = 2.5f;
	public float castTime = 0.5f;
	Vector3 castPosition = new Vector3(0, 0, 0);
	
	float lapsedTime = 0;
	int castState = 0;
	int damageValue = 0;

	void Start()
	{
		if(prefabAlertRectEffect)
		{
			alertRectEffect = Instantiate(prefabAlertRectEffect, castPosition, Quaternion.identity) as GameObject;
		}
	}

	void Update()
	{
		switch(castState)
		{
		case 0:
			{
				lapsedTime += Time.deltaTime;
				if(lapsedTime > alertTime)
				{
					castState = 1;
					lapsedTime = 0;

					if(alertRectEffect)
					{
						Destroy(alertRectEffect);
					}

					if(prefabCastEffect)
					{
						castEffect = Instantiate(prefabCastEffect, castPosition, Quaternion.identity) as GameObject;
					}
					ChangeHealth();
				}
			}
			break;
		case 1:
			{
				lapsedTime += Time.deltaTime;
				if(lapsedTime > castTime)
				{
					castState = 2;
					lapsedTime = 0;

					if(castEffect)
					{
						Destroy(castEffect);
					}
					// The object is destroyed in the same step that sets state 2, so no case for
					// it is needed.
					Destroy(gameObject);
				}
			}
			break;
		}
	}
	
	public void SetDuePosition(Vector3 pos)
	{
		castPosition = pos;
	}

	public void SetDamageValue(int value)
	{
		// Half the given damage, truncated: 35 becomes 17, and 1 becomes 0, which ChangeHealth
		// treats as no damage.
		damageValue = (int)(value * 0.5f);
	}
	
	void ChangeHealth()
	{
		if(damageValue > 0)
		{
			GameObject curPlayer = GameObject.FindGameObjectWithTag("CURPLAYER");
			if(curPlayer)
			{
				if(Vector3.Distance(castPosition, curPlayer.transform.position) < damageRange)
				{
					curPlayer.GetComponent<HealthAI>().ChangeHealth(damageValue);
				}
			}
		}
	}
}
