/*
 * Runs a boss's attacks as a per-frame state machine. Each frame AddAttackUnit advances the
 * cooldown of every entry in attackUnitList that is not already queued, and it appends that
 * entry's index to bossAttackList once the cooldown passes. Update takes the index at the head of
 * that queue and waits out that unit's fillTime, showing a charge effect and, for index 2, a UI
 * warning. It then calls the routine chosen by the GameObject's name and by that index. Each
 * routine fires one volley per fireSpanTime until the unit's fireCounter volleys are done, then
 * drops the queue head, clears the unit's attackSequence flag and goes back to FIRES_WAIT, or
 * first through the shared FIRES_COOLDOWN. m_LapsedTime is a single timer shared by the fill, fire
 * and cooldown phases, so leftover time carries from one phase into the next.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossFire : MonoBehaviour 
{
	public enum ATTACK_TYPE
	{
		ATTACKT_DEFAULT = 0,
		ATTACKT_NORMALFIRE,
		ATTACKT_SKILLFIRE,
		ATTACKT_FULLFIRE,
	}

	public GameObject	attackEffect;
	public float		attackRange				= 10.0f;
	public float		skillCooldownTime		= 4.0f;

	public float 		fullCooldownTime		= 8.0f;
	public float 		publicCooldownTime		= 4.0f;
	
	/// <summary>
	/// prefabNormalBullet feeds every index-0 routine and Boss01's fan, skillBullet01 feeds the
	/// index-1 routines of bosses 2 to 5, and fullBullet01 feeds every index-2 routine; a null
	/// prefab only skips the spawn, and the volley is still counted.
	/// </summary>
	public GameObject	prefabNormalBullet;
	public GameObject	skillBullet01;
	public GameObject	skillBullet02;
	public GameObject	fullBullet01;
	public GameObject 	prefabMissileSign;

	/// <summary>
	/// Index-2 bullets of bosses 1, 4 and 5 are moved here after they spawn; it is read without a
	/// null check, so it must be set when those attacks are used.
	/// </summary>
	public GameObject	fullOriginRoot;

	public GameObject	prefabAttackFillEffect;
	/// <summary>
	/// Charge effect instance created in FIRES_WAIT and parented to the boss so it follows it; it
	/// is destroyed when the fill time ends.
	/// </summary>
	private GameObject	attackFillEffect;

	/// <summary>
	/// The position of a unit in this list is the attack number the per-boss switches use: 0, 1 and
	/// 2 pick the three routines, and 3 or more hits the default case.
	/// </summary>
	public List<ATTACK_UNIT>  attackUnitList  = new List<ATTACK_UNIT>();

	public int			fireBulletCount = 6;
	public float		fireTime		= 0.5f;
	public Vector3		bulletDirect;
	private float		m_LapsedTime;

	/// <summary>
	/// Only Boss05Attack02 reads this list, indexing it with fireCounter % 2, so it needs at least
	/// two entries.
	/// </summary>
	public List<Transform> firePostionList = new List<Transform>();
	/// <summary>
	/// Spawn point for most bullets; it is read without a null check.
	/// </summary>
	public Transform		firePostion01;

	[HideInInspector]
	public int			fireCounter;

	public int			fireDamage01 = 1;
	/// <summary>
	/// Passed to every Bullet spawned here, together with its facing times 8.
	/// </summary>
	public BulletData   fireBulletData = new BulletData();

	/// <summary>
	/// FIFO queue of attackUnitList indices; element 0 is the attack being filled or fired, and it
	/// is removed only when its routine finishes, and it holds no duplicates because attackSequence
	/// blocks re-queuing.
	/// </summary>
	private List<int>   bossAttackList = new List<int>();

	/// <summary>
	/// Starts at FIRES_DEFAULT, the enum's zero value.
	/// </summary>
	private FIRE_STATE  fireState;
	private ATTACK_TYPE attackType;
	private int 		attackUnitIndex;

	/// <summary>
	/// Tracking bombs counted as out for Boss02; Boss02Attack02 raises it and stops at 5, and
	/// ReduceBoom lowers it.
	/// </summary>
	private int			boomCount = 0;

	public enum FIRE_STATE
	{
		FIRES_DEFAULT		= 0,
		FIRES_WAIT			= 1,
		FIRES_FILL			= 2,
		FIRES_FIRE			= 3,
		FIRES_COOLDOWN		= 4,
	}

	// 01 Boss
	private int boss01Skill02BulletNum	= 5;
	/// <summary>
	/// Degrees between neighbouring bullets in Boss01's fan.
	/// </summary>
	private float fireAngle				= 25.0f;

	// 03 Boss
	private int boss03Skill02BulletNum	= 5;
	private float boss03Skill02FireAngle= 25.0f;
	/// <summary>
	/// Half-width of the square around the player where Boss03's index-2 shots land.
	/// </summary>
	private float boss03Skill03Range	= 3.75f;

	/// <summary>
	/// Seconds between Boss03 aura ticks.
	/// </summary>
	private float auraTime				= 1.0f;
	private float auraLapsedTime		= 0.0f;

	// 04 Boss
	private int boss04Skill01BulletNum	= 3;

	// 05 Boss
	private int boss05Skill01BulletNum	= 3;

	void Start () 
	{
	}

	/// <summary>
	/// When Global.isRun is false this returns before both the state machine and AddAttackUnit, so
	/// fill, fire, shared cooldown and every per-unit cooldown pause together.
	/// </summary>
	void Update () 
	{
		if(false == Global.isRun)
			return;

		switch (fireState)
		{
			// FIRES_WAIT with an empty queue comes back here, so the shared timer is zeroed on
			// each idle pass.
			case FIRE_STATE.FIRES_DEFAULT:
			{
				m_LapsedTime = 0.0f;
				fireState = FIRE_STATE.FIRES_WAIT;

				break;
			}
			case FIRE_STATE.FIRES_WAIT:
			{
				// Only the head is read; it stays queued until its routine removes it.
				if (bossAttackList.Count > 0)
				{
					fireState = FIRE_STATE.FIRES_FILL;

					attackUnitIndex = bossAttackList[0];

					// Index 0 gets no charge effect, and a missing prefab skips it.
					if (attackUnitIndex > 0  && prefabAttackFillEffect)
					{
						attackFillEffect = Instantiate(prefabAttackFillEffect, this.transform.position,
														 Quaternion.identity) as GameObject;

						attackFillEffect.transform.parent = this.transform;
					}

					// Only index 2 shows the warning, but it is hidden at the end of every fill.
					if (attackUnitIndex == 2)
					{
						GlobalUI.self.ShowBossAttackWarning();
					}
				}
				else
				{
					fireState = FIRE_STATE.FIRES_DEFAULT;
				}

				break;
			}
			case FIRE_STATE.FIRES_FILL:
			{
				// The index was taken from this list by AddAttackUnit; the check guards the
				// fillTime lookup.
				if (attackUnitIndex < attackUnitList.Count)
				{
					m_LapsedTime += Time.deltaTime;

					if (m_LapsedTime > attackUnitList[attackUnitIndex].fillTime)
					{
						// Subtracting instead of zeroing carries the overshoot into the fire
						// phase: with fillTime 1.0 and 1.03 s elapsed, 0.03 s already counts
						// toward the first fireSpanTime.
						m_LapsedTime -= attackUnitList[attackUnitIndex].fillTime;

						fireState = FIRE_STATE.FIRES_FIRE;

						if (attackFillEffect)
							Destroy(attackFillEffect);

						// Each attack counts its volleys from zero.
						fireCounter = 0;

						GlobalUI.self.HideBossAttackWarning();
					}
				}

				break; 
			}
			case FIRE_STATE.FIRES_FIRE:
				// The routine itself moves the state to FIRES_WAIT or FIRES_COOLDOWN when it
				// finishes.
				AttackUnitUpdate();
				break;

			case FIRE_STATE.FIRES_COOLDOWN:
			{
				m_LapsedTime += Time.deltaTime;

				// Per-unit cooldowns keep running through AddAttackUnit during this shared pause.
				if (m_LapsedTime > publicCooldownTime)
				{
					m_LapsedTime = 0.0f;

					fireState = FIRE_STATE.FIRES_WAIT;
				}

				break;
			}
		}

		// Runs in every state, including during an attack, so other units keep cooling down and
		// can queue behind the head.
		AddAttackUnit();
	}

	public ATTACK_TYPE GetAttackType()
	{
		return attackType;
	}

	/// <summary>
	/// An attack whose attackSequence is true is already queued or firing, and its cooldown is
	/// frozen; it is queued once only until its routine clears the flag. cooldownLapsedTime restarts
	/// when the attack is queued, so after it finishes it waits out its full cooldown again.
	/// </summary>
	void AddAttackUnit()
	{
		// Lower indices are checked first, so units that become ready in the same frame queue in
		// index order.
		for (int i = 0; i < attackUnitList.Count; ++ i)
		{
			if (attackUnitList[i].attackSequence == false)
			{
				attackUnitList[i].cooldownLapsedTime += Time.deltaTime;

				if (attackUnitList[i].cooldownLapsedTime > attackUnitList[i].cooldownTime)
				{
					bossAttackList.Add(i);

					attackUnitList[i].attackSequence = true;
					attackUnitList[i].cooldownLapsedTime = 0;
				}
			}
		}
	}

	void AttackUnitUpdate()
	{
		// The name must equal one of these strings exactly; any other name runs no routine, so the
		// state stays FIRES_FIRE and the queue head is never removed.
		switch(gameObject.name)
		{
			#region BOSS 1  
		
            case "PrefabBoss01":
            {
				Boss01AttackUnitUpdate();

				break;
            }

			#endregion

			#region BOSS 2

            case "PrefabBoss02":
            {
                Boss02AttackUnitUpdate();

                break;
            }

			#endregion

			#region BOSS 3

            case "PrefabBoss03":
            {
                Boss03AttackUnitUpdate();

                break;
            }

			#endregion

			#region BOSS 4

            case "PrefabBoss04":
            {
                Boss04AttackUnitUpdate();

                break;
            }

			#endregion

			#region BOSS 5

            case "PrefabBoss05":
            {
                Boss05AttackUnitUpdate();

                break;
            }

			#endregion
		}
	}

	#region BOSS 1

    /// <summary>
    /// Maps the queued index to one of Boss01's three routines.
    /// </summary>
    void Boss01AttackUnitUpdate()
    {
        switch (attackUnitIndex)
        {
            case 0:
            {
                Boss01Attack01();

                break;
			}

            case 1:
			{
				Boss01Attack02();

				break;
			}
            case 2:
			{
				Boss01Attack03();
				
				break;
			}

            // Indices above 2 fire nothing; the entry is dropped and its flag cleared, so it
            // re-queues once its cooldown time has passed again.
            default:
			{
				fireState = FIRE_STATE.FIRES_WAIT;

				bossAttackList.RemoveAt(0);

				attackUnitList[attackUnitIndex].attackSequence = false;

				break;
			}
        }
    }

    /// <summary>
    /// Fires one straight bullet along the boss's facing per fireSpanTime. At most one volley fires
    /// per frame, and the remainder stays in m_LapsedTime, so 0.25 s elapsed against a 0.2 s span
    /// leaves 0.05 s. It ends straight in FIRES_WAIT and skips the shared cooldown.
    /// </summary>
    void Boss01Attack01()
    {
        m_LapsedTime += Time.deltaTime;

        if (m_LapsedTime > attackUnitList[attackUnitIndex].fireSpanTime)
        {
            m_LapsedTime -= attackUnitList[attackUnitIndex].fireSpanTime;

            fireCounter++;

            if (prefabNormalBullet)
            {
                GameObject bullet = Instantiate(prefabNormalBullet, firePostion01.position,
                    Quaternion.identity) as GameObject;

				bullet.transform.forward = transform.forward;
				bullet.GetComponent<Bullet>().SetDamageValue(fireDamage01);
				// The first argument is the bullet's facing scaled to length 8.
				bullet.GetComponent<Bullet>().SetBulletData(bullet.transform.forward * 8, fireBulletData);
            }

            // Because the counter is raised first, a unit fireCounter of 0 or 1 ends the attack
            // after the first volley.
            if (fireCounter >= attackUnitList[attackUnitIndex].fireCounter)
            {
                fireState = FIRE_STATE.FIRES_WAIT;

                bossAttackList.RemoveAt(0);

                attackUnitList[attackUnitIndex].attackSequence = false;
            }
        }
    }

    void Boss01Attack02()
    {
        m_LapsedTime += Time.deltaTime;

        if (m_LapsedTime > attackUnitList[attackUnitIndex].fireSpanTime)
        {
            m_LapsedTime -= attackUnitList[attackUnitIndex].fireSpanTime;

            fireCounter++;

            if (prefabNormalBullet)
            {
                // Each volley has one bullet fewer: volley 1 has 5 bullets and volley 2 has 4, and
                // from volley 6 on the count is 0 or less, so none spawn.
                int bulletCount = boss01Skill02BulletNum - fireCounter + 1;
                for (int i = 0; i < bulletCount; ++i)
                {
                    GameObject bullet = Instantiate(prefabNormalBullet, firePostion01.position,
                        Quaternion.identity) as GameObject;

					// Spreads the bullets evenly around the facing, rotating about world up: with
					// 5 bullets at 25 degrees the angles are 50, 25, 0, -25 and -50, and with 4
					// they are 37.5, 12.5, -12.5 and -37.5.
					Quaternion quateAngle = Quaternion.AngleAxis(fireAngle * (bulletCount - 1) * 0.5f - i * fireAngle, Vector3.up);

					bullet.transform.forward = quateAngle * transform.forward;
					bullet.GetComponent<Bullet>().SetDamageValue(fireDamage01);
					bullet.GetComponent<Bullet>().SetBulletData(bullet.transform.forward * 8, fireBulletData);
				}
            }

            // Unlike index 0, this attack ends through the shared FIRES_COOLDOWN.
            if (fireCounter >= attackUnitList[attackUnitIndex].fireCounter)
            {
                fireState = FIRE_STATE.FIRES_COOLDOWN;

				bossAttackList.RemoveAt(0);

				attackUnitList[attackUnitIndex].attackSequence = false;
            }
        }
    }

    void Boss01Attack03()
    {
        m_LapsedTime += Time.deltaTime;

        if (m_LapsedTime > attackUnitList[attackUnitIndex].fireSpanTime)
        {
            m_LapsedTime -= attackUnitList[attackUnitIndex].fireSpanTime;

            fireCounter++;

            // The bullet is spawned at firePostion01, then moved to fullOriginRoot; its rotation
            // stays identity because no facing is set.
            if (fullBullet01)
            {
                GameObject bullet = Instantiate(fullBullet01, firePostion01.position,
                    Quaternion.identity) as GameObject;

				bullet.GetComponent<BossFullMissle01>().SetDamageValue(fireDamage01);
				bullet.transform.position = fullOriginRoot.transform.position;
			}

            if (fireCounter >= attackUnitList[attackUnitIndex].fireCounter)
            {
                fireState = FIRE_STATE.FIRES_COOLDOWN;

				bossAttackList.RemoveAt(0);

				attackUnitList[attackUnitIndex].attackSequence = false;
            }
        }
    }

	#endregion

	#region BOSS 2

    /// <summary>
    /// Maps the queued index to one of Boss02's three routines; the default case drops the entry
    /// the same way Boss01's does.
    /// </summary>
    void Boss02AttackUnitUpdate()
    {
        switch (attackUnitIndex)
        {
            case 0:
            {
                Boss02Attack01();

                break;
			}

            case 1:
			{
				Boss02Attack02();
				
				break;
			}
            case 2:
			{
				Boss02Attack03();
				
				break;
			}

            default:
			{
				fireState = FIRE_STATE.FIRES_WAIT;
				
				bossAttackList.RemoveAt(0);
				
				attackUnitList[attackUnitIndex].attackSequence = false;
				
				break;
			}
        }
    }

    /// <summary>
    /// Same single straight shot per span as Boss01Attack01, ending straight in FIRES_WAIT.
    /// </summary>
    void Boss02Attack01()
    {
        m_LapsedTime += Time.deltaTime;

        if (m_LapsedTime > attackUnitList[attackUnitIndex].fireSpanTime)
        {
            m_LapsedTime -= attackUnitList[attackUnitIndex].fireSpanTime;

            fireCounter++;

            if (prefabNormalBullet)
            {
                GameObject bullet = Instantiate(prefabNormalBullet, firePostion01.position,
                    Quaternion.identity) as GameObject;

				bullet.transform.forward = transform.forward;
				bullet.GetComponent<Bullet>().SetDamageValue(fireDamage01);
				bullet.GetComponent<Bullet>().SetBulletData(bullet.transform.forward * 8, fireBulletData);
            }

            if (fireCounter >= attackUnitList[attackUnitIndex].fireCounter)
            {
                fireState = FIRE_STATE.FIRES_WAIT;

				bossAttackList.RemoveAt(0);

				attackUnitList[attackUnitIndex].attackSequence = false;
            }
        }
    }

   
    /// <summary>
    /// Lowers the bomb count checked by Boss02Attack02 so another bomb may spawn; clamping at zero
    /// keeps extra calls from banking extra spawns.
    /// </summary>
    public void ReduceBoom()
    {
        boomCount--;

        if (boomCount < 0)
            boomCount = 0;
    }
   

    void Boss02Attack02()
    {
        m_LapsedTime += Time.deltaTime;

        if (m_LapsedTime > attackUnitList[attackUnitIndex].fireSpanTime)
        {
            m_LapsedTime -= attackUnitList[attackUnitIndex].fireSpanTime;

            fireCounter++;

            // While five bombs are counted out, nothing spawns, but the volley still counts toward
            // ending the attack.
            if (skillBullet01 && boomCount < 5)
            {
                GameObject bullet = Instantiate(skillBullet01, this.transform.position,
                    Quaternion.identity) as GameObject;

                bullet.transform.forward = transform.forward;
                // The int cast truncates: fireDamage01 of 1 gives 0, and 10 gives 5.
                bullet.GetComponent<TrackMove>().SetDamageValue((int)(fireDamage01 * 0.5f));
                bullet.GetComponent<TrackMove>().SetRoot(this.gameObject);

                // The bomb's health is 5% of the boss's currentHealthMax, so 2000 gives 100; if
                // the boss has no HealthAI, it stays 100.
                int hp = 100;
                if (this.GetComponent<HealthAI>())
                    hp = (int)(this.GetComponent<HealthAI>().currentHealthMax * 0.05f);

                bullet.GetComponent<HealthAI>().SetHealth(hp, 0);

                boomCount++;
			}

            if (fireCounter >= attackUnitList[attackUnitIndex].fireCounter)
            {
                fireState = FIRE_STATE.FIRES_COOLDOWN;

				bossAttackList.RemoveAt(0);

				attackUnitList[attackUnitIndex].attackSequence = false;
            }
        }
    }

    void Boss02Attack03()
    {
        m_LapsedTime += Time.deltaTime;

        if (m_LapsedTime > attackUnitList[attackUnitIndex].fireSpanTime)
        {
            m_LapsedTime -= attackUnitList[attackUnitIndex].fireSpanTime;

            fireCounter++;

            if (fullBullet01)
            {
                GameObject bullet = Instantiate(fullBullet01, firePostion01.position,
                    Quaternion.identity) as GameObject;

				// The int cast truncates: fireDamage01 of 1 gives 0, and 10 gives 6.
				bullet.GetComponent<BossFullMissle03>().SetDamageValue((int)(fireDamage01 * 0.6f));
				bullet.transform.forward = transform.forward;
			}

            if (fireCounter >= attackUnitList[attackUnitIndex].fireCounter)
            {
                fireState = FIRE_STATE.FIRES_COOLDOWN;

				bossAttackList.RemoveAt(0);
				
				attackUnitList[attackUnitIndex].attackSequence = false;
            }
        }
    }

	#endregion

	#region BOSS 3

    /// <summary>
    /// Dispatches Boss03's routines and then ticks its aura.
    /// </summary>
    void Boss03AttackUnitUpdate()
    {
        switch (attackUnitIndex)
        {
            case 0:
            {
                Boss03Attack01();

                break;
			}

            case 1:
			{
				Boss03Attack02();
				
				break;
			}
            case 2:
			{
				Boss03Attack03();
				
				break;
			}

            default:
			{
				fireState = FIRE_STATE.FIRES_WAIT;
				
				bossAttackList.RemoveAt(0);
				
				attackUnitList[attackUnitIndex].attackSequence = false;
				
				break;
			}
        }

		#region AURA
		// The aura ticks only while the state is FIRES_FIRE, as this method is reached only from
		// there; auraLapsedTime keeps its value between attacks, and subtracting keeps the tick
		// rate steady.
		auraLapsedTime += Time.deltaTime;

		if (auraLapsedTime > auraTime)
		{
			auraLapsedTime -= auraTime;

			GameObject player = GameObject.FindGameObjectWithTag("CURPLAYER");
			
			if (player)
			{
				// Within 2.5 units of the object tagged CURPLAYER, ChangeHealth gets fireDamage01
				// once per auraTime.
				if (Vector3.Distance(transform.position, player.transform.position) < 2.5f)
				{
					player.GetComponent<HealthAI>().ChangeHealth(fireDamage01);
				}
			}
		}

		#endregion
    }

    /// <summary>
    /// Same single straight shot per span as Boss01Attack01, ending straight in FIRES_WAIT.
    /// </summary>
    void Boss03Attack01()
    {
        m_LapsedTime += Time.deltaTime;

        if (m_LapsedTime > attackUnitList[attackUnitIndex].fireSpanTime)
        {
            m_LapsedTime -= attackUnitList[attackUnitIndex].fireSpanTime;

            fireCounter++;

            if (prefabNormalBullet != null)
            {
                GameObject bullet = Instantiate(prefabNormalBullet, firePostion01.position,
                                                Quaternion.identity) as GameObject;

				bullet.transform.forward = transform.forward;
				bullet.GetComponent<Bullet>().SetDamageValue(fireDamage01);
				bullet.GetComponent<Bullet>().SetBulletData(bullet.transform.forward * 8, fireBulletData);
			}

            if (fireCounter >= attackUnitList[attackUnitIndex].fireCounter)
            {
                fireState = FIRE_STATE.FIRES_WAIT;

				bossAttackList.RemoveAt(0);
				
				attackUnitList[attackUnitIndex].attackSequence = false;
            }
        }
    }

    void Boss03Attack02()
    {
        m_LapsedTime += Time.deltaTime;

        if (m_LapsedTime > attackUnitList[attackUnitIndex].fireSpanTime)
        {
            m_LapsedTime -= attackUnitList[attackUnitIndex].fireSpanTime;

            fireCounter++;

            if (skillBullet01)
            {
                // Same shrinking fan as Boss01Attack02, but built from skillBullet01 with its own
                // count and angle.
                int bulletCount = boss03Skill02BulletNum - fireCounter + 1;
                for (int i = 0; i < bulletCount; ++i)
                {
                    GameObject bullet = Instantiate(skillBullet01, firePostion01.position,
                        Quaternion.identity) as GameObject;

					Quaternion quateAngle = Quaternion.AngleAxis(boss03Skill02FireAngle * (bulletCount - 1) * 0.5f - i * boss03Skill02FireAngle, Vector3.up);
					
					bullet.transform.forward = quateAngle * transform.forward;

					bullet.GetComponent<Bullet>().SetDamageValue(fireDamage01);
					bullet.GetComponent<Bullet>().SetBulletData(bullet.transform.forward * 8, fireBulletData);
				}
            }

            if (fireCounter >= attackUnitList[attackUnitIndex].fireCounter)
            {
                fireState = FIRE_STATE.FIRES_COOLDOWN;

				bossAttackList.RemoveAt(0);

				attackUnitList[attackUnitIndex].attackSequence = false;
            }
        }
    }

    void Boss03Attack03()
    {
        m_LapsedTime += Time.deltaTime;

        if (m_LapsedTime > attackUnitList[attackUnitIndex].fireSpanTime)
        {
            m_LapsedTime -= attackUnitList[attackUnitIndex].fireSpanTime;

            fireCounter++;

            if (fullBullet01)
            {
                // Each axis offset is drawn from -3.75 to 3.75, for example (2.1, 0, -3.0), so the
                // shot lands somewhere in a 7.5 by 7.5 square.
                Vector3 duePosition = new Vector3(Random.Range(-boss03Skill03Range, boss03Skill03Range),
                                                  0.0f,
                                                  Random.Range(-boss03Skill03Range, boss03Skill03Range));

                // Without a tagged player the square is centred on the world origin.
                GameObject player = GameObject.FindGameObjectWithTag("CURPLAYER");
                if (player)
                {
                    duePosition += player.transform.position;
                }

                GameObject bullet = Instantiate(fullBullet01, duePosition,
                    Quaternion.identity) as GameObject;

                // The int cast truncates: fireDamage01 of 10 gives 3, and 1 gives 0.
                bullet.GetComponent<BossFullPoison04>().SetDamageValue((int)(fireDamage01 * 0.3f));
            }

            if (fireCounter >= attackUnitList[attackUnitIndex].fireCounter)
            {
                fireState = FIRE_STATE.FIRES_COOLDOWN;

				bossAttackList.RemoveAt(0);
				
				attackUnitList[attackUnitIndex].attackSequence = false;
            }
        }
    }

	#endregion

	#region BOSS 4

    /// <summary>
    /// Maps the queued index to one of Boss04's three routines.
    /// </summary>
    void Boss04AttackUnitUpdate()
    {
        switch (attackUnitIndex)
        {
            case 0:
            {
                Boss04Attack01();

                break;
			}

            case 1:
			{
				Boss04Attack02();
				
				break;
			}
            case 2:
			{
				Boss04Attack03();
				
				break;
			}

            default:
			{
				fireState = FIRE_STATE.FIRES_WAIT;
				
				bossAttackList.RemoveAt(0);

				attackUnitList[attackUnitIndex].attackSequence = false;
				break;
			}
        }
    }

    /// <summary>
    /// Same single straight shot per span as Boss01Attack01, ending straight in FIRES_WAIT.
    /// </summary>
    void Boss04Attack01()
    {
        m_LapsedTime += Time.deltaTime;

        if (m_LapsedTime > attackUnitList[attackUnitIndex].fireSpanTime)
        {
            m_LapsedTime -= attackUnitList[attackUnitIndex].fireSpanTime;

            fireCounter++;

            if (prefabNormalBullet)
            {
                GameObject bullet = Instantiate(prefabNormalBullet, firePostion01.position,
                    Quaternion.identity) as GameObject;
				
				bullet.transform.forward = transform.forward;
				bullet.GetComponent<Bullet>().SetDamageValue(fireDamage01);
				bullet.GetComponent<Bullet>().SetBulletData(bullet.transform.forward * 8, fireBulletData);
            }

            if (fireCounter >= attackUnitList[attackUnitIndex].fireCounter)
            {
                fireState = FIRE_STATE.FIRES_WAIT;

				bossAttackList.RemoveAt(0);

				attackUnitList[attackUnitIndex].attackSequence = false;
            }
        }
    }

    void Boss04Attack02()
    {
        m_LapsedTime += Time.deltaTime;

        if (m_LapsedTime > attackUnitList[attackUnitIndex].fireSpanTime)
        {
            m_LapsedTime -= attackUnitList[attackUnitIndex].fireSpanTime;

            fireCounter++;

            if (skillBullet01)
            {
                GameObject bullet = Instantiate(skillBullet01, firePostion01.position,
                    Quaternion.identity) as GameObject;

                // The target is the player's position at fire time, or the world origin if no
                // object has the CURPLAYER tag.
                GameObject player = GameObject.FindGameObjectWithTag("CURPLAYER");
				Vector3 duePosition = new Vector3(0.0f, 0.0f, 0.0f);
				if (player)
					duePosition = player.transform.position;
				
                bullet.GetComponent<Boss02Skill01>().SetDuePosition(duePosition);
                bullet.GetComponent<Boss02Skill01>().SetDamageValue(fireDamage01);
            }

            if (fireCounter >= attackUnitList[attackUnitIndex].fireCounter)
            {
                fireState = FIRE_STATE.FIRES_COOLDOWN;

				bossAttackList.RemoveAt(0);
				
				attackUnitList[attackUnitIndex].attackSequence = false;
            }
        }
    }

    void Boss04Attack03()
    {
        m_LapsedTime += Time.deltaTime;

        if (m_LapsedTime > attackUnitList[attackUnitIndex].fireSpanTime)
        {
            m_LapsedTime -= attackUnitList[attackUnitIndex].fireSpanTime;

            fireCounter++;

            if (fullBullet01)
            {
                // The due position is set while the bomb is still at firePostion01, and only then
                // is the bomb moved to fullOriginRoot.
                GameObject bullet = Instantiate(fullBullet01, firePostion01.position, Quaternion.identity) as GameObject;

                bullet.GetComponent<BossFullBomb02>().SetDamageValue(fireDamage01);


                GameObject player = GameObject.FindGameObjectWithTag("CURPLAYER");
                Vector3 duePosition = new Vector3(0.0f, 0.0f, 0.0f);
                if (player)
                    duePosition = player.transform.position;

                bullet.GetComponent<BossFullBomb02>().SetDuePosition(duePosition);


				bullet.transform.position = fullOriginRoot.transform.position;
			}

            if (fireCounter >= attackUnitList[attackUnitIndex].fireCounter)
            {
                fireState = FIRE_STATE.FIRES_COOLDOWN;

				bossAttackList.RemoveAt(0);
				
				attackUnitList[attackUnitIndex].attackSequence = false;
            }
        }
    }

	#endregion

	#region BOSS 5

    /// <summary>
    /// Maps the queued index to one of Boss05's three routines.
    /// </summary>
    void Boss05AttackUnitUpdate()
    {
        switch (attackUnitIndex)
        {
            case 0:
            {
                Boss05Attack01();

                break;
			}

            case 1:
			{
				Boss05Attack02();
				
				break;
			}
            case 2:
			{
				Boss05Attack03();
				
				break;
			}

            default:
			{
				fireState = FIRE_STATE.FIRES_WAIT;
				
				bossAttackList.RemoveAt(0);
				
				attackUnitList[attackUnitIndex].attackSequence = false;
				break;
			}
        }
    }

    /// <summary>
    /// Same single straight shot per span as Boss01Attack01, ending straight in FIRES_WAIT.
    /// </summary>
    void Boss05Attack01()
    {
        m_LapsedTime += Time.deltaTime;

        if (m_LapsedTime > attackUnitList[attackUnitIndex].fireSpanTime)
        {
            m_LapsedTime -= attackUnitList[attackUnitIndex].fireSpanTime;

            fireCounter++;

            if (prefabNormalBullet)
            {
                GameObject bullet = Instantiate(prefabNormalBullet, firePostion01.position,
                    Quaternion.identity) as GameObject;
				
				bullet.transform.forward = transform.forward;
				bullet.GetComponent<Bullet>().SetDamageValue(fireDamage01);
				bullet.GetComponent<Bullet>().SetBulletData(bullet.transform.forward * 8, fireBulletData);
            }

            if (fireCounter >= attackUnitList[attackUnitIndex].fireCounter)
            {
                fireState = FIRE_STATE.FIRES_WAIT;

				bossAttackList.RemoveAt(0);

				attackUnitList[attackUnitIndex].attackSequence = false;
            }
        }
    }

    void Boss05Attack02()
    {
        m_LapsedTime += Time.deltaTime;

        if (m_LapsedTime > attackUnitList[attackUnitIndex].fireSpanTime)
        {
            m_LapsedTime -= attackUnitList[attackUnitIndex].fireSpanTime;

            fireCounter++;

            if (skillBullet01)
            {
                // The spawn point alternates between volleys: fireCounter 1 uses entry 1, 2 uses
                // entry 0, 3 uses entry 1, and so on.
                GameObject bullet = Instantiate(skillBullet01, firePostionList[(fireCounter % 2)].position,
                    Quaternion.identity) as GameObject;

				bullet.GetComponent<Bullet>().SetDamageValue(fireDamage01);
				bullet.transform.forward = transform.forward;

				bullet.GetComponent<Bullet>().SetBulletData(bullet.transform.forward * 8, fireBulletData);


				#region LIGHTING

				Vector3 originPos = firePostionList[(fireCounter % 2)].position;
				RaycastHit [] hits;
				// RaycastAll returns hits in no set order, so the loop below searches them for the
				// nearest one.
				hits = Physics.RaycastAll(originPos, transform.forward, 60.0f);

				float nearDist = 60.0f;
				bool isPlayerHit = false;
				GameObject lightingTarget = null;

				if (hits.Length > 0)
				{
					foreach (RaycastHit hit in hits)
					{
						// Untagged colliders are passed through and never become the target.
						if (hit.collider.tag != "Untagged")
						{
							// Distance is measured to the collider's transform position, not to
							// the hit point.
							Vector3 offset = hit.collider.transform.position - originPos;
							
							if (Vector3.Magnitude(offset) < nearDist)
							{
								nearDist = Vector3.Magnitude(offset);
								
								// A nearer tagged object replaces the player and blocks the bolt,
								// so the player takes damage only while it is the nearest.
								isPlayerHit = (hit.collider.tag == "CURPLAYER");
								
								lightingTarget = hit.collider.gameObject;
							}
						}
					}
				}

				if (isPlayerHit)
				{
					// The extra amount is truncated: fireDamage01 of 10 gives 12, and 1 gives 1.
					lightingTarget.GetComponent<HealthAI>().ChangeHealth((int)(fireDamage01 * 1.2f));
				}

				// If no tagged collider is within 60 units, the bullet gets length 60 and a null
				// target.
				bullet.GetComponent<Bullet>().SetLightingBullet(nearDist, lightingTarget, false);
				#endregion
            }

            if (fireCounter >= attackUnitList[attackUnitIndex].fireCounter)
            {
                fireState = FIRE_STATE.FIRES_COOLDOWN;

				bossAttackList.RemoveAt(0);
				
				attackUnitList[attackUnitIndex].attackSequence = false;
            }
        }
    }

    /// <summary>
    /// Like Boss01Attack03: the bullet is spawned, given its damage, then moved to fullOriginRoot,
    /// and the attack ends through the shared cooldown.
    /// </summary>
    void Boss05Attack03()
    {
        m_LapsedTime += Time.deltaTime;

        if (m_LapsedTime > attackUnitList[attackUnitIndex].fireSpanTime)
        {
            m_LapsedTime -= attackUnitList[attackUnitIndex].fireSpanTime;

            fireCounter++;

            if (fullBullet01)
            {
                GameObject bullet = Instantiate(fullBullet01, firePostion01.position,
                    Quaternion.identity) as GameObject;

                bullet.GetComponent<BossFullPulse05>().SetDamageValue(fireDamage01);
                bullet.transform.position = fullOriginRoot.transform.position;
			}

            if (fireCounter >= attackUnitList[attackUnitIndex].fireCounter)
            {
                fireState = FIRE_STATE.FIRES_COOLDOWN;

				bossAttackList.RemoveAt(0);
				
				attackUnitList[attackUnitIndex].attackSequence = false;
            }
        }
    }

	#endregion
}
