/*
 * Runs a turret that locks onto a target within fireRange, turns to face it, fires a shell and
 * then animates the barrel's recoil. Update adds time to a timer and sets fireBullet once
 * fireSpanTime has passed. FireTraget then finds a target if needed and calls FireBarrel, which
 * sets resetBarrel so that BarrelResset slides the barrel back over the following frames. The
 * target depends on this object's tag: TOWER aims at ENEMY objects, while BOSS prefers VIP objects
 * and falls back to the CURPLAYER object. SetTowerFireData supplies the bullet data and range used
 * by every later shot and by the range display.
 */
using UnityEngine;
using System.Collections.Generic;

//******塔防炮塔攻击脚本************
public class TowerFire : MonoBehaviour {

	//******实例引用**********
	public GameObject barrelObject;     //炮筒的实例(只是用来做特效)
	private Vector3 barrelOrigin;       //炮筒的初始位置
	private Vector3 barrelTarget;       //炮筒偏移的位置
	private float barrelLapsedTime;     //炮筒运动时间

	private int towerLevel = 1;         //炮台等级
	private int attack = 10;            //炮台攻击力
	private float fireRange = 20f;      //炮台有效攻击距离

	private float lapsedTime = 0;   //计时器
	private bool fireBullet = false;    //是否开火
	private bool resetBarrel = false;   //重置炮筒
	private GameObject lockedTraget;    //锁定对象

	private int shellPrefabIndex = 0;   //生成炮弹的索引

	public List<GameObject> prefabShellList = new List<GameObject>();	//预制体炮弹
	public float barrelMoveDistance = 0.2f;	//炮筒运动距离

	//***********检寻攻击设置***********
	private float checkLapsedTime = 0;  //检寻计时器
	public GameObject rangeObject;      //范围实例
	private float fireSpanTime = 1.3f;  //攻击间隔时间
	private float checkCycleTime = 1.0f;//检寻周期时间
	//**********************************

	//***********射击偏移设置********
	private Vector3 firePointOffset = new Vector3(0, 1.2f, 0);    //子弹发射起始点偏移
	//**********************************

	//**********弹药变化属性修改***********
	public BulletData fireBulletData =new BulletData();             //存储炮台弹药附加数据
	//**************************************

	void Start ()
    {
		barrelOrigin = barrelObject.transform.localPosition;
		// The recoil position is the origin pushed back along local z; with barrelMoveDistance
		// 0.2, a z of 0 becomes -0.2.
		barrelTarget = new Vector3(barrelOrigin.x,barrelOrigin.y,barrelOrigin.z-barrelMoveDistance);
		// Shell index follows tower level (from 1) and is clamped to the last prefab; with towerLevel 1
		// this gives index 0.
		shellPrefabIndex = towerLevel - 1;
		if(shellPrefabIndex >= prefabShellList.Count)
			shellPrefabIndex = prefabShellList.Count -1;
	}

	void Update ()
	{
        if (!Global.isRun)
        {
            return;
        }

        // The timer stops while a shot is pending, so a shot with no target waits instead of
        // building up time for further shots.
        if (!fireBullet)
			lapsedTime += Time.deltaTime;

		if(lapsedTime > fireSpanTime)
		{
			// Subtracting instead of zeroing keeps any overshoot: a timer at 1.35 with a span of
			// 1.3 carries 0.05 into the next cycle.
			lapsedTime -= fireSpanTime;
			fireBullet = true;
		}

		FireTraget();
		
		// BarrelResset returns true once its 0.2 seconds are up, which clears the flag so the
		// barrel stops being moved.
		if (resetBarrel && BarrelResset())
			resetBarrel = false;

		//范围旋转
		if(rangeObject)
			rangeObject.transform.Rotate(Vector3.up*Time.deltaTime*180.0f);
	}

	//设置炮台属性
	public void SetTowerFireData(BulletData bulletData,float towerRange)
	{
		fireBulletData = bulletData;
		fireRange = towerRange;
		// The range object is scaled to the diameter on x and z, which is twice the range, and is
		// flattened to 0 on y.
		if(rangeObject)
			rangeObject.transform.localScale = new Vector3(fireRange*2,0,towerRange*2);
	}
	//****************************************************************************
	//发射子弹至炮筒
	private void FireBarrel()
	{
		// Restarting the recoil timer and snapping to barrelTarget begins a fresh recoil even if
		// the previous one had not finished.
		barrelLapsedTime = 0;
		if(barrelObject)
			barrelObject.transform.localPosition = barrelTarget;

		if(prefabShellList.Count == 0)
			return;

		if (prefabShellList[shellPrefabIndex])
        {
			GameObject shellObj = Instantiate (prefabShellList [shellPrefabIndex], transform.position + firePointOffset, Quaternion.identity) as GameObject;
			shellObj.transform.forward = transform.forward;

			// The layer and tag follow the shooter's tag, so the shell acts as a player or enemy
			// bullet; any other tag keeps the prefab's own settings.
			if(gameObject.tag == "TOWER")
				shellObj.layer = LayerMask.NameToLayer ("PlayerBullet");
			else if(gameObject.tag == "BOSS")
            {
				shellObj.layer = LayerMask.NameToLayer ("NPCBullet");
				shellObj.tag = "ENEMYBULLET";
			}

			shellObj.GetComponent<Bullet>().SetDamageValue(attack);
			// The direction passed is the tower's facing scaled by 8, and it was set toward the
			// target just before this call.
			shellObj.GetComponent<Bullet>().SetBulletData(transform.forward*8.0f,fireBulletData);

			//闪电链形子弹时，检测射线命中的最近目标
		  	if (shellObj.GetComponent<Bullet>().bulletType == Bullet.BULLET_TYPE.BULLETT_CHAIN)
            {
				RaycastHit[] raycasts;
				Vector3 startpos = transform.position + firePointOffset;
				// Every hit within 60 units is examined. raySpace starts at that length and
				// shrinks to the distance of the nearest tagged collider, measured to the
				// collider's transform position rather than to the hit point.
				raycasts = Physics.RaycastAll (startpos, transform.forward, 60f);
				float raySpace = 60f;
				bool isEnemy = false;
				GameObject resultHitObj = null;
				if (raycasts.Length > 0)
                {
					foreach (RaycastHit hitItem in raycasts)
                    {
						if(hitItem.collider.tag!="Untagged")
                        {
							Vector3 vecRay = hitItem.collider.transform.position - startpos;
							if (Vector3.Magnitude (vecRay) < raySpace)
                            {
								raySpace = Vector3.Magnitude (vecRay);
								if(hitItem.collider.tag=="ENEMY")
                                {
									isEnemy = true;
								}

								resultHitObj = hitItem.collider.gameObject;
							}
						}
					}
				}
				// If no tagged collider was hit, raySpace stays at 60 and the target passed is
				// null.
				shellObj.GetComponent<Bullet>().SetLightingBullet(raySpace,resultHitObj,isEnemy);
			}
		}
	}
	//****************************************************************************
	//炮筒恢复
	private bool BarrelResset()
    {
		barrelLapsedTime += Time.deltaTime;
		if(barrelObject)
			barrelObject.transform.localPosition = new Vector3(barrelTarget.x,barrelTarget.y,barrelTarget.z+barrelLapsedTime*5.0f*barrelMoveDistance);
		if(barrelLapsedTime >0.2f)
        {
			if(barrelObject)
				barrelObject.transform.localPosition = barrelOrigin;
			return true;
		}
		return false;
	}
	//****************************************************************************
	//检寻目标
	private void CheckTraget()
    {
		checkLapsedTime += Time.deltaTime;
		// The search runs at most once per checkCycleTime, and a locked target still in range is
		// kept.
		if(checkLapsedTime > checkCycleTime)
        {
			checkLapsedTime -= checkCycleTime;

			if (lockedTraget && Vector3.Distance(transform.position,lockedTraget.transform.position) < fireRange)
				return;

			if (gameObject.tag == "TOWER")
            {
				GameObject[] targets = GameObject.FindGameObjectsWithTag ("ENEMY");
				foreach (GameObject item in targets)
                {
					if(Vector3.Distance(transform.position,item.transform.position) < fireRange)
                    {
						lockedTraget = item;
						break;
					}
				}		
			}else if (gameObject.tag == "BOSS")
            {
				GameObject[] targets = GameObject.FindGameObjectsWithTag ("VIP");
				bool  isFindVip = false;
				foreach (GameObject item in targets)
                {
					if(Vector3.Distance(transform.position,item.transform.position) < fireRange)
                    {
						lockedTraget = item;
						isFindVip = true;
						break;
					}
				}

				if(!isFindVip)
                {
					GameObject playerObj = GameObject.FindGameObjectWithTag("CURPLAYER");
					if(playerObj && Vector3.Distance(transform.position,playerObj.transform.position) < fireRange)
                    {
						lockedTraget = playerObj;
					}
				}
			}
		}
	}
	//****************************************************************************
	//攻击目标
	private void FireTraget()
    {
		if (fireBullet == false)
			return;
		
		// A target is kept while it exists and stays in range; otherwise it is cleared and
		// searched for again, taking the first in-range object found rather than the nearest.
		if (!(lockedTraget && Vector3.Distance(transform.position,lockedTraget.transform.position) < fireRange))
		{
			lockedTraget = null;
			if (gameObject.tag == "TOWER")
	        {
				GameObject[] targets = GameObject.FindGameObjectsWithTag ("ENEMY");
				foreach (GameObject item in targets)
	            {
					if(Vector3.Distance(transform.position,item.transform.position) < fireRange)
	                {
						lockedTraget = item;
						break;
					}
				}		
			}else if (gameObject.tag == "BOSS")
	        {
				GameObject[] targets = GameObject.FindGameObjectsWithTag ("VIP");
				bool  isFindVip = false;
				foreach (GameObject item in targets)
	            {
					if(Vector3.Distance(transform.position,item.transform.position) < fireRange)
	                {
						lockedTraget = item;
						isFindVip = true;
						break;
					}
				}
				
				// The CURPLAYER object is chosen only when no VIP object is in range.
				if(!isFindVip)
	            {
					GameObject playerObj = GameObject.FindGameObjectWithTag("CURPLAYER");
					if(playerObj && Vector3.Distance(transform.position,playerObj.transform.position) < fireRange)
	                {
						lockedTraget = playerObj;
					}
				}
			}
		}

		// With no target, fireBullet stays true, so the shot goes off on the first frame a target
		// comes within range.
		if(lockedTraget)
        {
			transform.forward = Vector3.Normalize(lockedTraget.transform.position-transform.position);
			FireBarrel();
			fireBullet = false;
			resetBarrel = true;
		}
	}
}
