/*
 * Loops a boss bombing attack as a state machine. After each bombCoolDown it locks the current
 * player's position, shows a marker and waits tagTime. It then tweens a bomber across the view.
 * The tween's finish callback, BossBombEffect, plays effects at the locked spot, damages the
 * player if within damageRange and sends the cycle back to FILL through END. A radar object spins
 * one full turn per cooldown meanwhile.
 */
using UnityEngine;

public class BossBomb : MonoBehaviour {

	public GameObject radarRotate;
	public GameObject prefabFire;
	public GameObject prefabExplode;
	public GameObject prefabBomb;
	public GameObject prefabBombTarget;
	
	float lapsedTime = 0;
	public int damageValue = 10000;
	public Vector3 lockTarget;
	public GameObject bombs;

	public float damageRange = 2.0f;
	public float tagTime = 2.0f;
	public float bombCoolDown = 3f;

	public enum BOMB_STATE
	{
		BOMBS_DEFAULT = 0,
		BOMBS_FILL,
		BOMBS_TARGET,
		BOMBS_FIRE,
		BOMBS_END,
	}
	
	BOMB_STATE bombState = BOMB_STATE.BOMBS_DEFAULT;
	float rotateSpeed = 0;

	void Start()
	{	
		// Angular speed for one full turn per cooldown: with the default 3 s, about 2.09 per
		// second.
		rotateSpeed = (Mathf.PI * 2) / bombCoolDown;
	}
	
	void Update()
	{
		if(!Global.isRun)
			return;
		
		if(radarRotate)
			radarRotate.transform.RotateAround(Vector3.up, Time.deltaTime * rotateSpeed);
		
		switch(bombState)
		{
		case BOMB_STATE.BOMBS_DEFAULT:
			{
				lapsedTime = 0;			
				bombState = BOMB_STATE.BOMBS_FILL;
			}
			break;
		case BOMB_STATE.BOMBS_FILL:
			{	
				lapsedTime += Time.deltaTime;		
				if(lapsedTime >= bombCoolDown)
				{
					// Overshoot carries into the next phase instead of being reset.
					lapsedTime -= bombCoolDown;
					bombState = BOMB_STATE.BOMBS_TARGET;
					// With no player found, it stays in FILL and tries again a full cooldown
					// later.
					if(SetBombTarget() == false)
						bombState = BOMB_STATE.BOMBS_FILL;

				}
			}
			break;
		case BOMB_STATE.BOMBS_TARGET:
			{
				lapsedTime += Time.deltaTime;
				if(lapsedTime >= tagTime)
				{
					lapsedTime -= tagTime;
					bombState = BOMB_STATE.BOMBS_FIRE;
					if(SetBossBomb() == false)
					{
						bombState = BOMB_STATE.BOMBS_END;
					}
				}
			}
			break;
		case BOMB_STATE.BOMBS_FIRE:
			{
			}
			break;
		case BOMB_STATE.BOMBS_END:
			{
				bombState = BOMB_STATE.BOMBS_FILL;
			}
			break;
		}
	}

	bool SetBossBomb()
	{
		if(prefabBomb)
		{
			bombs = Instantiate(prefabBomb, Vector3.zero, Quaternion.identity) as GameObject;
			if(bombs.GetComponent<TweenPosition>())
			{
				bombs.GetComponent<TweenPosition>().from = new Vector3(Camera.main.transform.position.x - 25, 0, Camera.main.transform.position.z + 16);
				bombs.GetComponent<TweenPosition>().to = new Vector3(Camera.main.transform.position.x + 25, 0, Camera.main.transform.position.z + 16);
				bombs.GetComponent<TweenPosition>().eventReceiver = gameObject;
				bombs.GetComponent<TweenPosition>().callWhenFinished = "BossBombEffect";
			}
			return true;
		}
		return false;
	}

	public void BossBombEffect()
	{
		if(prefabFire)
		{
			GameObject fire = Instantiate(prefabFire, lockTarget + new Vector3(0, 1.5f, 0), Quaternion.identity) as GameObject;
			Destroy(fire, 3);
		}
		
		if(prefabExplode)
		{
			GameObject explode = Instantiate(prefabExplode, lockTarget + new Vector3(0, 1.5f, 0), Quaternion.identity) as GameObject;
			Destroy(explode, 1.5f);
		}
		
		if(bombs)
		{
			Destroy(bombs);
		}
		
		//******投炸彈時玩家
		GameObject curPlayer = GameObject.FindGameObjectWithTag("CURPLAYER");
		if(curPlayer)
		{
			// The check uses the position locked at targeting, so a player who moves beyond
			// damageRange during tagTime and the flight takes no damage.
			if(Vector3.Distance(curPlayer.transform.position, lockTarget) < damageRange)
			{
				curPlayer.GetComponent<HealthAI>().ChangeHealth(damageValue);
			}
		}
		
		bombState = BOMB_STATE.BOMBS_END;
	}
	
	bool SetBombTarget()
	{
		GameObject curPlayer = GameObject.FindGameObjectWithTag("CURPLAYER");
		if(curPlayer)
		{
			lockTarget = curPlayer.transform.position;
			if(prefabBombTarget)
			{
				GameObject target = Instantiate(prefabBombTarget, curPlayer.transform.position, Quaternion.identity) as GameObject;
				Destroy(target, tagTime);
			}
			return true;
		}
		return false;
	}
}

/// <summary>
/// Timing settings for one attack; cooldownLapsedTime and attackSequence are runtime state kept out
/// of serialization.
/// </summary>
[System.Serializable]
public class ATTACK_UNIT
{	
	public float fillTime = 0.0f;				// 裝彈時間
	public float cooldownTime = 0.0f;			// 總冷卻時間	
	public float fireSpanTime = 0.0f;			// 攻擊間隔
	
	[System.NonSerialized]
	public float cooldownLapsedTime = 0;		// 冷卻時間
	
	public int fireCounter = 0;					// 攻擊次數(不超過序列容量)
	[System.NonSerialized]
	public bool attackSequence;					// 是否要執行攻擊
}
