/*
 * Drives a turret that turns its top toward a target in range and fires bullets in bursts. Update
 * paces shots every fireSpanTime, counts a cooldown once fireCounter shots have gone, and calls
 * FireTraget. FireTraget keeps or re-picks a target (the first VIP within warningRange, otherwise
 * the current player), turns towerTop toward it and calls FireBarrel. FireBarrel pulls the barrel
 * back and spawns the bullet, and BarrelResset then slides the barrel home over 0.2 seconds.
 */
using UnityEngine;

public class LockFire : MonoBehaviour
{
	public float fireSpanTime = 0.5f;
	public GameObject towerTop;
	public int fireCounter = 10;
	public int damageValue;
	public GameObject prefabBullet;
	private int currentCount = 0;
	public float cooldownTime = 1.5f;
	private float cooldownLapsedTime = 0f;
	private float lapsedTime = 0f;

	void Start ()
	{
		// Aiming and bullet direction both need towerTop, so a turret without one removes itself.
		if(towerTop == null)
		{
			Destroy(gameObject);
			return;
		}
		if (barrelObject)
		{
			barrelOrigin = barrelObject.transform.localPosition;
		}
		// The recoil position is barrelMoveDistance back along local z from the barrel's start;
		// without a barrel the origin stays at zero.
		barrelTarget = new Vector3(barrelOrigin.x, barrelOrigin.y, barrelOrigin.z - barrelMoveDistance);
	}

	void Update ()
	{
		if(!Global.isRun)
			return;
		// Time accumulates only while no shot is pending, so waiting without a target never builds
		// up several shots.
		if(!fireBullet)
			lapsedTime += Time.deltaTime;
		if(lapsedTime > fireSpanTime)
		{
			lapsedTime = lapsedTime - fireSpanTime;
			fireBullet = true;
		}

		// After a full burst, FireTraget refuses to fire until cooldownTime has passed. With the
		// defaults that is 10 shots 0.5 seconds apart, then 1.5 seconds of rest.
		if(currentCount >= fireCounter)
		{
			cooldownLapsedTime += Time.deltaTime;
			if(cooldownLapsedTime > cooldownTime)
			{
				cooldownLapsedTime = 0f;
				currentCount = 0;
			}
		}
		FireTraget();
		// The barrel returns over several frames until BarrelResset reports that it is home.
		if(resetBarrel)
		if(BarrelResset())
		resetBarrel = false;
	}

	public float warningRange = 12f;
	private float checkCycleTime = 1f;
	public float barrelMoveDistance = 0.2f;
	/// <summary>
	/// Bullets spawn 1.2 units above the turret's pivot.
	/// </summary>
	private Vector3 firePointOffset = new Vector3(0f, 1.2f, 0f);
	public BulletData fireBulletData = new BulletData();
	//********bullet************
	public GameObject barrelObject;
	private Vector3 barrelOrigin;
	private Vector3 barrelTarget;
	private float barrelLapsedTime = 0f;
	private bool fireBullet = false;
	private bool resetBarrel = false;
	private GameObject lockedTraget = null;
	private void FireBarrel()
	{
		barrelLapsedTime = 0f;
		if (barrelObject)
		{
			barrelObject.transform.localPosition = barrelTarget;
		}

		if (prefabBullet != null)
		{
			// The bullet faces towerTop's forward, gets that forward times 8 as its velocity
			// vector, and both bullet kinds receive damageValue.
			GameObject objectBullet = (GameObject)Instantiate(prefabBullet, transform.position + firePointOffset, Quaternion.identity);
			objectBullet.transform.forward = towerTop.transform.forward;

			if(objectBullet.GetComponent<Bullet>() != null)
			{
				objectBullet.GetComponent<Bullet>().SetDamageValue(damageValue);
				objectBullet.GetComponent<Bullet>().SetBulletData(towerTop.transform.forward * 8f, fireBulletData);
				objectBullet.GetComponent<Bullet>().SetBulletLength(20f);
			}
			if(objectBullet.GetComponent<BossFullMissle03>() != null)
			{
				objectBullet.GetComponent<BossFullMissle03>().SetDamageValue(damageValue);
			}
		}
	}
	
	private bool BarrelResset()
	{
		barrelLapsedTime += Time.deltaTime;
		
		if (barrelObject)
		{
			// The barrel moves forward at 5 times barrelMoveDistance per second, so it covers the
			// recoil in 0.2 seconds; for example, 0.2 units at 1 unit per second. It then snaps to
			// the origin.
			barrelObject.transform.localPosition = new Vector3(barrelTarget.x, barrelTarget.y, barrelTarget.z + barrelLapsedTime*5f*barrelMoveDistance);
		}
		if(barrelLapsedTime > 0.2f)
		{
			if (barrelObject)
			{
				barrelObject.transform.localPosition = barrelOrigin;
			}
			return true;
		}
		
		return false;
	}

	private float checkLapsedTime = 0f;
	private void CheckTraget()
	{
		checkLapsedTime += Time.deltaTime;
		if(checkLapsedTime > checkCycleTime)
		{
			checkLapsedTime = checkLapsedTime - checkCycleTime;
			if(lockedTraget != null)
			{
				if(Vector3.Distance (transform.position, lockedTraget.transform.position) < warningRange)
				{
					return;
				}
			}
			GameObject[] targets = GameObject.FindGameObjectsWithTag("VIP");
			bool isFind = false;
			foreach (GameObject target in targets)
			{
				if(Vector3.Distance (transform.position, target.transform.position) < warningRange)
				{
					lockedTraget = target;
					isFind = true;
					break;
				}
			}
			if(isFind == false)
			{
				GameObject player = GameObject.FindGameObjectWithTag ("CURPLAYER");
				if(player != null && Vector3.Distance (transform.position, player.transform.position) < warningRange)
				{
					lockedTraget = player;
				}
			}
		}
	}
	
	private void FireTraget()
	{
		if(!fireBullet)
			return;
		if(currentCount >= fireCounter)
			return;
		// A target kept from an earlier shot stays locked while it is within warningRange.
		// Otherwise, or with no target, a VIP in range is taken first, and the current player only
		// if no VIP qualifies.
		if(lockedTraget != null)
		{
			if(Vector3.Distance (transform.position, lockedTraget.transform.position) < warningRange)
			{
			}
			else
			{
				lockedTraget = null;
				GameObject[] targets = GameObject.FindGameObjectsWithTag("VIP");
				bool isFind = false;
				foreach (GameObject target in targets)
				{
					if(Vector3.Distance (transform.position, target.transform.position) < warningRange)
					{
						lockedTraget = target;
						isFind = true;
						break;
					}
				}
				if(isFind == false)
				{
					GameObject player = GameObject.FindGameObjectWithTag ("CURPLAYER");
					if(player != null)
					{
						if(Vector3.Distance (transform.position, player.transform.position) < warningRange)
						{
							lockedTraget = player;
						}
					}
				}
			}
		}
		else
		{
			lockedTraget = null;
			GameObject[] targets = GameObject.FindGameObjectsWithTag("VIP");
			bool isFind = false;
			foreach (GameObject target in targets)
			{
				if(Vector3.Distance (transform.position, target.transform.position) < warningRange)
				{
					lockedTraget = target;
					isFind = true;
					break;
				}
			}
			if(isFind == false)
			{
				GameObject player = GameObject.FindGameObjectWithTag ("CURPLAYER");
				if(player != null)
				{
					if(Vector3.Distance (transform.position, player.transform.position) < warningRange)
					{
						lockedTraget = player;
					}
				}
			}
		}
		// Without a target the shot stays pending and fires on the first frame one comes into
		// range. The aim direction includes any height difference.
		if(lockedTraget != null)
		{
			towerTop.transform.forward = Vector3.Normalize(lockedTraget.transform.position - transform.position);
			FireBarrel();
			currentCount += 1;
			fireBullet = false;
			resetBarrel = true;
		}
	}
}
