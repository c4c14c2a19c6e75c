/*
 * Runs the player's two weapons each frame, each on its own cooldown. Normal fire
 * (ButtonNormalFire or J) spawns prefabSubList[subIndex]. Special fire (ButtonSpecialFire or K)
 * spawns prefabMainList[mainIndex] and spends Global.currentBullet. PlayerAvatar sets barrelObject
 * and the two indices; any shot plays a short barrel recoil. A chain-type special bullet raycasts
 * for the nearest tagged collider and may apply damage directly. The Guide methods fire one shot
 * with no input, cooldown or run check.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerFire : MonoBehaviour {
	
	public  Transform subcannonsOjbect;
	
	 	/// <summary>
	 	/// Bullets charged per special shot.
	 	/// </summary>
	 	int  spentValue = 1;
	public 	Vector3 subcannonsOffset = new Vector3(0f,0.5f,0f); 
	
	public 	int normalFireSpeed = 1;
	float 	normalLapsedTime = 0.0f;
	float 	normalCoolTime = 0.5f;
	List<BulletDataValue> normalBulletList = new List<BulletDataValue>();
	
	float 	specialLapsedTime = 0.0f;
	float 	specialCoolTime = 0.5f;
	List<BulletDataValue> specialBulletList = new List<BulletDataValue>();
	
	float 	fireSpanTime = 1f;
	
	bool 	fireBullet = false;
	
	public 	float barrelMoveDistance = 0.2f;	
	
	Vector3 barrelOrigin;
	Vector3 barrelTarget;
	/// <summary>
	/// Bullets spawn this far above the muzzle.
	/// </summary>
	Vector3 fireOffset = new Vector3(0f,1.25f,0f);
	public GameObject barrelObject;
	float barrelLapsedTime = 0f;
	
	/// <summary>
	/// Shared by every bullet spawned here.
	/// </summary>
	public BulletData					fireBulletData = new BulletData();
	
	public List<GameObject> 			prefabMainList  = new List<GameObject>();				
	public List<GameObject> 			prefabSubList  = new List<GameObject>();				
	public List<GameObject> 			prefabBulletList   = new List<GameObject>();
	
	FireAI.FIRE_AI 						fireAI;
	
	GameObject 							fireButton = null;
	GameObject							specialButton = null;
	GameObject 							strikeButton = null;
	
	GameObject							bulletRoot;
	bool 								subFireInPc = false;
	bool 								mainFireInPc = false;
	
	int										bulletCast;
	int										bulletCount;
	int 									subIndex = 0;
	int 									mainIndex = 0;
	
	void Start () {
	
		fireButton = GameObject.Find("ButtonNormalFire");
		specialButton = GameObject.Find("ButtonSpecialFire");
		
		SetBarrelPosition();
		
		FAccess_Data pAccess = null; 
		if(FAccess_Loader.Handle().GetAccessData("Shop",ref pAccess) && pAccess!=null) 
		{
			bulletCast = pAccess.GetAccessPropValue<int>(140005,"Buy");
			bulletCount = pAccess.GetAccessPropValue<int>(140005,"Count");
		}
	}
	
	void Update () 
	{	
		if(!Global.isRun){
			return;
		}
		
		// Firing waits for PlayerAvatar's reveal; with no RoleData component it is not gated.
		if(GetComponent<RoleData>() && !GetComponent<RoleData>().isCreate)
		{
			return;
		}
		
		if(Input.GetKey(KeyCode.J)){
			
			subFireInPc = true;
		}
		else{
			subFireInPc = false;
		}
		
		if(Input.GetKey(KeyCode.K)){
			mainFireInPc = true;
		}
		else
		{
			mainFireInPc = false;
		}
		
		// The timer grows only up to just past the cooldown, so a press after a pause fires at
		// once, and a shot subtracts the cooldown, keeping any overshoot: 0.52 becomes 0.02, so
		// the next shot comes about 0.48 s later.
		if (normalLapsedTime <= normalCoolTime)
		{
			normalLapsedTime += Time.deltaTime;			
		}
		
		if (normalLapsedTime > normalCoolTime)
		{		
			// Looked up again each ready frame in case the button did not exist at Start.
			if (fireButton == null)
			{
				fireButton = GameObject.Find("ButtonNormalFire");
			}
			
			if (Global.isRun)
			{				
				if ((fireButton && fireButton.GetComponentInChildren<Button>().isButtonDown) || subFireInPc){					
					
					// An index at or past the list's end spawns nothing, but the cooldown and
					// recoil still run.
					if(subIndex < prefabSubList.Count)
					{
						GameObject bullet = Instantiate(prefabSubList[subIndex], subcannonsOjbect.position + fireOffset, Quaternion.identity) as GameObject;
						
						bullet.transform.forward = this.transform.forward;
						
						bullet.GetComponent<Bullet>().SetDamageValue(Global.useEquipData.useSub);
						bullet.layer = LayerMask.NameToLayer("PlayerBullet");
								
						
						Vector3  outSpeed = new Vector3();
						// 16.5 units along the player's forward; the Guide shots use 11.
						outSpeed = this.transform.forward * (11f + 5.5f);
						
						bullet.GetComponent<Bullet>().SetBulletData(outSpeed, fireBulletData);
						bullet.GetComponent<Bullet>().SetBulletLength(17.5f);
					}
					
					normalLapsedTime = normalLapsedTime - normalCoolTime;				
					
					fireBullet = true;
					
					barrelLapsedTime = 0f;
					if (barrelObject)
					{
						barrelObject.transform.localPosition = barrelTarget;
					}
				}		
			}
		}
		
		if( specialLapsedTime <= specialCoolTime)
		{
			specialLapsedTime += Time.deltaTime;			
		}
			
		if (specialLapsedTime > specialCoolTime)
		{		
			if (specialButton == null)
			{
				specialButton = GameObject.Find("ButtonSpecialFire");
			}
			
			if (Global.isRun)
			{							
				if ((specialButton && specialButton.GetComponentInChildren<Button>().isButtonDown) || mainFireInPc){	
					
					// With spentValue 1 and no bullets, the game pauses and shows a toast with
					// Shop row 140005's price and count, returning before the cooldown or recoil
					// changes.
					if(spentValue > Global.currentBullet)
					{
						Global.isRun = false;						
						Global.isPopToast = true;
						ToastTips.self.ShowToast(ToastTips.TOAST_TYPE.TOASTT_BULLET,new string[]{bulletCast.ToString(),bulletCount.ToString()});
						return;
					}
					
					if(Global.gameGuide && specialButton)
					{
						// In guide mode the press is released so one tap gives one shot.
						specialButton.GetComponentInChildren<Button>().isButtonDown = false;
					}
					
					// Charged before the index check, so it is charged even if no bullet spawns.
					Global.currentBullet -= spentValue;
					
					if(mainIndex < prefabMainList.Count)
					{
						GameObject bullet = Instantiate(prefabMainList[mainIndex], subcannonsOjbect.position + fireOffset, Quaternion.identity) as GameObject;
						
						bullet.transform.forward = this.transform.forward;
						
						bullet.GetComponent<Bullet>().SetDamageValue(Global.useEquipData.useMain);
						bullet.layer = LayerMask.NameToLayer("PlayerBullet");
								
						Vector3 outSpeed = new Vector3();
						outSpeed = this.transform.forward * (11f + 5.5f);
						
						bullet.GetComponent<Bullet>().SetBulletData(outSpeed, fireBulletData);
						bullet.GetComponent<Bullet>().SetBulletLength(25f);
						
						if(bullet.GetComponent<Bullet>().bulletType == Bullet.BULLET_TYPE.BULLETT_CHAIN)
						{
							RaycastHit[]	hits;
							Vector3			pos				= this.transform.position + fireOffset;
							// The ray starts at the player's position, not the muzzle, and spans
							// 60 units. Nearness is measured to each collider's transform
							// position, not the hit point, and untagged colliders are skipped.
							hits							= Physics.RaycastAll(pos, this.transform.forward, 60.0f);
							float			hitDistance		= 60.0f;
							bool			isAttack		= false;
							GameObject	 	hitObject			= null;
							
							if (hits.Length > 0)
							{
								foreach (RaycastHit hit in hits)
								{
									if(hit.collider.tag != "Untagged")
									{
										Vector3	diff	= hit.collider.transform.position - pos;
										if (diff.magnitude < hitDistance)
										{
											hitDistance	= diff.magnitude;
							
											//	攻撃を受けるかどうか
											if(hit.collider.tag == "ENEMY")
											{
												// Follows the nearest tagged hit so far, so a later,
												// nearer non-enemy resets it.
												isAttack	= true;
											}
											else
											{
												isAttack	= false;
											}
											
											hitObject		= hit.collider.gameObject;
										}
									}
								}
							}
							
							// Direct damage applies only when the nearest tagged object is not
							// ENEMY, HEADQUARTER or VIP. HealthAI is used when present, otherwise
							// Health.
							if(hitObject!=null && isAttack == false && hitObject.tag!= "HEADQUARTER" && hitObject.tag!= "VIP")
							{
								if(hitObject.GetComponent<HealthAI>())
								{
									hitObject.GetComponent<HealthAI>().ChangeHealth(Global.useEquipData.useMain);
								}
								else if(hitObject.GetComponent<Health>())
								{
									hitObject.GetComponent<Health>().ChangeHealth(Global.useEquipData.useMain);
								}
							}
							
							// With nothing hit, this gets distance 60, no object and isAttack
							// false.
							bullet.GetComponent<Bullet>().SetLightingBullet(hitDistance,hitObject,isAttack);
						}
						
					}
					
					specialLapsedTime = specialLapsedTime - specialCoolTime;				
					
					fireBullet = true;
					
					barrelLapsedTime = 0f;
					if (barrelObject){
						
						barrelObject.transform.localPosition = barrelTarget;
					}
				}	
			}
		}
		
		// Recoil snaps the barrel to barrelTarget, barrelMoveDistance behind its origin, then
		// moves it forward at 5 × barrelMoveDistance per second. After 0.2 s it has covered that
		// distance, e.g. 0.2 × 5 × 0.2 = 0.2, and is put back exactly at its origin. The 0.2 s
		// limit always ends it first, because normalCoolTime is 0.5.
		if (fireBullet)
		{
			barrelLapsedTime += Time.deltaTime;
			
			if (barrelObject)
			{			
				barrelObject.transform.localPosition = new Vector3(barrelTarget.x, barrelTarget.y, barrelTarget.z + barrelLapsedTime * 5 * barrelMoveDistance);			
			}
			
			if (barrelLapsedTime > 0.2f || barrelLapsedTime > normalCoolTime)
			{
				if (barrelObject){
					barrelObject.transform.localPosition = barrelOrigin;
				}
			
				fireBullet = false;
			}
		}
		
	}
	
	/// <summary>
	/// Records whatever localPosition the barrel has at the call as its rest position and makes it
	/// the muzzle; with no barrel, nothing changes.
	/// </summary>
	public void SetBarrelPosition(){
		if (barrelObject)
		{
			barrelOrigin = barrelObject.transform.localPosition;
			barrelTarget = new Vector3(barrelOrigin.x, barrelOrigin.y, barrelOrigin.z- barrelMoveDistance);
			
			subcannonsOjbect = barrelObject.transform;
			
		}
	}	
	
	/// <summary>
	/// Not range-checked here; spawning code skips an index at or past the list's end.
	/// </summary>
	public void SetNormalFire(int fireID){
		subIndex = fireID;
	}
	
	public void SetspecialFire(int fireID){
		mainIndex = fireID;
	}
	
	/// <summary>
	/// Fires a tutorial shot immediately, with no input, cooldown, run state or recoil.
	/// </summary>
	public void GuideNormalFire (){
		
		if(subIndex < prefabSubList.Count)
		{
			GameObject bullet = Instantiate(prefabSubList[subIndex], subcannonsOjbect.position + fireOffset, Quaternion.identity) as GameObject;
			
			bullet.transform.forward = this.transform.forward;
			
			bullet.GetComponent<Bullet>().SetDamageValue(Global.useEquipData.useSub);
			bullet.layer = LayerMask.NameToLayer("PlayerBullet");
					
			
			Vector3  outSpeed = new Vector3();
			outSpeed = this.transform.forward * 11f;
			
			bullet.GetComponent<Bullet>().SetBulletData(outSpeed, fireBulletData);
			bullet.GetComponent<Bullet>().SetBulletLength(17.5f);
		}
	}
	
	public void GuideSpecialFire()
	{
		// A bullet is spent only if enough remain, but the shot spawns either way.
		if (Global.currentBullet >= spentValue)
		{
			Global.currentBullet -= spentValue;					
		}
		
		if(mainIndex < prefabMainList.Count)
		{
			GameObject bullet = Instantiate(prefabMainList[mainIndex], subcannonsOjbect.position + fireOffset, Quaternion.identity) as GameObject;
			
			bullet.transform.forward = this.transform.forward;
			
			bullet.GetComponent<Bullet>().SetDamageValue(Global.useEquipData.useMain);
			bullet.layer = LayerMask.NameToLayer("PlayerBullet");
					
			Vector3 outSpeed = new Vector3();
			outSpeed = this.transform.forward * 11f;
			
			bullet.GetComponent<Bullet>().SetBulletData(outSpeed, fireBulletData);
			bullet.GetComponent<Bullet>().SetBulletLength(25f);
		}
	}
	
	struct BulletDataValue
	{
		public GameObject prefabBullet;
		public int bulletIndex;
		public Vector3 localPos;
		public Vector3 speedVector;		
	}	
}
