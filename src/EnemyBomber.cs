/*
 * Runs a single bomber strike and then destroys itself. A target marker shows at lockTarget for
 * warningTime. A bomber is then moved by linear interpolation across the view over bomberFlyTime.
 * On arrival, effects play at lockTarget and a current player within damageRange loses a fraction
 * of its maximum health. SetBomberInfo has to run before Start, because Start places the marker at
 * lockTarget.
 */
using UnityEngine;

public class EnemyBomber : MonoBehaviour {
	
	public GameObject prefabEnemyBomber;			// 飛行物
	GameObject enemyBomber;
	public GameObject prefabFire;
	public GameObject prefabExplode;
	public GameObject prefabBombTarget;
	
	float lapsedTime = 0;
	/// <summary>
	/// A fraction of the player's maximum health, not a flat amount; SetBomberInfo defaults it to
	/// 0.2.
	/// </summary>
	float damageValue = 0.1f;
	float damageRange = 2.0f;
	public float warningTime = 2.0f;
	public float bomberFlyTime = 0.8f;
	Vector3 lockTarget;
	Vector3 pathOriginPos = new Vector3(0, 0, 0);
	Vector3 pathTargetPos = new Vector3(0, 0, 0);

	public enum BOMBER_STATE
	{
		BOMBERS_DEFAULT = 0,
		BOMBERS_FILL,
		BOMBERS_TARGET,
		BOMBERS_FIRE,
		BOMBERS_END,
	};
	
	BOMBER_STATE bombState = BOMBER_STATE.BOMBERS_DEFAULT;
	
	void Start()
	{	
		if(prefabBombTarget)
		{
			GameObject target = Instantiate(prefabBombTarget, lockTarget, Quaternion.identity) as GameObject;	//瞄準目標
			Destroy(target, warningTime);
		}
	}
	
	void Update()
	{
		if(!Global.isRun)
			return;
				
		switch(bombState)
		{
		case BOMBER_STATE.BOMBERS_DEFAULT:
			{
				lapsedTime = 0;
				bombState = BOMBER_STATE.BOMBERS_FILL;
			}
			break;
		case BOMBER_STATE.BOMBERS_FILL:
			{
				lapsedTime += Time.deltaTime;
				if(lapsedTime >= warningTime)
				{
					// The leftover time carries into MoveTarget, which keeps adding to the same
					// lapsedTime.
					lapsedTime -= warningTime;
					bombState = BOMBER_STATE.BOMBERS_TARGET;
					if(prefabEnemyBomber)
					{
						enemyBomber = Instantiate(prefabEnemyBomber, Vector3.zero, Quaternion.identity) as GameObject;
						// The path runs from 25 left to 25 right of the camera, 16 ahead in z, at
						// height 0.
						enemyBomber.transform.position = new Vector3(Camera.main.transform.position.x - 25, 0, Camera.main.transform.position.z + 16);
						pathOriginPos = enemyBomber.transform.position;
						pathTargetPos = new Vector3(Camera.main.transform.position.x + 25, 0, Camera.main.transform.position.z + 16);
					}
				}
			}
			break;
		case BOMBER_STATE.BOMBERS_TARGET:
			{
				// Each state change is acted on in a later frame, so firing and self-destruction
				// happen on successive frames after arrival.
				if(MoveTarget() == true)
				{
					bombState = BOMBER_STATE.BOMBERS_FIRE;
					if(enemyBomber)
					{
						Destroy(enemyBomber);
					}
				}
			}
			break;
		case BOMBER_STATE.BOMBERS_FIRE:
			{
				BombTarget();
				bombState = BOMBER_STATE.BOMBERS_END;
			}
			break;
		case BOMBER_STATE.BOMBERS_END:
			{
				Destroy(gameObject);
			}
			break;
		default:
			break;
		}
	}

	public void SetBomberInfo(Vector3 target, float bombValue = 0.2f, float bombRange = 2.5f)
	{
		lockTarget = target;
		damageValue = bombValue;
		damageRange = bombRange;
	}

	bool MoveTarget()
	{
		if(enemyBomber)
		{
			lapsedTime += Time.deltaTime;
			if(lapsedTime >= bomberFlyTime)
			{
				// Snaps to the end point so the final frame lands exactly on pathTargetPos instead
				// of lerping past it.
				enemyBomber.transform.position = pathTargetPos;
				return true;
			}
			else
				enemyBomber.transform.position = Vector3.Lerp(pathOriginPos, pathTargetPos, (lapsedTime / bomberFlyTime));
		}
		return false;
	}
	
	void BombTarget()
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
		
		//******投炸彈時玩家
		GameObject curPlayer = GameObject.FindGameObjectWithTag("CURPLAYER");
		if(curPlayer)
		{
			if(Vector3.Distance(curPlayer.transform.position, lockTarget) < damageRange)
			{
				// With max health 500 and damageValue 0.2 this gives 100; the cast truncates, so
				// 0.2 of 4 gives 0.
				int value = (int)(curPlayer.GetComponent<HealthAI>().currentHealthMax * damageValue);
				curPlayer.GetComponent<HealthAI>().ChangeHealth(value);
			}
		}
	}
}
