/*
 * Creates a timed burning area. Start spawns one optional effect. Then, every half second while
 * Global.isRun is true, it finds objects tagged ENEMY or BOSS within blazeRange and gives each one
 * the BULLETT_TRANSMIT buff and a ChangeHealth call with buffDamageValue. SetBulletBuff supplies
 * the bullet data and the amount, and runs one pass at once. Once existTime seconds of running
 * time have passed, the effects are scheduled for removal and the object destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

//燃烧会播放持续一段时间
public class BulletBlaze : MonoBehaviour 
{
	public GameObject prefabBlazeEffect;
	float lapsedTime = 0;
	float stepLapsedTime = 0;					//间隔处理时间
	int blazeRange = 8;                         //燃烧区域大小
	float existTime = 3.0f;						//持续时间
	int buffDamageValue = 100;
	/// <summary>
	/// Effects are instantiated without a parent, so they are tracked here in order to remove them
	/// when the area ends.
	/// </summary>
	List<GameObject> blazeEffectList = new List<GameObject>();
	float checkRange = 10.0f;					//燃烧控制在小于该范围
	float stepTime = 0.5f;						//每次蓝子爆炸作用间隔
	BulletData bulletData = new BulletData();
	Rect rectRange = new Rect();
	/// <summary>
	/// Makes SetDamageBuffTemp compute rectRange only on its first call, so the square stays fixed
	/// at the position held then.
	/// </summary>
	bool  needRectInit = true;
	// Use this for initialization
	void Start ()
	{
		if (prefabBlazeEffect)
		{
			GameObject effect = Instantiate(prefabBlazeEffect, transform.position, Quaternion.identity) as GameObject;
			blazeEffectList.Add(effect);
		}
	}
	// Update is called once per frame
	void Update ()
	{		
		// While paused, neither timer advances, so pausing extends the burn instead of eating into
		// it.
		if (!Global.isRun)
		{
			return;
		}
		if (lapsedTime < existTime)
		{
			lapsedTime += Time.deltaTime;
			// This is only reached while lapsedTime is still under existTime, so the object is
			// destroyed on the first frame that pushes it past 3 seconds.
			if (lapsedTime > existTime)
			{
				RemoveEffect();
				Destroy(gameObject);
				return;
			}
		}
		stepLapsedTime += Time.deltaTime;								
		if (stepLapsedTime > stepTime)
		{
			// Subtracting instead of zeroing keeps the overshoot: 0.48 plus a 0.04 frame gives
			// 0.52, which fires a pass and leaves 0.02 toward the next one.
			stepLapsedTime -= stepTime;
			SetDamageBuff();			
		}
	}
	
	//外部设置有该buff 的子弹种类
	public void SetBulletBuff(Bullet.BULLET_TYPE type, BulletData data, int continuousValue = 0)
	{
		// The default of 0 replaces the field's initial 100, so a caller that omits the value
		// applies the buff with a zero amount.
		buffDamageValue = continuousValue;
		bulletData = data;
		SetDamageBuff();
	}
	
	void RemoveEffect()
	{
		for (int i = 0;i < blazeEffectList.Count; ++i)
		{
			// The two-second delay lets the effects outlive the area object, which is destroyed
			// right after this call.
			Destroy(blazeEffectList[i], 2.0f);
		}		
	}
	
	void SetDamageBuff()
	{
		// Distance is measured in full 3D, so a difference in height counts toward the 8-unit
		// radius.
		GameObject[] targets = GameObject.FindGameObjectsWithTag("ENEMY");
		float  distance = 0.0f;
		foreach (GameObject target in targets)
		{				
			Vector3 dir = target.transform.position - transform.position;
			distance = Vector3.Magnitude(dir);
			// Targets whose BULLETT_TRANSMIT flag is already set are skipped, so the buff and
			// damage are not applied again while it stays set.
			if (distance < blazeRange && target && target.GetComponent<RoleData>() && !target.GetComponent<RoleData>().bulletBuffArry[(int)Bullet.BULLET_TYPE.BULLETT_TRANSMIT])
			{
				target.GetComponent<RoleData>().SetBulletBuff(Bullet.BULLET_TYPE.BULLETT_TRANSMIT, bulletData, buffDamageValue);
				if (target.GetComponent<HealthAI>())
				{
					target.GetComponent<HealthAI>().ChangeHealth(buffDamageValue);
				}
			}
		}
		
		targets = GameObject.FindGameObjectsWithTag("BOSS");
		foreach (GameObject target in targets)
		{				
			Vector3 dir = target.transform.position - transform.position;
			distance = Vector3.Magnitude(dir);
			Vector2 groundPosition = new Vector2(target.transform.position.x,target.transform.position.z);
			if (distance < blazeRange && target && target.GetComponent<RoleData>() && !target.GetComponent<RoleData>().bulletBuffArry[(int)Bullet.BULLET_TYPE.BULLETT_TRANSMIT])
			{
				target.GetComponent<RoleData>().SetBulletBuff(Bullet.BULLET_TYPE.BULLETT_TRANSMIT, bulletData, buffDamageValue);
				if (target.GetComponent<HealthAI>())
				{
					target.GetComponent<HealthAI>().ChangeHealth(buffDamageValue);
				}
			}
		}				
	}
	
	void SetDamageBuffTemp(int temp)
	{
		if (needRectInit)
		{
			// The square extends 1.25 times blazeRange each way on the ground plane. With
			// blazeRange 8 it is 20 by 20 units around the area's x and z, and height is ignored.
			rectRange.xMin = transform.position.x - 1.25f*blazeRange;
			rectRange.xMax = transform.position.x + 1.25f*blazeRange;
			rectRange.yMin = transform.position.z - 1.25f*blazeRange;
			rectRange.yMax = transform.position.z + 1.25f*blazeRange;
			needRectInit = false;
		}
		GameObject[] targets = GameObject.FindGameObjectsWithTag("ENEMY");
		float  distance = 0.0f;
		foreach (GameObject target in targets)
		{				
			Vector3 dir = target.transform.position - transform.position;
			distance = dir.magnitude;
			Vector2 groundPosition = new Vector2(target.transform.position.x,target.transform.position.z);
			if (rectRange.Contains(groundPosition) && target && target.GetComponent<RoleData>() && !target.GetComponent<RoleData>().bulletBuffArry[(int)Bullet.BULLET_TYPE.BULLETT_TRANSMIT])
			{
				target.GetComponent<RoleData>().SetBulletBuff(Bullet.BULLET_TYPE.BULLETT_TRANSMIT, bulletData, buffDamageValue);
				if (target.GetComponent<HealthAI>())
				{
					target.GetComponent<HealthAI>().ChangeHealth(buffDamageValue);
				}
			}
		}
		
		targets = GameObject.FindGameObjectsWithTag("BOSS");
		foreach (GameObject target in targets)
		{				
			Vector3 dir = target.transform.position - transform.position;
			distance = dir.magnitude;
			Vector2 groundPosition = new Vector2(target.transform.position.x,target.transform.position.z);
			if (rectRange.Contains(groundPosition) && target && target.GetComponent<RoleData>() && !target.GetComponent<RoleData>().bulletBuffArry[(int)Bullet.BULLET_TYPE.BULLETT_TRANSMIT])
			{
				target.GetComponent<RoleData>().SetBulletBuff(Bullet.BULLET_TYPE.BULLETT_TRANSMIT, bulletData, buffDamageValue);
				if (target.GetComponent<HealthAI>())
				{
					target.GetComponent<HealthAI>().ChangeHealth(buffDamageValue);
				}
			}
		}
	}
}
