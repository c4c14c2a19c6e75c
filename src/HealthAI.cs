/*
 * Tracks hit points for one unit (player, enemy, boss, VIP, tower, headquarters or fence, told
 * apart by tag) and runs what follows a hit or a death. ChangeHealth adjusts incoming damage,
 * subtracts it, shows a number or tip and swaps mesh shaders for a short hit flash. When health
 * reaches zero it calls RoleDead for tag-specific rewards and penalties before exploding or
 * removing the object. Update restores the flash shaders, keeps the floating health bar over the
 * unit, counts down the armor and magnet buffs and runs per-boss behaviour chosen by object name.
 * SetShader has to run before hits can flash.
 */
using UnityEngine;
using System.Collections.Generic;

public class HealthAI : MonoBehaviour
{
	public int baseHealth = 100;
	public int currentLevel = 1;
	/// <summary>
	/// Health can rise above currentHealthMax, because Boss04Update regenerates up to twice the
	/// maximum.
	/// </summary>
	public int currentHealth = 120;
	public int currentHealthMax = 120;
	/// <summary>
	/// Set by ChangeHealth or DestroyHurt; once true it blocks further damage and a second death.
	/// </summary>
	private bool isDead = false;
	public int rewardExp = 0;
	public GameObject explodeEffect01;
	public GameObject explodeEffect02;
	public GameObject shockwave;
	public int explodeHurt = 100;
	public float attenuation = 0.2f;
	/// <summary>
	/// Becomes true the first time health drops under half the maximum, so the chip texture is
	/// applied only once.
	/// </summary>
	private bool isChip = false;
	public Texture chipTexture;
	public GameObject chipObject;
	public string originalShaderName = "Transparent/Diffuse";
	/// <summary>
	/// Shader names saved by SetShader in renderer order, without ShadowQuad entries, for Update to
	/// restore after a flash.
	/// </summary>
	private List<string> originalShanderList = new List<string>();
	private MeshRenderer[] flashRenderers;
	private float flashLapsedTime;
	private bool isFlash = false;
	private int shaderCount = 0;
	public GameObject shaderRoot;
	public GameObject bloodBarPrefab;
	/// <summary>
	/// Health bar instance under the UI label root; created in Start and destroyed in OnDestroy.
	/// </summary>
	private GameObject _bloodBar;
	private bool isShowBlood = false;
	public int roleRank = 1;
	public int roleLevel = 1;
	public GameObject prefabHealthEffect;
	public GameObject prefabArmorEffect;
	private GameObject armorEffect;
	public GameObject dropGoodsPrefab;
	private float buffLapsedTime = 0f;
	private bool isArmor = false;
	public GameObject prefabMagnetEffect;
	private GameObject magnetEffect;
	private float buffMagnetLapsedTime = 0f;
	private bool isMagnet = false;
	public Material mmmmm;

	void Start ()
	{
		// The bar is built only when the prefab and both UI roots exist. It starts hidden and
		// appears later through the delay in RefrushBloodBar.
		if(bloodBarPrefab != null && GlobalUI.self.labelRoot != null && GameUI.cameraUI != null)
		{
			_bloodBar = NGUITools.AddChild(GlobalUI.self.labelRoot, bloodBarPrefab);
			isShowBlood = false;
			if(_bloodBar != null && _bloodBar.GetComponent<RoleState>())
			{
				_bloodBar.GetComponent<RoleState>().SetRoleInfo(roleRank, roleLevel);
			}
			CloseBloodBar();
		}
		// Only these tags get the sign drawn by RoleState.SetSign.
		if(tag == "ENEMY" || tag == "BOSS" || tag == "VIP")
		{
			isShowSign = true;
		}
		ShowBloodBar();
	}

	void OnDestroy ()
	{
		// Neither the bar nor the armor effect is a child of this object, so each has to be
		// destroyed along with it.
		if(_bloodBar)
			GameObject.Destroy(_bloodBar);
		if(armorEffect)
			GameObject.Destroy(armorEffect);
	}

	void Update ()
	{
		// Nothing runs while Global.isRun is false or before RoleData reports the role created;
		// ChangeHealth uses the same RoleData check.
		if(!Global.isRun)
			return;
		if(GetComponent<RoleData>() != null && GetComponent<RoleData>().isCreate == false)
			return;
		if(isFlash)
		{
			flashLapsedTime += Time.deltaTime;
			// After Global.sFlashTime the saved shaders are put back. SetShader skips ShadowQuad
			// renderers, so when any were skipped the name list is shorter than the renderer
			// array, and every renderer gets Transparent/Diffuse instead.
			if(flashLapsedTime > Global.sFlashTime)
			{
				isFlash = false;
				int index = 0;
				foreach (MeshRenderer child in flashRenderers)
				{
					if (child == null)
						continue;
					if(flashRenderers.Length > originalShanderList.Count)
					{
						child.material.shader = Shader.Find("Transparent/Diffuse");
					}
					else
					{
						child.material.shader = Shader.Find(originalShanderList[index]);
					}
					index++;
				}
			}
		}
		RefrushBloodBar();
		if (isArmor == true)
		{
			buffLapsedTime += Time.deltaTime;
			// The armor effect has no parent, so each frame it is moved to a point 0.1 units back
			// along the unit's local z axis.
			Vector3 localOffset = new Vector3(0f, 0f, -0.1f);
			if(armorEffect != null)
				armorEffect.transform.position = transform.position + transform.rotation * localOffset;
			// The UI shows the elapsed buff time; after Global.addArmorTime the buff ends and the
			// effect is removed.
			GlobalUI.self.SetArmorBuff(buffLapsedTime);
			if(buffLapsedTime > Global.addArmorTime)
			{
				isArmor = false;
				Destroy(armorEffect);
			}
		}
		if (isMagnet == true)
		{
			buffMagnetLapsedTime += Time.deltaTime;
			// The magnet effect is parented in AddMagnet, so only its timer is kept here.
			GlobalUI.self.SetMagnetBuff(buffMagnetLapsedTime);
			if(buffMagnetLapsedTime > Global.addMagnetTime)
			{
				isMagnet = false;
				Destroy(magnetEffect);
			}
		}

		// Boss behaviour is chosen by the object's name, so an instance with any other name gets
		// none.
		switch(gameObject.name)
		{
		case "PrefabBoss01":
			Boss01Update();
			break;
		case "PrefabBoss02":
			Boss02Update();
			break;
		case "PrefabBoss03":
			Boss03Update();
			break;
		case "PrefabBoss04":
			Boss04Update();
			break;
		case "PrefabBoss05":
			Boss05Update();
			break;
		}
	}

	/// <summary>
	/// Index passed to Global.SetTowerDamageByIndex when a tower dies; -1 until SetSaveID is
	/// called.
	/// </summary>
	private int towerSaveID = -1;
	public void SetSaveID(int saveID)
	{
		towerSaveID = saveID;
	}
	public int GetSaveID()
	{
		return towerSaveID;
	}
	public void SetTowerHealth(int health, int healthMax)
	{
		currentHealth = health;
		currentHealthMax = healthMax;
	}

	/// <summary>
	/// Starts the unit at full health and stores the experience granted when an ENEMY dies.
	/// </summary>
	public void SetHealth(int healthValue, int exp)
	{
		currentHealth = healthValue;
		currentHealthMax = healthValue;
		rewardExp = exp;
	}
	
	public void SetPlayerHealth(int healthValue)
	{
		currentHealth = healthValue;
		currentHealthMax = healthValue;
	}
	
	public void SetPlayerHealthMax(int healthValueMax)
	{
		currentHealthMax = healthValueMax;
	}
	
	/// <summary>
	/// Must be called before hits can flash: ChangeHealth only swaps shaders when flashRenderers is set,
	/// and Update puts back the names saved here.
	/// </summary>
	public void SetShader()
	{
		if (shaderRoot != null)
		{
			flashRenderers = shaderRoot.GetComponentsInChildren<MeshRenderer>();
		}
		else
		{
			flashRenderers = gameObject.GetComponentsInChildren<MeshRenderer>();
		}
		originalShanderList.Clear();
		shaderCount = flashRenderers.Length;
		foreach (MeshRenderer child in flashRenderers)
		{
			if(child.name == "ShadowQuad")
				continue;
			originalShaderName = child.material.shader.name;
			originalShanderList.Add( child.material.shader.name );
		}
	}
	
	/// <summary>
	/// Applies one hit. The player's armor or Global.isIron ends the call before anything else. The
	/// equipment reduction is taken before the random spread, and the zero check comes last, so
	/// even a fully absorbed hit still costs 1 to 5 points.
	/// </summary>
	public void ChangeHealth(int damage)
	{
		if(GetComponent<RoleData>() != null && GetComponent<RoleData>().isCreate == false)
			return;
		if (gameObject.tag == "CURPLAYER")
		{
			if (isArmor || Global.isIron)
			{
				return;
			}
		}
		if(isDead)
			return;
		if (gameObject.tag == "CURPLAYER")
		{
			// Only positive damage is reduced by the equipped item's value.
			if (damage > 0)
				damage -= Global.useEquipData.useReduce;
		}

		if(gameObject.tag == "BOSS")
		{
			switch(gameObject.name)
			{
			case "PrefabBoss01":
				// While the boss armor exists the hit is cut to 30%. Boss01Health sees health from
				// before this hit is subtracted.
				if(boss01Armor != null)
					damage = (int)(damage * 0.3f);
				Boss01Health();
				break;
			case "PrefabBoss02":
				break;
			case "PrefabBoss03":
				break;
			case "PrefabBoss04":
				break;
			case "PrefabBoss05":
				break;
			}
		}

		// Smaller hits get a larger spread relative to their size. For example, 500 damage falls
		// in the over-100 band and gains Random.Range(0, 50), which is 0 to 49, while 50 damage
		// gains 0 to 9.
		if (damage > 10000)
		{
			damage += Random.Range(0, (int)(damage*0.01f));
		}
		else if (damage > 1000)
		{
			damage += Random.Range(0, (int)(damage*0.05f));
		}
		else if (damage > 100)
		{
			damage += Random.Range(0, (int)(damage*0.1f));
		}
		else
		{
			damage += Random.Range(0, 10);
		}
		// A hit reduced to zero or below still deals 1 to 5, because the integer Random.Range
		// excludes its upper bound.
		if (damage <= 0)
		{
			damage = 1 + Random.Range (0, 5);
		}
		currentHealth -= damage;
		// With a maximum of 120, the chip texture appears once health falls below 60.
		if (!isChip && currentHealth < currentHealthMax*0.5f)
		{
			isChip = true;
			if (chipTexture != null && chipObject != null)
			{
				chipObject.renderer.material.mainTexture = chipTexture;
			}
		}

		if (damage > 0 && GameUI.cameraUI != null)
		{
			// The world position is mapped through screen space into the UI camera's space, so the
			// hurt label sits over the unit.
			Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
			Vector3 hpPos = GameUI.cameraUI.ScreenToWorldPoint(screenPos);
			if (gameObject.tag == "CURPLAYER")
			{
				GlobalUI.self.AddTipsToGame(GlobalUI.GAME_TIPS.GAMET_HEALTH, "被攻击 -" + damage.ToString() + "血");
			}
			else
			{
				GlobalUI.self.AddHurtLabel(hpPos, damage);
			}
		}

		// Health is clamped to 0, and the bar is hidden and RoleDead run, before any explosion or
		// removal.
		if (currentHealth <= 0)
		{
			isDead = true;
			currentHealth = 0;
			CloseBloodBar();
			RoleDead();
			if(gameObject.GetComponent<TrackMove>() != null)
			{
				gameObject.GetComponent<TrackMove>().SetExplode(true);
			}
			else
			{
				// Headquarters, fences, bosses and VIPs die without the explosion effects. An
				// object with TrackMove hands its explosion to that component instead, whatever
				// its tag.
				if(gameObject.tag != "HEADQUARTER" && gameObject.tag != "FENCE" && gameObject.tag != "BOSS" && gameObject.tag != "VIP")
				{
					ExplodeEffect ();
				}
			}
			// Headquarters and fences stay in the scene but lose their tag, so searches by that
			// tag no longer find them.
			if(gameObject.tag == "HEADQUARTER" || gameObject.tag == "FENCE")
			{
				gameObject.tag = "Untagged";
			}
			else if(gameObject.tag == "VIP")
			{
				GameObject escortTeamObject = GameObject.FindGameObjectWithTag("ESCORTTEAM");
				if(escortTeamObject != null && escortTeamObject.GetComponent<EscortTeam>() != null)
				{
					escortTeamObject.GetComponent<EscortTeam>().EscapeFail();
				}
				GameObject levelEnemyObject = GameObject.Find("PrefabLevelEnemy");
				if(levelEnemyObject != null && levelEnemyObject.GetComponent<LevelEnemy>() != null)
				{
					levelEnemyObject.GetComponent<LevelEnemy>().ReduceVIP(gameObject);
				}
			}
			else if(gameObject.tag == "TOWER")
			{
				// A tower records its destroyed state under its save index before it is removed.
				Global.SetTowerDamageByIndex(towerSaveID, true);
				Destroy (gameObject);
			}
			else
			{
				// TrackMove objects and bosses stay in the scene; everything else reaching this
				// branch is removed.
				if(gameObject.GetComponent<TrackMove>() == null && gameObject.tag != "BOSS")
				{
					Destroy (gameObject);
				}
			}
		}

		// The flash runs for every hit, a fatal one included, and Update restores the shaders
		// after Global.sFlashTime.
		if(flashRenderers != null)
		{
			flashLapsedTime = 0f;
			isFlash = true;
			foreach (MeshRenderer child in flashRenderers)
			{
				if (child == null)
					continue;
				child.material.shader = Shader.Find("MySelf/Hit");
			}
		}
	}

	/// <summary>
	/// Kills the unit outright without damage numbers. Unlike ChangeHealth, it destroys the object
	/// whatever its tag and calls TrackMove's SetExplode with false.
	/// </summary>
	public void DestroyHurt()
	{
		if(isDead)
			return;
		isDead = true;
		currentHealth = 0;
		CloseBloodBar();
		
		if(gameObject.GetComponent<TrackMove>() != null)
		{
			gameObject.GetComponent<TrackMove>().SetExplode(false);
		}
		else
		{
			ExplodeEffect();
		}
		RoleDead();
		Destroy (gameObject);
	}

	public AudioClip explodeEffect;
	/// <summary>
	/// Spawns the optional explosion prefabs 1.5 units above the unit, with lifetimes of 3 and 1.5
	/// seconds. A shockwave at the unit's position carries explodeHurt and attenuation and lasts
	/// 0.2 seconds.
	/// </summary>
	public void ExplodeEffect()
	{
		if(explodeEffect01 != null)
		{
			GameObject objectDamageEffect01 = (GameObject)Instantiate(explodeEffect01, transform.position + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
			Destroy(objectDamageEffect01, 3.0f);
		}
		if(explodeEffect02 != null)
		{
			GameObject objectDamageEffect02 = (GameObject)Instantiate(explodeEffect02, transform.position + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
			Destroy(objectDamageEffect02, 1.5f);
		}
		if(shockwave != null)
		{
			GameObject objectShockwave = (GameObject)Instantiate(shockwave, transform.position, Quaternion.identity);
			objectShockwave.GetComponent<Shockwave>().SetShock(explodeHurt, attenuation);
			Destroy(objectShockwave, 0.2f);
		}
		if(explodeEffect != null && Global.isEffect)
		{
			NGUITools.PlaySound(explodeEffect);
		}
		// Each exploding ENEMY lowers the global enemy count, which is kept at 0 or above.
		if(gameObject.tag == "ENEMY")
		{
			Global.sCurrentEnemyMax -= 1;
			if (Global.sCurrentEnemyMax < 0)
			{
				Global.sCurrentEnemyMax = 0;
			}
		}
	}

	//Prefab_BloodBar
	private void RefrushBloodBar()
	{
		// Each frame the bar is placed at the unit's UI position, shifted by (-29, 50) in local
		// units, and filled with the health fraction; for example, 30 of 120 gives 0.25.
		if (_bloodBar != null && GameUI.cameraUI != null)
		{
			Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
			Vector3 hpPos = GameUI.cameraUI.ScreenToWorldPoint(screenPos);
			_bloodBar.transform.position = new Vector3(hpPos.x, hpPos.y, 1);
			_bloodBar.transform.localPosition += new Vector3(-29, 50, 0);
			float healthPer = this.currentHealth*1f / this.currentHealthMax;
			_bloodBar.GetComponent<UISlider>().value = healthPer;
			bool isVIP = false;
			if (tag == "VIP")
			{
				isVIP = true;
			}
			_bloodBar.GetComponent<RoleState>().SetSign(hpPos.x, hpPos.y, isVIP, isShowSign);
		}
		// The bar becomes visible only after ShowBloodBar has been called and 0.5 seconds have
		// passed. The timer is never reset, so the bar is activated at most once per object.
		if (showBloodBarLapsedTime < 0.5f && isShowBlood == true)
		{
			showBloodBarLapsedTime += Time.deltaTime;
			if (showBloodBarLapsedTime >= 0.5f && _bloodBar != null)
			{
				NGUITools.SetActive(_bloodBar.gameObject, true);
			}
		}
	}

	public void CloseBloodBar()
	{
		if(_bloodBar)
			NGUITools.SetActive(_bloodBar.gameObject, false);
	}

	public void ShowBloodBar()
	{
		isShowBlood = true;
	}

	private void DropGoods()
	{
		// Nothing drops during the game guide, or when the GlobalData object's Global reports
		// drops as off.
		if(Global.gameGuide)
			return;
		GameObject globalData = GameObject.Find("GlobalData");
		if (globalData != null && globalData.GetComponent<Global>() != null && globalData.GetComponent<Global>().IsDropGoods() == true)
		{
			if (dropGoodsPrefab != null)
			{
				// Random.Range(0, 100) gives 0 to 99, and goods drop when the roll is at most
				// Global.dropChance; with 30, 31 of the 100 values drop. The goods are placed at
				// ground height y 0.
				int value = Random.Range (0, 100);
				if (value > Global.dropChance)
				{
					return;
				}
				Vector3 pos = transform.position;
				pos.y = 0f;
				Instantiate(dropGoodsPrefab, pos, Quaternion.identity);
			}
		}
	}
	
	private void RoleDead()
	{
		// A dead player loses a life, and a new player is created at this position.
		if (gameObject.tag == "CURPLAYER")
		{
			Global.currentLife -= 1;
			Global.deadByLevel += 1;
			GlobalUI.self.CreateNewPlayer(transform.position, false, false);
			Global.AddPlayerDead(1);
			GlobalUI.self.AddTipsToGame(GlobalUI.GAME_TIPS.GAMET_DEAD, "失去一条生命");
		}
		if (gameObject.tag == "ENEMY")
		{
			// Enemies with TrackMove give no kill count, drops or experience here.
			if(GetComponent<TrackMove>() != null)
			{
				return;
			}
			Global.destoryEnemeyCount += 1;
			DropGoods();
			//addExp
			if (Global.isDoubleExp)
			{
				// Double experience doubles the stored reward itself before it is added and shown.
				rewardExp = rewardExp*2;
			}
			Global.AddExp(rewardExp);
			Global.KillEnmey();

			GlobalUI.self.AddTipsToGame(GlobalUI.GAME_TIPS.GAMET_EXP, "获得经验 +" + rewardExp.ToString());
			
			// An enemy's death can leave a poison cloud and an oil explosion at its position, each
			// only if its prefab is set.
			PoisonHealth();
			OilHealth();

		//********新手引导
			if (Global.lastSelectLevelID == 150003)
			{
				GlobalUI.self.ShowGuideUI(GuideSets.GUIDE_TYPE.GUIDET_ENHANCE);
			}
		}

		if (gameObject.tag == "BOSS")
		{
			Global.KillBoss();
		}
	}
	
	/// <summary>
	/// Refills health to the maximum but never lowers health that is already higher. The effect
	/// follows the unit for 3 seconds.
	/// </summary>
	public void AddHealth()
	{
		if(currentHealth < currentHealthMax)
			currentHealth = currentHealthMax;
		if(prefabHealthEffect != null)
		{
			GameObject buffObject = (GameObject)Instantiate(prefabHealthEffect, transform.position , Quaternion.identity);
			buffObject.transform.parent = transform;
			Destroy(buffObject, 3.0f);
		}
	}

	public void AddArmor()
	{
		// Calling again while armor is active keeps the existing effect and only restarts the
		// timer.
		if(prefabArmorEffect != null && isArmor == false)
		{
			Vector3 localOffset = new Vector3(0f, 0f, -0.1f);
			armorEffect = (GameObject)Instantiate(prefabArmorEffect, transform.position + transform.rotation * localOffset, Quaternion.identity);
		}
		buffLapsedTime = 0f;
		isArmor = true;
	}

	public void AddMagnet()
	{
		// As with armor, a repeat call while active only restarts the timer.
		if(prefabMagnetEffect != null && isMagnet == false)
		{
			magnetEffect = (GameObject)Instantiate(prefabMagnetEffect, transform.position , Quaternion.identity);
			magnetEffect.transform.parent = transform;
		}
		buffMagnetLapsedTime = 0f;
		isMagnet = true;
	}

	public bool IsMagnet()
	{
		return isMagnet;
	}

	public bool IsDead()
	{
		return isDead;
	}

	//********explode
	public GameObject prefabPoisonEffect;
	public int poisonVlaue = 0;
	public GameObject prefabOilEffect;
	public int oilValue = 0;

	private void PoisonHealth()
	{
		// The cloud's lifetime, distance, spread speed and damage are set right after it is
		// instantiated.
		if(prefabPoisonEffect != null)
		{
			GameObject poisonObject = (GameObject)Instantiate(prefabPoisonEffect, transform.position, Quaternion.identity);
			poisonObject.GetComponent<BossFullPoison04>().existTime = 5f;
			poisonObject.GetComponent<BossFullPoison04>().currentDistance = 3.75f;
			poisonObject.GetComponent<BossFullPoison04>().spreadSpeed = 0.625f;
			poisonObject.GetComponent<BossFullPoison04>().SetDamageValue(poisonVlaue);
			
		}
	}

	private void OilHealth()
	{
		if(prefabOilEffect != null)
		{
			GameObject oilObject = (GameObject)Instantiate(prefabOilEffect, transform.position, Quaternion.identity);
			oilObject.GetComponent<OilExplode>().SetDamageValue(oilValue);
		}
	}

	//**********Boss
	private bool isBoss01SkillAction = false;
	public GameObject prefabBoss01Armor;
	private GameObject boss01Armor;
	private float boss01ArmorLapsedTime = 0f;
	private void Boss01Health()
	{
		// The armor skill fires at most once per boss, on the first hit that arrives while health
		// is under 20%.
		if(isBoss01SkillAction)
			return;
		float healthPer = currentHealth*1f / currentHealthMax;
		if(healthPer < 0.2f)
		{
			isBoss01SkillAction = true;
			if(prefabBoss01Armor != null)
			{
				boss01Armor = (GameObject)Instantiate(prefabBoss01Armor, transform.position, Quaternion.identity);
				boss01Armor.transform.parent = transform;
			}
		}
	}
	private void Boss01Update()
	{
		// After Destroy the reference compares equal to null, so the 30% reduction in ChangeHealth
		// stops once the 5 seconds have passed.
		if(boss01Armor != null)
		{
			boss01ArmorLapsedTime += Time.deltaTime;
			if(boss01ArmorLapsedTime > 5f)
			{
				Destroy(boss01Armor);
			}
		}
	}

	private float boss02LapsedTime = 0f;
	private void Boss02Health()
	{
	}
	private void Boss02Update()
	{
	}

	private void Boss03Health()
	{
	}
	private void Boss03Update()
	{
	}
	
	private float boss04LapsedTime = 0f;
	private void Boss04Health()
	{
	}

	private void Boss04Update()
	{
		// Every 2 seconds, keeping any leftover time, the boss regains 2% of its maximum. With a
		// maximum of 1000 that is 20 points, capped at 2000.
		boss04LapsedTime += Time.deltaTime;
		if(boss04LapsedTime > 2f)
		{
			boss04LapsedTime -= 2f;
			currentHealth += (int)(currentHealthMax * 0.02f);
			if(currentHealth  > currentHealthMax*2)
			{
				currentHealth = currentHealthMax*2;
			}
		}
	}

	private void Boss05Health()
	{
	}

	private void Boss05Update()
	{
	}

	//show ruins
	public GameObject baseObject;
	public GameObject ruins;
	/// <summary>
	/// Hides the intact model and shows the ruins; either may be unset.
	/// </summary>
	public void ShowRuins()
	{
		if(baseObject != null)
		{
			baseObject.SetActive(false);
		}
		if(ruins != null)
		{
			ruins.SetActive(true);
		}
	}

	private bool isShowSign = false;
	private float showBloodBarLapsedTime = 0f;
}
