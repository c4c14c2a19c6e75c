/*
 * Drives a turret's firing as a timed cycle. Update accumulates time while idle and, once it
 * passes fireSpanTime, sets fireBullet and then calls FireAction each frame until the round ends.
 * FireAction walks a five-stage process (ready, build-up, fire, barrel return, exit), and only at
 * exit clears fireBullet and rolls the next round's fireAI and wait. A special round charges for
 * Global.sChargeTime and then fires three shots with barrel recoil, while every other fireAI value
 * fires one shot. Bullets spawn above the turret, fly forward at speed 8 and go under BULLETROOT
 * when that object exists.
 */
using UnityEngine;
//炮塔发射攻击类
public class FireAI : MonoBehaviour 
{
	public GameObject bulletNormalPrefab;	// 发射子弹
	public GameObject bulletSpecialPrefab;	// Special发射子弹 沿折线飞行
	public int hurtValue = 10;	// 子弹伤害值
	
	public float coolDownNormal = 1;// 普通射击CD
	public float coolDownSpecialMin = 4;// 特殊射击CD随机下限
	public float coolDownSpecialMax = 5;// 特殊射击CD随机上限
	/// <summary>
	/// Starts at 1 and is rerolled at the end of every round, so it is the idle wait before the
	/// next round.
	/// </summary>
	private float fireSpanTime = 1;	// 单次普通射击后的冷却时间

	/// <summary>
	/// Grows only while fireBullet is false, and the excess over fireSpanTime is carried into the
	/// next wait.
	/// </summary>
	private float lapsedTime;	// 累积时间

	private bool fireBullet;	// 是否射击
	
	#region 枪管
	private Vector3 barrelOrigin;
	private Vector3 barrelTarget;
	public float barrelMoveDistance = 0.2f;
	public GameObject barrelObject;
	private float barrelLapsedTime;
	#endregion
	
	private Vector3 subcannonsOffset = new Vector3(0,1.2f,0);
	
	/// <summary>
	/// Rolled with the integer Random.Range, whose upper bound is exclusive, so FIREA_MAX is never
	/// picked; only FIREA_SPECIAL has its own path, and the other three values fire a single shot.
	/// </summary>
	public enum FIRE_AI{
		FIREA_STOP	= 0,
		FIREA_NORMAL,
		FIREA_SPECIAL,
		FIREA_COOLDOWN,
		FIREA_MAX
	};
	
	private enum FIRE_PROCESS{
		FIREP_READY = 0,
		FIREP_BUILDUP,
		FIREP_FIRE,
		FIREP_RETURN,
		FIREP_EXIT
	}
	
	public enum FIRE_MODE{
		FIREM_DEFAULT = 0,
		FIREM_LINE,
	}

	/// <summary>
	/// Starts at FIREA_STOP, so the first round takes the single-shot path.
	/// </summary>
	private	FIRE_AI		fireAI;		// 射击AI 0停 1常态射击 2蓄力射击 3冷却
	public	FIRE_MODE	 specialMode = FIRE_MODE.FIREM_LINE;	// 特殊射击模式
	private	FIRE_MODE	 fireMode;	// 射击模式
	public	float	 chargeLapsedTime;	// 充能时间
	private	FIRE_PROCESS fireProcess;// 当前射击流程
	private	bool		 fireOver;
	private	float		fireLapsedTime;
	private	int 		currentFireCount;
	
	/// <summary>
	/// A special round fires three shots: the first at once, then the next two 0.3 s apart.
	/// </summary>
	private	float	fireStepTime = 0.3f;
	private	int 	fireCount = 3;
	
	private GameObject bulletRoot;
	
	public BulletData fireBulletData = new BulletData();
	
	private	Bullet.BULLET_TYPE bulletType;
	
	// Use this for initialization
	void Start () 
	{	
		if (barrelObject)
		{
			barrelOrigin = barrelObject.transform.localPosition;
			// Recoil pose, pulled back along local z by barrelMoveDistance; without a
			// barrelObject, every barrel move is skipped.
			barrelTarget = new Vector3(barrelOrigin.x,barrelOrigin.y,barrelOrigin.z - barrelMoveDistance);
		}
		bulletRoot = GameObject.Find("BULLETROOT");
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!Global.isRun)
		{
			return;
		}
		
		if (GetComponent<RoleData>())
		{
			// An uncreated role or the frozen bullet buff halts the turret completely, including
			// the wait timer.
			if (!GetComponent<RoleData>().isCreate || GetComponent<RoleData>().bulletBuffArry[(int)Bullet.BULLET_TYPE.BULLETT_FROZEN])
			{
				return;
			}
		}
		
		if (!fireBullet)	// 未射击情况下 冷却中
		{
			lapsedTime += Time.deltaTime;
		}

		// Example: with fireSpanTime 1.2 and lapsedTime reaching 1.25, 0.05 carries over.
		if (lapsedTime > fireSpanTime)
		{
			lapsedTime -= fireSpanTime;
			
			fireBullet = true;
		}
		
		// A missing MoveAI or RoleData counts as not frozen.
		if (fireBullet && !(GetComponent<MoveAI>() && GetComponent<MoveAI>().GetFreezeState()) && !(GetComponent<RoleData>() && GetComponent<RoleData>().IsFrozen()))
		{
			FireAction(fireAI);
		}
	}
	
	#region 射击
	private void FireAction(FIRE_AI eFireAI)
	{
		// Each call advances at most one stage, so even a one-shot round takes several frames;
		// FIRE and RETURN stay put until their helper returns true.
		switch (fireProcess)
		{
		case FIRE_PROCESS.FIREP_READY:
			fireProcess = FIRE_PROCESS.FIREP_BUILDUP;
			chargeLapsedTime = 0;
			break;
		case FIRE_PROCESS.FIREP_BUILDUP:
			if (fireAI == FIRE_AI.FIREA_SPECIAL)
			{
				chargeLapsedTime += Time.deltaTime;
				// The charge only grows on frames where firing is allowed, so a frozen turret
				// holds its charge.
				if (chargeLapsedTime > Global.sChargeTime)
				{
					fireProcess = FIRE_PROCESS.FIREP_FIRE;
					fireMode = FIRE_MODE.FIREM_LINE;
					// Resets the shot counter and timer before the first FIRE frame, so the first
					// special shot goes out at once.
					ResetSpecialData();
				}
			}
			else
			{
				fireProcess = FIRE_PROCESS.FIREP_FIRE;
				fireMode = FIRE_MODE.FIREM_DEFAULT;
			}	
			fireOver = false;
			break;
		case FIRE_PROCESS.FIREP_FIRE:
			if (FireBullet())
			{
				fireProcess = FIRE_PROCESS.FIREP_RETURN;
			}
			break;
		case FIRE_PROCESS.FIREP_RETURN:
			if (BarrelResset())
			{
				fireProcess = FIRE_PROCESS.FIREP_EXIT;
			}
			break;
		case FIRE_PROCESS.FIREP_EXIT:
			fireProcess = FIRE_PROCESS.FIREP_READY;
			fireBullet = false;
			break;
		}
		
		if (fireBullet == false)	// 如果完成一个射击回合
		{
			// Picked after a round ends, so it governs the next round: a special pick waits
			// coolDownSpecialMin to coolDownSpecialMax seconds, any other pick waits 1 to 1.5
			// seconds.
			fireAI = (FIRE_AI)Random.Range(0,(int)FIRE_AI.FIREA_MAX);
			
			if (fireAI == FIRE_AI.FIREA_SPECIAL)
			{
				fireSpanTime = Random.Range(coolDownSpecialMin,coolDownSpecialMax);
			}
			else
			{
				fireSpanTime = Random.Range(1f,1.5f);
			}
		}
	}
	#endregion
	
	#region 射击帮助函数     枪管模拟
	private void	FireBarrel()
	{
		barrelLapsedTime = 0;
		//	炮筒位置改变
		if (barrelObject)
		{
			barrelObject.transform.localPosition = barrelTarget;
		}
	}
	
	/// <summary>
	/// Eases the barrel forward from the recoil pose at 5*barrelMoveDistance per second, which
	/// covers the full distance in 0.2 s; with a distance of 0.2, after 0.1 s the barrel sits 0.1
	/// behind rest. Past 0.2 s it snaps to barrelOrigin and returns true.
	/// </summary>
	private bool BarrelResset()
	{
		barrelLapsedTime += Time.deltaTime;
			
		if (barrelObject)
		{
			barrelObject.transform.localPosition = new Vector3(barrelTarget.x,
				barrelTarget.y,
				barrelTarget.z + barrelLapsedTime*5*barrelMoveDistance);
		}
		
		if (barrelLapsedTime > 0.2f)
		{
			//	炮筒回位
			if (barrelObject)
			{
				barrelObject.transform.localPosition = barrelOrigin;
			}
			
			return true;
		}
		
		return false;
	}
	#endregion
	
	/// <summary>
	///	重置special射击数据 fireStepTime前摇时间
	/// </summary>
	private void ResetSpecialData()
	{
		fireLapsedTime = 0;
		currentFireCount = 0;
	}

	///	<summary>
	///	根据射击模式发射子弹
	///	</summary>
	private bool FireBullet()
	{
		switch (fireMode)
		{
		case FIRE_MODE.FIREM_DEFAULT:
			fireOver = FireNormal();
			break;
		case FIRE_MODE.FIREM_LINE:
			fireOver = FireSpecial01();
			break;
		}
		
		return fireOver;	
	}
	
	#region 各种射击模式逻辑   具体的子弹射击类型
	/// <summary>
	/// 模拟炸弹发射中
	/// 取消发射子弹
	/// </summary>
	/// <returns></returns>
	private bool FireNormal()
	{
		// During a bomb no bullet spawns, but the shot still counts as done, so the round moves
		// on.
		if (Global.bombing)
		{
			return true;
		}
		
		if (bulletNormalPrefab)
		{
			GameObject bullet = Instantiate(bulletNormalPrefab,transform.position + subcannonsOffset,Quaternion.identity) as GameObject;
			bullet.transform.forward = transform.forward;
			
			Vector3 v3Speed = transform.forward;
			
			// 设置伤害值和速度
			bullet.GetComponent<Bullet>().SetDamageValue(hurtValue);
			
			bullet.GetComponent<Bullet>().SetBulletData(v3Speed*8,fireBulletData);
			
			if (bulletRoot)
			{
				bullet.transform.parent = bulletRoot.transform;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// 发射直线子弹
	/// 取消发射子弹
	/// </summary>
	/// <returns></returns>
	private bool FireSpecial01()
	{
		if (Global.bombing)
		{
			return true;
		}
		
		fireLapsedTime += Time.deltaTime;

		// ResetSpecialData leaves this at 0, so the first frame fires; subtracting fireStepTime
		// then makes it -0.3, which delays the next shot by 0.3 s.
		if ( fireLapsedTime >= 0)
		{
			fireLapsedTime -= fireStepTime;

			// 炮管轮回
			FireBarrel();
		
			if (bulletNormalPrefab)
			{
				GameObject bullet = Instantiate(bulletNormalPrefab,transform.position + subcannonsOffset,Quaternion.identity) as GameObject;
				bullet.transform.forward = transform.forward;
				
				Vector3 v3Speed = transform.forward;
				
				// 设置伤害值和速度
				bullet.GetComponent<Bullet>().SetDamageValue(hurtValue);
				
				bullet.GetComponent<Bullet>().SetBulletData(v3Speed*8,fireBulletData);
				if (bulletRoot)
				{
					bullet.transform.parent = bulletRoot.transform;
				}
			}
		
			currentFireCount ++;
		}

		// Between shots the barrel keeps easing back; after the third shot, FIREP_RETURN finishes
		// the return.
		if (currentFireCount >= fireCount)
		{
			return true;
		}
		else
		{
			BarrelResset();
		}
		
		return false;
	}
	
	/// <summary>
	/// 默认射击单发
	/// </summary>
	/// <returns></returns>
	private bool FireTest()
	{
		if (Global.bombing)
		{
			return true;
		}
		
		if (bulletNormalPrefab)
		{
			GameObject bullet = Instantiate(bulletNormalPrefab,transform.position + subcannonsOffset,Quaternion.identity) as GameObject;
			bullet.transform.forward = transform.forward;
			
			Vector3 v3Speed = transform.forward;
			
			// 设置伤害值和速度
			bullet.GetComponent<Bullet>().SetDamageValue(hurtValue);

			bullet.GetComponent<Bullet>().SetBulletData(v3Speed*8,fireBulletData);
			
			if (bulletRoot)
			{
				bullet.transform.parent = bulletRoot.transform;
			}
		}
		
		return true;
	}
	#endregion
}
