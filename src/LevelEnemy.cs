/*
 * Runs one level from setup to settlement. Start keeps the scene root that matches the selected
 * level and lets InitGameData read the Mission row and set up the objective objects for levelType.
 * It then reads the Level row to build a shuffled list of enemy type indices that EnemyCreate
 * spawns from. Update first steps two camera close-up state machines; then, while Global.isRun is
 * set and the exchange guide is inactive, it advances levelState, and GameUpdate tests each level
 * type's win and loss rules and writes HUD text. An ending either shows the settlement and
 * destroys this object at once, or sets isLevelEndCloseUp and clears Global.isRun so the end
 * close-up plays before settling, with Global fields such as destoryEnemeyCount,
 * tempCurrentClearMax and missionComplete carrying counts and the outcome.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;


public class LevelEnemy : MonoBehaviour 
{
	//任务类型
	private int missionType;
	//任务对象
	private int missionTarget;
	//时间
	private float lapsedTime;
	//任务重要单位数目
	private int escortCount;
	//任务物车的总数
	private int escortAllCount;
	//任务护送物车被摧毁数量
	private int destoryCount;

	//关卡传送门
	public GameObject levelPortal;
	//摄像机特写目标点
	public GameObject levelPortalPos;
	//关卡传送门预制件
	public GameObject prefabLevelPortal;

	/// <summary>
	/// Enemy prefabs in blocks of six per kind: the packed value kind*6+star taken from listNPC
	/// selects the slot.
	/// </summary>
	public List<GameObject> listPrefabNPC = new List<GameObject>();
	public List<int> arrayNPC = new List<int>();
	/// <summary>
	/// Planned enemy type indices built in Start, one entry per tank counted in the Level row; its
	/// count becomes Global.tempCurrentClearMax.
	/// </summary>
	public List<int> listNPC = new List<int>();
	/// <summary>
	/// Next listNPC position for sequential spawning; it only grows, and BossTriger's count mode
	/// compares against it.
	/// </summary>
	private int indexArrayNPC = 0;
	public float cycleTime = 2.0f;

	/// <summary>
	/// Every TRIGER-tagged object found in Start.
	/// </summary>
	private List<GameObject> trigerList = new List<GameObject>();
	/// <summary>
	/// Inclusive range for the per-spawn level roll in EnemyCreate, read from the Level row.
	/// </summary>
	private int enemyLevelMin = 1;
	private int enemyLevelMax = 1;
	
	/// <summary>
	/// Base hit points from the Level row; EnemyCreate scales this by level ID, rank and
	/// levelDifficult. The kind and rank factors next to each base value are loaded in Start as
	/// well.
	/// </summary>
	private int roleHP = 10;
	private float roleKindHP = 1.0f;
	private float roleRankHP = 1.0f;
	
	private int roleAttack = 10;
	private float roleKindAttack = 1.0f;
	private float roleRankAttack = 1.0f;
	
	private int roleExp = 10;
	private float roleKindExp = 1.0f;
	private float roleRankExp = 1.0f;
	
	/// <summary>
	/// Multiplier on enemy HP and attack in EnemyCreate; experience does not use it.
	/// </summary>
	private float levelDifficult = 1.0f;

//----------------------------------------------------------
	public TRIGER_TYPE bossTrigerType = TRIGER_TYPE.TRIGERT_TIME;
	/// <summary>
	/// Boss prefabs, spawn times and spawn counts are parallel lists read at bossIndex.
	/// </summary>
	public List<GameObject> prefabBossList = new List<GameObject>();
	public List<float> bossTimeList = new List<float>();
	public List<int> bossQueueList = new List<int>();
	private int bossIndex = 0;
	/// <summary>
	/// Seconds accumulated by BossTriger in time mode from Time.deltaTime.
	/// </summary>
	private float bossTime = 0;
	/// <summary>
	/// Cleared by BossTriger once bossIndex reaches the end of bossTimeList.
	/// </summary>
	private bool bossTriger = true;

	public enum TRIGER_TYPE
	{
		TRIGERT_TIME = 0,
		TRIGERT_COUNT = 1,
	};

//----------------------------------------------------------
	public enum LEVEL_TYPE
	{
		LEVELT_DEFAULT = 0,	//普通关卡
		LEVELT_DEFENCE = 1,	//基地防御
		LEVELT_ESCORT = 2,	//护送物车
		LEVELT_RESCUE = 3,	//拯救物车
		LEVELT_DESTROYED = 4,	//炮击建筑
		LEVELT_DESTROYDEF = 5,	//建筑防御
		LEVELT_SURVIVAL = 6,	//时间限制生存
		LEVELT_LIMITDEFAULT = 7,	//时间限制普通
		LEVELT_BOSS = 8,	//战胜BOSS
		LEVELT_DESESCORT = 9,
		LEVELT_BOSSDESLIMIT = 10,
		LEVELT_DEFENCELIMIT = 11,
	};
	/// <summary>
	/// Inspector default, replaced in InitGameData when the Mission row's Type is 0 to 11.
	/// </summary>
	public LEVEL_TYPE levelType = LEVEL_TYPE.LEVELT_DEFAULT;

//----------------------------------------------------------
	public enum LEVEL_STATE
	{
		LEVELS_DEFAULT = 0,
		LEVELS_GAME = 1,
		LEVELS_PORTAL = 2,
		LEVELS_FAIL = 3,
		LEVELS_END = 4,
	};
	/// <summary>
	/// The numeric order matters: EnemyCreate refuses to spawn once the state is LEVELS_PORTAL or
	/// later, which covers PORTAL, FAIL and END.
	/// </summary>
	public LEVEL_STATE levelState = LEVEL_STATE.LEVELS_DEFAULT;
//----------------------------------------------------------
	//基地HP
	private List<GameObject> headquarterList = new List<GameObject>();
	//BOSS
	private List<GameObject> bossList = new List<GameObject>();	

	private int currentClearEnemy = 0;
	private int needClearEnemy = 0;

	//移动车队
	private List<int> teamList = new List<int>(); 

	//-----------------------------------------------
	//物车护送任务参数
	private GameObject headquarter;	//基地
	/// <summary>
	/// ESCORTTEAM-tagged object found in InitGameData for escort and rescue levels; its EscortTeam
	/// component reports escaped, settled and failed states.
	/// </summary>
	public GameObject escortTeam;	//移动物车组
	public GameObject interceptTeam;	//拦截物车组
	/// <summary>
	/// FENCE-tagged object; in rescue levels its death releases the convoy, in destroy and
	/// destroy-defence levels its death is the win.
	/// </summary>
	private GameObject destroyBuild;
	/// <summary>
	/// EscortTeam's endPointSign; the end close-up flies here on an escort or rescue win and
	/// enables its TweenPosition.
	/// </summary>
	private GameObject escortEndPoint;	//路程终点标记点
	private int fanceHP = 100;	//防御度

	/// <summary>
	/// Seconds from the LimitTime column, compared with Global.levelTime by the timed level types.
	/// </summary>
	public float missionTime = 0;
	private GameObject levelBoss;
	/// <summary>
	/// Boss health from the Mission row; also the denominator in the boss HUD text.
	/// </summary>
	private int bossHP = 0;
	private int bossAtt;
	private float bossDef;
	private int trackHP = 0;
	private int team01 = 0;
	private int team02 = 0;
	private int team03 = 0;
	private int team04 = 0;
	/// <summary>
	/// Countdown column value, handed to EscortTeam.SetTrackCountdown.
	/// </summary>
	private float countdown;
	//任务限制时间
	private float limitTime;

	/// <summary>
	/// Health given by DefenceInit to every HEADQUARTER-tagged object that has a HealthAI.
	/// </summary>
	private int myBaseHP = 0;
	private float myBaseDef;

	/// <summary>
	/// Health given to the FENCE object in rescue, destroy and destroy-defence levels.
	/// </summary>
	private int enemyBaseHP = 0;


	//副本根节点
	public List<GameObject> levelRootList = new List<GameObject>(); 
	//副本状态
	private List<string> levelStateList = new List<string>();
	public GameObject levelRoot;

	//副本镜头特写参数

	//特写状态枚举
	public enum CLOSEUP_STATE
	{
		CLOSEUPS_DEFAULT = 0,
		CLOSEUPS_SETTARGET = 1,		//设定特写目标
		CLOSEUPS_MOVE = 2,			//移动到特写目标
		CLOSEUPS_CLOSEUPSCALE = 3,	//特写视野缩放
		CLOSEUPS_CLOSEUPWAIT = 4,	//停留特写
		CLOSEUPS_CLOSEUPRESUME = 5,	//回复视野缩放
		CLOSEUPS_CLOSEUPOVER = 6,	//结束特写动画
		CLOSEUPS_END = 7,
	};
	/// <summary>
	/// True from OpenCloseUp until the path close-up reaches its over state.
	/// </summary>
	private bool isCloseUp = false;	
	/// <summary>
	/// Starts at CLOSEUPS_DEFAULT; after a full run it stays at CLOSEUPS_END, where the machine
	/// does nothing.
	/// </summary>
	private CLOSEUP_STATE closeUpState;
	private Vector3 closeUpOrignPos = new Vector3(0,0,0);
	/// <summary>
	/// Camera height and pull-back above a ground point. Waypoints are stored as ground points and
	/// the offset is added when flying: a camera at (0, 30, -10) is stored as (0, 8, 6) and flown
	/// back to (0, 30, -10).
	/// </summary>
	private Vector3 closeUpOffset = new Vector3(0, 22.0f, -16.0f);
	/// <summary>
	/// World units per second; a 26 unit leg takes 26 / 13 = 2 seconds.
	/// </summary>
	private float closeUpMoveSpeed = 13.0f;
	/// <summary>
	/// Length in seconds of the zoom-in, hold and zoom-out phases on the path, and of the hold at
	/// level end.
	/// </summary>
	private float closeUpScaleTime = 1.0f;
	/// <summary>
	/// Index of the waypoint the camera is flying to or has just reached.
	/// </summary>
	private int closeUpIndex = 0;
	//特写轨迹点
	private List<Vector3> closeUpPosList = new List<Vector3>(); 
	/// <summary>
	/// closeUpMoveTime is the duration and closeUpLapsedTime the elapsed time of the current phase;
	/// each phase change sets the first and zeroes the second before a helper advances it.
	/// </summary>
	private float closeUpMoveTime;
	private float closeUpLapsedTime;
	private Vector3 closeUpMoveOrign = new Vector3(0,0,0);
	private Vector3 closeUpMoveTarget = new Vector3(0,0,0);

	//关卡结束特写镜头
	public GameObject baseWinEffect;	//基地胜利特效
	public GameObject baseExplodeEffect;	//我方基地爆炸特效
	public GameObject baseFailEffect;	//我方基地失败特效

	public enum LEVELENDCLOSEUP_STATE
	{
		LEVELENDCLOSEUPS_DEFAULT = 0,		//默认
		LEVELENDCLOSEUPS_SETTARGET = 1,		//设定特写目标
		LEVELENDCLOSEUPS_MOVE = 2,			//移动到特写目标
		LEVELENDCLOSEUPS_CLOSEUPSCALE = 3,	//特写视野缩放
		LEVELENDCLOSEUPS_CLOSEUPWAIT = 4,	//停留特写
		LEVELENDCLOSEUPS_CLOSEUPRESUME = 5,	//回复视野缩放
		LEVELENDCLOSEUPS_CLOSEUPOVER = 6,	//结束特写动画
		LEVELENDCLOSEUPS_END = 7,		//结束
	};
	/// <summary>
	/// Level-end close-up phase; stays at LEVELENDCLOSEUPS_END after one run.
	/// </summary>
	private LEVELENDCLOSEUP_STATE levelEndCloseUpState;
	/// <summary>
	/// Set by GameUpdate, RescueUpdate or ReduceVIP in the same step that clears Global.isRun.
	/// </summary>
	private bool isLevelEndCloseUp = false;		//关卡结束特写镜头
	/// <summary>
	/// Convoy vehicle whose loss failed the mission, set by ReduceVIP; the end close-up targets it,
	/// explodes it and destroys it.
	/// </summary>
	private GameObject closeUpTrack;		//特写物车目标

	//游戏逻辑状态机 
	private bool isMoveGameState = false;	//进入游戏状态
	private bool isTipsGame = false;		//提醒2倍游戏
	private float failTime = 0;		//失败时间记时
	/// <summary>
	/// Rescue phase stepped by RescueUpdate: 0 start, 1 wall still standing, 2 convoy moving.
	/// </summary>
	private int gameLogicState = 0;		//护送物车

	/// <summary>
	/// Cached GAMEUI-tagged object, looked up on first use by the two HUD helpers.
	/// </summary>
	private GameObject gameUI;	//游戏UI

	//l逻辑层显示游戏状态消息
	private void SetLevelInfo(string info01="", string info02="", bool move=false)
	{
		if (gameUI == null)
		{
			// If nothing carries the tag, gameUI stays null, the text is dropped and the lookup
			// repeats on the next call.
			gameUI = GameObject.FindGameObjectWithTag("GAMEUI");
		}
		
		if (gameUI)
		{
			if (move)
				gameUI.GetComponent<GameUI>().SetLabelVisible(true);

			gameUI.GetComponent<GameUI>().SetGameStateLabel(info01, info02, string.Empty);
		}
	}

	/// <summary>
	/// Sets all three HUD lines plus the countdown text, with the same lazy lookup as SetLevelInfo.
	/// </summary>
	private void SetLevelStateInfo(string info01="", string info02="", string info03="", string countdownInfo="")
	{
		if (gameUI == null)
		{
			gameUI = GameObject.FindGameObjectWithTag("GAMEUI");
		}
		
		if (gameUI)
		{
			gameUI.GetComponent<GameUI>().SetGameStateLabel(info01, info02, info03);
			gameUI.GetComponent<GameUI>().SetCountDownInfo(countdownInfo);
		}
	}

	//设置角色为不会被电磁锥杀死的角色
	private void SetPlayerIron()
	{
		Global.isIron = true;
	}

	//开始执行特写镜头表演
	public void OpenCloseUp()
	{
		// Needs InitGameData to have filled closeUpPosList with objective points. The camera's
		// current spot is put at both ends, so the flight leaves from and returns to where it
		// started; a defence level with two bases gets camera, base, base, camera.
		isCloseUp = true;
		// Camera.main is read without a check, so a main camera must exist when this is called.
		closeUpOrignPos = Camera.main.transform.position;

		closeUpPosList.Insert(0, closeUpOrignPos - closeUpOffset);
		closeUpPosList.Add(closeUpOrignPos - closeUpOffset);
	}
	//特写镜头更新
	private void ClosUpUpdate()
	{
		// Advances one phase per frame. A leg is set up toward the next waypoint; arriving at an
		// inner waypoint zooms in, holds and zooms out before the next leg, while arriving at the
		// last point, the start spot, goes back to target setup, which finds no next point and
		// ends the run.
		if (isCloseUp == true)
		{
			switch(closeUpState)
			{
			case CLOSEUP_STATE.CLOSEUPS_DEFAULT:
				closeUpState = CLOSEUP_STATE.CLOSEUPS_SETTARGET;
				closeUpIndex = 0;
				break;
			case CLOSEUP_STATE.CLOSEUPS_SETTARGET: //设定移动目标
				// Holds only while a next point exists: with four points, legs start at indices 0,
				// 1 and 2, and the fourth check ends the run.
				if (closeUpIndex + 1 < closeUpPosList.Count)
				{
					closeUpMoveOrign = closeUpPosList[closeUpIndex] + closeUpOffset;
					closeUpMoveTarget = closeUpPosList[closeUpIndex + 1] + closeUpOffset;
					
					//距离除以速度
					closeUpMoveTime = (Vector3.Distance(closeUpMoveOrign, closeUpMoveTarget) / closeUpMoveSpeed);
					// A zero-length leg gives closeUpMoveTime 0, and CloseUpMoveTarget then snaps
					// on its first call rather than dividing by zero.
					closeUpLapsedTime = 0;
					closeUpState = CLOSEUP_STATE.CLOSEUPS_MOVE;

					++closeUpIndex;
				}
				else
				{
					closeUpState = CLOSEUP_STATE.CLOSEUPS_CLOSEUPOVER;
				}
				break;
			case CLOSEUP_STATE.CLOSEUPS_MOVE: //正在移动
				if (CloseUpMoveTarget())
				{
					// Inner points only: with four points, arrivals at indices 1 and 2 zoom,
					// arrival at index 3 does not.
					if ((closeUpIndex > 0) && (closeUpIndex < closeUpPosList.Count - 1))
					{
						closeUpState = CLOSEUP_STATE.CLOSEUPS_CLOSEUPSCALE;
						
						closeUpMoveTime = closeUpScaleTime;
						closeUpLapsedTime = 0;
					}
					else
					{
						closeUpState = CLOSEUP_STATE.CLOSEUPS_SETTARGET;
					}
				}
				break;
			case CLOSEUP_STATE.CLOSEUPS_CLOSEUPSCALE: //镜头拉近
				if (CloseUpScale())
				{
					closeUpState = CLOSEUP_STATE.CLOSEUPS_CLOSEUPWAIT;
					
					closeUpMoveTime = closeUpScaleTime;
					closeUpLapsedTime = 0;
				}
				break;
			case CLOSEUP_STATE.CLOSEUPS_CLOSEUPWAIT: //显示特写时间
				if (CloseUpWait())
				{
					closeUpState = CLOSEUP_STATE.CLOSEUPS_CLOSEUPRESUME;
					
					closeUpMoveTime = closeUpScaleTime;
					closeUpLapsedTime = 0;
				}
				break;
			case CLOSEUP_STATE.CLOSEUPS_CLOSEUPRESUME: //镜头恢复
				if (CloseUpResume())
				{
					closeUpState = CLOSEUP_STATE.CLOSEUPS_SETTARGET;
				}
				break;
			case CLOSEUP_STATE.CLOSEUPS_CLOSEUPOVER: //特写镜头结束
				closeUpState = CLOSEUP_STATE.CLOSEUPS_END;
				// Tells GlobalUI the path close-up is finished before the flag drops.
				GlobalUI.self.CloseUpOver();
				isCloseUp = false;
				break;
			case CLOSEUP_STATE.CLOSEUPS_END:
				break;
			}
		}
	}

	/// <summary>
	/// Moves the camera along the current leg by interpolating on elapsed over total time, and once
	/// time is up places it exactly on the target so it never stops short. With no main camera it
	/// returns true at once and the caller advances without moving anything. Time.deltaTime is
	/// scaled, so at time scale 0.5 a one second leg takes two real seconds.
	/// </summary>
	private bool CloseUpMoveTarget()
	{
		if (Camera.main)
		{
			closeUpLapsedTime += Time.deltaTime;
			if (closeUpLapsedTime >= closeUpMoveTime)
			{
				Camera.main.transform.position = closeUpMoveTarget;
				return true;
			}
			else
			{
				Camera.main.transform.position = Vector3.Lerp(closeUpMoveOrign, closeUpMoveTarget, (closeUpLapsedTime / closeUpMoveTime));
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Zooms field of view from 45 to 28 over the phase time, ending exactly at 28; it also returns
	/// true when there is no main camera.
	/// </summary>
	private bool CloseUpScale()
	{
		if (Camera.main)
		{
			closeUpLapsedTime += Time.deltaTime;
			if (closeUpLapsedTime >= closeUpMoveTime)
			{
				Camera.main.fieldOfView = 28.0f;
				return true;
			}
			else
			{
				Camera.main.fieldOfView = Mathf.Lerp(45.0f, 28.0f, (closeUpLapsedTime / closeUpMoveTime));
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Pure timer for the hold phase; it touches no camera.
	/// </summary>
	private bool CloseUpWait()
	{
		closeUpLapsedTime += Time.deltaTime;
		if (closeUpLapsedTime >= closeUpMoveTime)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Reverse of CloseUpScale: field of view from 28 back to 45, set exactly to 45 at the end.
	/// </summary>
	private bool CloseUpResume()
	{
		if (Camera.main)
		{
			closeUpLapsedTime += Time.deltaTime;
			if (closeUpLapsedTime >= closeUpMoveTime)
			{
				Camera.main.fieldOfView = 45.0f;
				return true;
			}
			else
			{
				Camera.main.fieldOfView = Mathf.Lerp(28.0f, 45.0f, (closeUpLapsedTime / closeUpMoveTime));
				return false;
			}
		}
		return true;
	}

	//关卡结束游戏特写逻辑
	private void LevelEndCloseUpUpdate()
	{
		// Runs once an ending is decided. It hides the game UI, flies the camera at half time
		// scale to the object that decided the outcome, triggers end effects on arrival, zooms in
		// over 0.5 s, holds for closeUpScaleTime, then restores time scale, opens the settlement
		// and destroys this object. From the hold it goes straight to the over state.
		if (isLevelEndCloseUp == true)
		{
			switch(levelEndCloseUpState)
			{
			case LEVELENDCLOSEUP_STATE.LEVELENDCLOSEUPS_DEFAULT:
				levelEndCloseUpState = LEVELENDCLOSEUP_STATE.LEVELENDCLOSEUPS_SETTARGET;
				GlobalUI.self.HideGameUI();
				GlobalUI.self.ClearLabelRoot();
				break;
			case LEVELENDCLOSEUP_STATE.LEVELENDCLOSEUPS_SETTARGET:
				// The flight starts wherever the camera is now, not from a stored waypoint.
				closeUpMoveOrign = Camera.main.transform.position;
				//设置基地坐标
				SetLevelEndCloseUpTargetPos();
				
				// Half the normal duration in scaled time; with time scale at 0.5 the real
				// duration matches a normal leg. Example: 26 units gives 1 scaled second, about 2
				// real seconds.
				closeUpMoveTime = (0.5f * Vector3.Distance(closeUpMoveOrign, closeUpMoveTarget) / closeUpMoveSpeed);
				closeUpLapsedTime = 0;
				
				// Slows the whole game during the flight; the over state puts it back to 1.
				Time.timeScale = 0.5f;
				
				levelEndCloseUpState = LEVELENDCLOSEUP_STATE.LEVELENDCLOSEUPS_MOVE;
				
				break;
			case LEVELENDCLOSEUP_STATE.LEVELENDCLOSEUPS_MOVE: //正在移动
				if (CloseUpMoveTarget())
				{
					levelEndCloseUpState = LEVELENDCLOSEUP_STATE.LEVELENDCLOSEUPS_CLOSEUPSCALE;
					
					// The level-end zoom-in is fixed at 0.5 s instead of closeUpScaleTime.
					closeUpMoveTime = 0.5f;
					closeUpLapsedTime = 0;
					
					// Effects and ruins start in the arrival frame, while the camera is already
					// over the target.
					ShowLevelEndEffectCloseUp();
					SetLevelEndShow();
				}
				break;
			case LEVELENDCLOSEUP_STATE.LEVELENDCLOSEUPS_CLOSEUPSCALE: //镜头拉近
				if (CloseUpScale())
				{
					levelEndCloseUpState = LEVELENDCLOSEUP_STATE.LEVELENDCLOSEUPS_CLOSEUPWAIT;
					
					closeUpMoveTime = closeUpScaleTime;
					closeUpLapsedTime = 0;
				}
				break;
			case LEVELENDCLOSEUP_STATE.LEVELENDCLOSEUPS_CLOSEUPWAIT: //显示特写时间
				if (CloseUpWait())
				{
					levelEndCloseUpState = LEVELENDCLOSEUP_STATE.LEVELENDCLOSEUPS_CLOSEUPOVER;
					
					closeUpMoveTime = closeUpScaleTime;
					closeUpLapsedTime = 0;
				}
				break;
			case LEVELENDCLOSEUP_STATE.LEVELENDCLOSEUPS_CLOSEUPRESUME: //镜头恢复
				if (CloseUpResume())
				{
					levelEndCloseUpState = LEVELENDCLOSEUP_STATE.LEVELENDCLOSEUPS_CLOSEUPOVER;
				}
				break;
			case LEVELENDCLOSEUP_STATE.LEVELENDCLOSEUPS_CLOSEUPOVER: //特写镜头结束
				levelEndCloseUpState = LEVELENDCLOSEUP_STATE.LEVELENDCLOSEUPS_END;
				isLevelEndCloseUp = false;
				Time.timeScale = 1.0f;
				
				GlobalUI.self.ShowLevelSettlement();
				// Unity destroys at the end of the frame, so the state changes above still take
				// effect.
				Destroy(this.gameObject);
				break;
			case LEVELENDCLOSEUP_STATE.LEVELENDCLOSEUPS_END:
				break;
			}
		}
	}

	/// <summary>
	/// Picks the end close-up target by level type and outcome, always the object's position plus
	/// closeUpOffset. Cases with no branch, such as a lost boss level, leave closeUpMoveTarget at
	/// its previous value. Defence and destroy-defence losses need headquarterList to hold at least
	/// one base.
	/// </summary>
	private void SetLevelEndCloseUpTargetPos()
	{
		if (levelType == LEVEL_TYPE.LEVELT_DEFENCE)
		{
			closeUpMoveTarget = headquarterList[0].transform.position + closeUpOffset;
		}

		if (levelType == LEVEL_TYPE.LEVELT_DESTROYDEF)
		{
			if (Global.missionComplete == true)
			{
				closeUpMoveTarget = destroyBuild.transform.position + closeUpOffset;
			}
			else
			{
				closeUpMoveTarget = headquarterList[0].transform.position + closeUpOffset;
			}
		}

		if (levelType == LEVEL_TYPE.LEVELT_ESCORT)
		{
			if (Global.missionComplete == true)
			{
				closeUpMoveTarget = escortEndPoint.transform.position + closeUpOffset;
			}
			else if (closeUpTrack)
			{
				// closeUpTrack is set only by ReduceVIP; a convoy that settles short without it
				// keeps the previous target.
				closeUpMoveTarget = closeUpTrack.transform.position + closeUpOffset;
			}
		}

		if (levelType == LEVEL_TYPE.LEVELT_BOSS)
		{
			if (Global.missionComplete == true)
			{
				closeUpMoveTarget = levelBoss.transform.position + closeUpOffset;
			}
		}

		if (levelType == LEVEL_TYPE.LEVELT_RESCUE)
		{
			if (Global.missionComplete == true)
			{
				closeUpMoveTarget = escortEndPoint.transform.position + closeUpOffset;
			}
			else if (closeUpTrack)
			{
				closeUpMoveTarget = closeUpTrack.transform.position + closeUpOffset;
			}
		}
	}

	//显示游戏结束特效
	private void ShowLevelEndEffectCloseUp()
	{
		// Triggers the end effect on the same object SetLevelEndCloseUpTargetPos aimed at, case
		// for case. Spawned effect objects are destroyed 10 seconds later; destroy-defence uses
		// baseFailEffect on whichever building fell, an escort or rescue win starts the end sign's
		// TweenPosition, and a lost vehicle or beaten boss gets HealthAI.ExplodeEffect.
		if (levelType == LEVEL_TYPE.LEVELT_DEFENCE)
		{
			if (Global.missionComplete == true)
			{
				GameObject go = Instantiate(baseWinEffect, headquarterList[0].transform.position, Quaternion.identity) as GameObject;
				Destroy(go, 10.0f);
			}
			else
			{
				GameObject go = Instantiate(baseFailEffect, headquarterList[0].transform.position, Quaternion.identity) as GameObject;
				Destroy(go, 10.0f);
			}
		}

		if (levelType == LEVEL_TYPE.LEVELT_DESTROYDEF)
		{
			if (Global.missionComplete == true)
			{
				GameObject go = Instantiate(baseFailEffect, destroyBuild.transform.position, Quaternion.identity) as GameObject;
				Destroy(go, 10.0f);
			}
			else
			{
				GameObject go = Instantiate(baseFailEffect, headquarterList[0].transform.position, Quaternion.identity) as GameObject;
				Destroy(go, 10.0f);
			}
		}

		if (levelType == LEVEL_TYPE.LEVELT_ESCORT)
		{
			if (Global.missionComplete == true)
			{
				escortEndPoint.GetComponent<TweenPosition>().enabled = true;
			}
			else if (closeUpTrack)
			{
				closeUpTrack.GetComponent<HealthAI>().ExplodeEffect();
			}
		}

		if (levelType == LEVEL_TYPE.LEVELT_BOSS)
		{
			if (Global.missionComplete == true)
			{
				levelBoss.GetComponent<HealthAI>().ExplodeEffect();
			}
		}

		if (levelType == LEVEL_TYPE.LEVELT_RESCUE)
		{
			if (Global.missionComplete == true)
			{
				escortEndPoint.GetComponent<TweenPosition>().enabled = true;
			}
			else if (closeUpTrack)
			{
				closeUpTrack.GetComponent<HealthAI>().ExplodeEffect();
			}
		}
	}

	//设置游戏结束的瞬间显示
	private void SetLevelEndShow()
	{
		// Switches the lost building to its ruin model, removes the beaten boss, and destroys a
		// lost vehicle 0.3 seconds after ExplodeEffect was called on it in the same frame.
		if (levelType == LEVEL_TYPE.LEVELT_DEFENCE)
		{
			if (Global.missionComplete == false)
			{
				headquarterList[0].GetComponent<HealthAI>().ShowRuins();
			}
		}
		
		if (levelType == LEVEL_TYPE.LEVELT_DESTROYDEF)
		{
			if (Global.missionComplete == true)
			{
				destroyBuild.GetComponent<HealthAI>().ShowRuins();
			}
			else
			{
				headquarterList[0].GetComponent<HealthAI>().ShowRuins();
			}
		}
		
		if (levelType == LEVEL_TYPE.LEVELT_BOSS)
		{
			if (Global.missionComplete == true)
			{
				Destroy(levelBoss);
			}
		}
		
		if (levelType == LEVEL_TYPE.LEVELT_ESCORT)
		{
			if (Global.missionComplete == false)
			{
				Destroy(closeUpTrack, 0.3f);
			}
		}
		
		if (levelType == LEVEL_TYPE.LEVELT_RESCUE)
		{
			if (Global.missionComplete == false)
			{
				Destroy(closeUpTrack, 0.3f);
			}
		}
	}

	// Use this for initialization
	void Start () 
	{
		// The last decimal digit picks the scene root, with 0 meaning 10: level ID 23 gives
		// Level_03 and 30 gives Level_10.
		int levelIndex = Global.currentSelectLevelID % 10;

		if (levelIndex == 0)
			levelIndex = 10;

		if (levelRootList.Count > 0)
		{
			for(int i=0; i<levelRootList.Count; ++i)
			{
				// Every other root in levelRootList is destroyed, so only the matching layout
				// remains.
				if (levelRootList[i].name == "Level_" + levelIndex.ToString().PadLeft(2,'0'))
				{
					levelRootList[i].SetActive(true);
				}
				else
				{
					Destroy(levelRootList[i]);
				}
			}
		}

		// Runs before the Level table is read; it sets levelType, the objective objects and the
		// close-up waypoints.
		InitGameData();
		
		FAccess_Data accessRef = null;
		// If the Level table cannot be fetched, listNPC stays empty and the enemy stats keep their
		// field defaults.
		if (FAccess_Loader.Handle().GetAccessData("Level", ref accessRef))
		{
			if (accessRef != null)
			{
				int levelID = Global.currentSelectLevelID;
				
				enemyLevelMin = accessRef.GetAccessPropValue<int>(levelID, "EnemyLevelMin");
				enemyLevelMax = accessRef.GetAccessPropValue<int>(levelID, "EnemyLevelMax");
				
				int tankCount = 0;
				int starMin = 1;
				int starMax = 1;
				
				// Six enemy kinds, read from columns Tank01 to Tank06 with the matching StarMin
				// and StarMax columns.
				for(int i=0; i<6; ++i)
				{
					tankCount = 0;
					starMin = 1;
					starMax = 1;
					
					tankCount	= accessRef.GetAccessPropValue<int>(levelID, "Tank0" + (i+1).ToString());
					starMin	= accessRef.GetAccessPropValue<int>(levelID, "StarMin0" + (i+1).ToString());
					starMax 	= accessRef.GetAccessPropValue<int>(levelID, "StarMax0" + (i+1).ToString());
					
					for(int j=0; j<tankCount; ++j)
					{
						// Random.Range with int bounds excludes the upper bound, so this picks a
						// star from starMin to starMax inclusive, stored 0-based. Example: StarMin 2 and
						// StarMax 4 give 1, 2 or 3.
						int indexStar = Random.Range(starMin-1, starMax);
						// Packs kind and star into one index: kind 2 with star index 3 gives 15,
						// and EnemyCreate recovers the star as 15 % 6 = 3.
						listNPC.Add(i*6+indexStar);
					}
				}
				
				// Partial shuffle of Count/2 random swaps, where both positions may coincide; a
				// list of 10 gets 5 swaps, an empty list none.
				for(int i=0; i<(listNPC.Count/2); ++i)
				{
					int indexA = Random.Range(0, listNPC.Count);
					int temp = listNPC[indexA];
					
					int indexB = Random.Range(0, listNPC.Count);
					
					listNPC[indexA] = listNPC[indexB];
					listNPC[indexB] = temp;
				}
				
				//角色生命值
				roleHP = accessRef.GetAccessPropValue<int>(levelID, "RoleHP");
				roleKindHP = accessRef.GetAccessPropValue<float>(levelID, "FRoleKindHP");
				roleRankHP = accessRef.GetAccessPropValue<float>(levelID, "FRoleRankHP");
				
				//角色角色攻击力
				roleAttack 		= accessRef.GetAccessPropValue<int>(levelID, "RoleAttack");
				roleKindAttack 	= accessRef.GetAccessPropValue<float>(levelID, "FRoleKindAttack");
				roleRankAttack 	= accessRef.GetAccessPropValue<float>(levelID, "FRoleRankAttack");
				
				roleExp 		= accessRef.GetAccessPropValue<int>(levelID, "RoleExp");
				roleKindExp 	= accessRef.GetAccessPropValue<float>(levelID, "FRoleKindExp");
				roleRankExp 	= accessRef.GetAccessPropValue<float>(levelID, "FRoleRankExp");
				
				levelDifficult	= accessRef.GetAccessPropValue<float>(levelID, "LevelDifficult");
			}
		}

		GameObject[] objList = GameObject.FindGameObjectsWithTag("TRIGER");
		foreach (GameObject obj in objList)
		{
			trigerList.Add(obj);
		}

		// Kill goal for the count-based level types and the spawn stop in EnemyCreate.
		Global.tempCurrentClearMax 		= listNPC.Count;

		// If ENEMY-tagged objects already exist at start, the first one is logged as an error.
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("ENEMY");
		if (enemies.Length > 0)
		{
			Debug.LogError(enemies[0]);
		}

		Vector3 portalPos = new Vector3(0,0,0);

		if (levelPortalPos)
		  portalPos = levelPortalPos.transform.position;

		//创建副本传送门

		if (prefabLevelPortal)
		{
			// The portal is created hidden at levelPortalPos, or at the world origin when that
			// marker is unset.
			levelPortal = Instantiate(prefabLevelPortal, portalPos, Quaternion.identity) as GameObject;
			levelPortal.SetActive(false);
		}
	}

	//游戏初始化
	void InitGameData()
	{
		// Scenes with build index 0 or 1 skip mission setup, so levelType keeps its inspector
		// value and no objective objects are configured.
		if (Application.loadedLevel < 2)
		{
			return;
		}

		FAccess_Data missionAccess = null;
		if (FAccess_Loader.Handle().GetAccessData("Mission", ref missionAccess))
		{
			if (missionAccess != null)
			{
				//--------------------------------------------
				//任务科技数据
				int missionID = Global.currentSelectLevelID;

				//BOSS
				bossHP 		= missionAccess.GetAccessPropValue<int>(missionID, "BossHP");
				bossAtt 	= missionAccess.GetAccessPropValue<int>(missionID, "BossAtt");
				bossDef		= missionAccess.GetAccessPropValue<float>(missionID, "BossDef");
				//物车
				trackHP 	= missionAccess.GetAccessPropValue<int>(missionID, "TrackHP");
				team01		= missionAccess.GetAccessPropValue<int>(missionID, "Team01");
				team02 		= missionAccess.GetAccessPropValue<int>(missionID, "Team02");
				team03 		= missionAccess.GetAccessPropValue<int>(missionID, "Team03");
				team04 		= missionAccess.GetAccessPropValue<int>(missionID, "Team04");

				// Reads Team01 to Team04 in order and stops at the first 0, so values 3, 5, 0, 7
				// give teamList 3, 5 and escortAllCount 2.
				for(int i=0; i<4; ++i)
				{
					string teamColumn = "Team" + (i+1).ToString().PadLeft(2, '0');
					
					int teamID = missionAccess.GetAccessPropValue<int>(missionID, teamColumn);
					
					if (teamID == 0)
					{
						break;
					}

					teamList.Add(teamID);
				}

				escortAllCount = teamList.Count;
				countdown 	= missionAccess.GetAccessPropValue<float>(missionID, "Countdown");
				//限时时间
				missionTime 		= missionAccess.GetAccessPropValue<float>(missionID, "LimitTime");

				//基地
				//己方
				myBaseHP	= missionAccess.GetAccessPropValue<int>(missionID, "MyBaseHP");
				myBaseDef 	= missionAccess.GetAccessPropValue<float>(missionID, "MyBaseDef");
				//敌方
				enemyBaseHP = missionAccess.GetAccessPropValue<int>(missionID, "EnemyBaseHP");

				//物车护送
				escortCount = missionAccess.GetAccessPropValue<int>(missionID, "EscortCount");

				//任务类型枚举出来
				missionType		= missionAccess.GetAccessPropValue<int>(missionID, "Type");
				
				
				//设置生成关卡类型
				switch(missionType)
				{
				// The switch has no default, so a Type outside 0 to 11 keeps the previous
				// levelType.
				case 0:
					levelType = LEVEL_TYPE.LEVELT_DEFAULT;
					break;
				case 1:
					levelType = LEVEL_TYPE.LEVELT_DEFENCE;
					break;
				case 2:
					levelType = LEVEL_TYPE.LEVELT_ESCORT;
					break;
				case 3:
					levelType = LEVEL_TYPE.LEVELT_RESCUE;
					break;
				case 4:
					levelType = LEVEL_TYPE.LEVELT_DESTROYED;
					break;
				case 5:
					levelType = LEVEL_TYPE.LEVELT_DESTROYDEF;
					break;
				case 6:
					levelType = LEVEL_TYPE.LEVELT_SURVIVAL;
					break;
				case 7:
					levelType = LEVEL_TYPE.LEVELT_LIMITDEFAULT;
					break;
				case 8:
					levelType = LEVEL_TYPE.LEVELT_BOSS;
					break;
				case 9:
					levelType = LEVEL_TYPE.LEVELT_DESESCORT;
					break;
				case 10:
					levelType = LEVEL_TYPE.LEVELT_BOSSDESLIMIT;
					break;
				case 11:
					levelType = LEVEL_TYPE.LEVELT_DEFENCELIMIT;
					break;
				}

				
			}
		}

		//------------------------------
		//初始化关卡数据
		switch(levelType)
		{
		// Escort, rescue, destroy and destroy-defence cases dereference their tag lookups
		// directly, so those scenes need the tagged objects. The cases also add the close-up
		// waypoints that OpenCloseUp later brackets with the camera spot.
		case LEVEL_TYPE.LEVELT_DEFAULT:
			break;
		case LEVEL_TYPE.LEVELT_DEFENCE: 
			DefenceInit();
			break;
		case LEVEL_TYPE.LEVELT_ESCORT: 	
			escortTeam = GameObject.FindGameObjectWithTag("ESCORTTEAM");
			escortTeam.GetComponent<EscortTeam>().SetTrackTypeList(teamList);
			escortTeam.GetComponent<EscortTeam>().SetTrackCountdown(countdown);
			escortTeam.GetComponent<EscortTeam>().SetTrackTeamHealth(trackHP);
			//设置镜头拉近目标点
			List<GameObject> objPointList = escortTeam.GetComponent<EscortTeam>().pathPointList;
			// The escort close-up covers the first and last point of the convoy path.
			closeUpPosList.Add(objPointList[0].transform.position);
			closeUpPosList.Add(objPointList[objPointList.Count-1].transform.position);
			escortEndPoint = escortTeam.GetComponent<EscortTeam>().endPointSign;
			break;
		case LEVEL_TYPE.LEVELT_RESCUE: 	
			//我方建筑
			destroyBuild = GameObject.FindGameObjectWithTag("FENCE");
			destroyBuild.GetComponent<HealthAI>().SetHealth(enemyBaseHP, 0);
			//物车组
			escortTeam = GameObject.FindGameObjectWithTag("ESCORTTEAM");
			escortTeam.GetComponent<EscortTeam>().SetTrackTypeList(teamList);
			escortTeam.GetComponent<EscortTeam>().SetTrackCountdown(countdown);
			escortTeam.GetComponent<EscortTeam>().SetTrackTeamHealth(trackHP);
			// The rescue convoy stays inactive until RescueUpdate sees the wall die.
			escortTeam.SetActive(false);
			//设置镜头拉近目标点
			List<GameObject> objPointList2 = escortTeam.GetComponent<EscortTeam>().pathPointList;
			// Only the path start is added for rescue levels.
			closeUpPosList.Add(objPointList2[0].transform.position);
			escortEndPoint = escortTeam.GetComponent<EscortTeam>().endPointSign;
			break;
		case LEVEL_TYPE.LEVELT_DESTROYED: 
			//我方建筑
			destroyBuild = GameObject.FindGameObjectWithTag("FENCE");
			destroyBuild.GetComponent<HealthAI>().SetHealth(enemyBaseHP, 0);
			//BOSS
			levelBoss = GameObject.FindGameObjectWithTag("BOSS");
			if (levelBoss)
			{
			  levelBoss.GetComponent<HealthAI>().SetHealth(bossHP, 0);
			  levelBoss.GetComponent<BossFire>().fireDamage01 = bossAtt;
			}
			break;
		case LEVEL_TYPE.LEVELT_DESTROYDEF: 
			headquarter = GameObject.FindGameObjectWithTag("HEADQUARTER");
			//我方建筑
			destroyBuild = GameObject.FindGameObjectWithTag("FENCE");
			destroyBuild.GetComponent<HealthAI>().SetHealth(enemyBaseHP, 0);
			// DefenceInit adds the bases, then the FENCE building is appended as the last close-up
			// point.
			DefenceInit();
			//设置镜头拉近目标点
			closeUpPosList.Add(destroyBuild.transform.position);
			break;
		case LEVEL_TYPE.LEVELT_SURVIVAL: 	
			break;
		case LEVEL_TYPE.LEVELT_LIMITDEFAULT: 
			break;
		case LEVEL_TYPE.LEVELT_BOSS: 
			//BOSS
			levelBoss = GameObject.FindGameObjectWithTag("BOSS");
			if (levelBoss)
			{
				levelBoss.GetComponent<HealthAI>().SetHealth(bossHP, 0);
				levelBoss.GetComponent<BossFire>().fireDamage01 = bossAtt;
			}
			//设置镜头拉近目标点
			closeUpPosList.Add(levelBoss.transform.position);
			break;
		case LEVEL_TYPE.LEVELT_DEFENCELIMIT: 
			DefenceInit();
			break;
		}
	}

	//防御基地初始化
	void DefenceInit()
	{
		// Every HEADQUARTER object goes into headquarterList and the close-up path, but only those
		// with a HealthAI get myBaseHP; the defence checks in GameUpdate call HealthAI on every
		// entry.
		GameObject[] baseList = GameObject.FindGameObjectsWithTag("HEADQUARTER");
		foreach (GameObject go in baseList)
		{
			if (go.GetComponent<HealthAI>())
			{
				go.GetComponent<HealthAI>().SetHealth(myBaseHP, 0);
			}

			headquarterList.Add(go);

			//设置镜头拉近目标点
			closeUpPosList.Add(go.transform.position);
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// Both close-up machines run before the isRun check, so they keep playing after an ending
		// clears Global.isRun.
		ClosUpUpdate();

		LevelEndCloseUpUpdate();
					
		if (Global.isRun == false)
		{
			return;
		}

		// Level logic pauses while the exchange guide is active.
		if (GlobalUI.self.guideSets)
		{
			if (GlobalUI.self.guideSets.GetComponent<GuideSets>())
			{
				if (GlobalUI.self.guideSets.GetComponent<GuideSets>().GetGuideType(GuideSets.GUIDE_TYPE.GUIDET_EXCHANGE) == true)
				{
					return;
				}
			}
		}

		switch(levelState)
		{
		case LEVEL_STATE.LEVELS_DEFAULT:
			// The first running frame only switches to LEVELS_GAME; checks start on the next
			// frame.
			levelState = LEVEL_STATE.LEVELS_GAME;
			break;
		case LEVEL_STATE.LEVELS_GAME:
			GameUpdate();
			break;
		case LEVEL_STATE.LEVELS_PORTAL:
			if (levelPortal && levelPortal.activeSelf)
			{
				GameObject tankObj = GameObject.FindGameObjectWithTag("CURPLAYER");
				if (tankObj)
				{
					// The CURPLAYER object coming within 2 units of the active portal settles and
					// ends the level.
					if (Vector3.Magnitude(tankObj.transform.position - levelPortal.transform.position) < 2.0f)
					{
						GlobalUI.self.ShowLevelSettlement();
						Destroy(this.gameObject);
						levelState = LEVEL_STATE.LEVELS_END;
					}

				}
			}
			break;
		case LEVEL_STATE.LEVELS_FAIL:
			// LEVELS_FAIL is handled once, since FailUpdate moves straight to LEVELS_END.
			FailUpdate();
			break;
		case LEVEL_STATE.LEVELS_END:
			break;
		}
	}

	//游戏正常逻辑
	void GameUpdate()
	{
		// Each case tests its end rules first and then writes the HUD, so the HUD is also written
		// on the ending frame. Default, destroy, survival, limit-default and defence-limit wins
		// settle at once and destroy this object; defence, escort, destroy-defence and boss
		// endings hand over to the level-end close-up.
		switch(levelType)
		{
		case LEVEL_TYPE.LEVELT_DEFAULT:
			//规定数量全部清理出去，任务完成
			if (Global.destoryEnemeyCount >= Global.tempCurrentClearMax)
			{
				Global.missionComplete = true;
				GlobalUI.self.ShowLevelSettlement();
				Destroy(this.gameObject);

				levelState = LEVEL_STATE.LEVELS_END;

				SetPlayerIron();
			}

			int enemyCount = Global.tempCurrentClearMax - Global.destoryEnemeyCount;
			if (enemyCount < 0)
				enemyCount = 0;
			SetLevelStateInfo("[ffff00]敌人数量:[ff0000]" + enemyCount.ToString(), string.Empty, string.Empty, string.Empty);
			break;
		case LEVEL_TYPE.LEVELT_DEFENCE:
			//规定数量全部清理出去，任务完成
			if (Global.destoryEnemeyCount >= Global.tempCurrentClearMax)
			{
				Global.missionComplete = true;
				levelState = LEVEL_STATE.LEVELS_END;
				
				isLevelEndCloseUp = true;
				Global.isRun = false;

				SetPlayerIron();
			}

			string strInfo = string.Empty;

			//任意一个基地被摧毁，任务失败
			for(int i=0; i<headquarterList.Count; ++i)
			{
				// The loop does not stop at a dead base, and this loss runs after the kill-goal
				// check, so if both happen in one frame missionComplete ends false.
				if (headquarterList[i].GetComponent<HealthAI>().IsDead())
				{
					Global.missionComplete = false;
					levelState = LEVEL_STATE.LEVELS_END;

					isLevelEndCloseUp = true;
					Global.isRun = false;
				}

				strInfo += "[ffff00]基地血量：[ff0000]" + headquarterList[i].GetComponent<HealthAI>().currentHealth.ToString() + " ";
			}

			int npcCount2 = Global.tempCurrentClearMax - Global.destoryEnemeyCount;
			SetLevelInfo(strInfo, "[ffff00]敌人数量：[ff0000]" + npcCount2.ToString(), false);
			break;
		case LEVEL_TYPE.LEVELT_ESCORT:
			if (escortTeam && escortTeam.GetComponent<EscortTeam>())
			{
				//护送队规定数量全部到达目标点，任务完成
				if (escortTeam.GetComponent<EscortTeam>().GetEscapeCount() == escortCount)
				{
					// Winning needs the EscortTeam escape count to equal escortCount exactly.
					Global.missionComplete = true;
					levelState = LEVEL_STATE.LEVELS_END;
					
					isLevelEndCloseUp = true;
					Global.isRun = false;
					SetPlayerIron();
				}
				else if(escortTeam.GetComponent<EscortTeam>().IsSettlement() && escortTeam.GetComponent<EscortTeam>().IsFail())
				{
					// Loss only when EscortTeam reports both settlement and failure in the same
					// frame.
					Global.missionComplete = false;
					levelState = LEVEL_STATE.LEVELS_END;

					isLevelEndCloseUp = true;
					Global.isRun = false;
					SetPlayerIron();
				}

				SetLevelInfo("[ffff00]已护送：[ff0000]" + escortTeam.GetComponent<EscortTeam>().GetEscapeCount().ToString() + "/" + escortCount.ToString() + "[ffff00]，被摧毁：[ff0000]" + destoryCount.ToString() + "[ffff00]辆，[ffff00]刷新计时：[ff0000]" + escortTeam.GetComponent<EscortTeam>().GetCountdown().ToString());
			}
			break;
		case LEVEL_TYPE.LEVELT_RESCUE:
			RescueUpdate();	
			break;
		case LEVEL_TYPE.LEVELT_DESTROYED:
			if (destroyBuild && destroyBuild.GetComponent<HealthAI>())
			{
				if (destroyBuild.GetComponent<HealthAI>().IsDead())
				{
					// Destroy levels settle at once when the building dies, with no close-up.
					Global.missionComplete = true;
				
					if (levelPortal)
						Debug.Log(levelPortal.name);

					GlobalUI.self.ShowLevelSettlement();
					Destroy(this.gameObject);

					levelState = LEVEL_STATE.LEVELS_END;
					SetPlayerIron();
				}
				
				SetLevelInfo("[ffff00]建筑防御度：[ff0000]" + destroyBuild.GetComponent<HealthAI>().currentHealth.ToString());
			}
			break;
		case LEVEL_TYPE.LEVELT_DESTROYDEF:
			if (destroyBuild && destroyBuild.GetComponent<HealthAI>())
			{
				if (destroyBuild.GetComponent<HealthAI>().IsDead())
				{
					// If the FENCE building and the headquarter die in the same frame, the
					// headquarter check runs second and leaves missionComplete false.
					Global.missionComplete = true;
					levelState = LEVEL_STATE.LEVELS_END;
					isLevelEndCloseUp = true;
					Global.isRun = false;
					SetPlayerIron();
				}
			}

			if (headquarter && headquarter.GetComponent<HealthAI>())
			{
				if (headquarter.GetComponent<HealthAI>().IsDead())
				{
					Global.missionComplete = false;
					levelState = LEVEL_STATE.LEVELS_END;
					
					isLevelEndCloseUp = true;
					Global.isRun = false;
					SetPlayerIron();
				}

				SetLevelInfo("[ffff00]建筑防御度：[ff0000]" + headquarter.GetComponent<HealthAI>().currentHealth.ToString());
			}
			break;
		case LEVEL_TYPE.LEVELT_SURVIVAL:
			//坚持到限定时间，完成任务
			if (Global.levelTime > missionTime)
			{
				// Strict comparison: with missionTime 90 the win comes on the first frame after
				// Global.levelTime passes 90.
				Global.missionComplete = true;
			
				if (levelPortal)
					Debug.Log(levelPortal.name);

				GlobalUI.self.ShowLevelSettlement();
				Destroy(this.gameObject);

				levelState = LEVEL_STATE.LEVELS_END;
				SetPlayerIron();
			}

			// Rounded up, so the display reads 1 until time is out: 90 - 74.2 = 15.8 shows 16.
			int leftTime = Mathf.CeilToInt(missionTime - Global.levelTime);
			if (leftTime < 0)
				leftTime = 0;

			// Fires on every frame of the second in which leftTime is 15, not just once.
			if (leftTime == 15)
			{
				GlobalUI.self.ShowGameStateTips("游戏时间只剩15秒了");
			}

			string timeInfo = string.Empty;
			// From 15 seconds down, the countdown text gets the red prefix.
			if (leftTime <= 15)
			{
				timeInfo = "[ff0000]";
			}

			// Minutes and zero-padded seconds: 75 gives 1:15, 9 gives 0:09.
			timeInfo += (leftTime/60).ToString() + ":" + (leftTime%60).ToString().PadLeft(2,'0');

			SetLevelStateInfo("[00ff00]剩余时间: [ff0000]" + leftTime.ToString(), 
			                  string.Empty, 
			                  string.Empty,
			                  timeInfo);
			break;
		case LEVEL_TYPE.LEVELT_LIMITDEFAULT:
			//超过限定时间，任务失败
			if (Global.levelTime > missionTime)
			{
				// Time is tested first, so running out of time beats a kill goal met in the same
				// frame; FailUpdate settles on the next frame.
				levelState = LEVEL_STATE.LEVELS_FAIL;

				SetPlayerIron();
			}
			else if (Global.destoryEnemeyCount >= Global.tempCurrentClearMax)
			{
				Global.missionComplete = true;

				if (levelPortal)
					Debug.Log(levelPortal.name);

				GlobalUI.self.ShowLevelSettlement();
				Destroy(this.gameObject);
				
				levelState = LEVEL_STATE.LEVELS_END;
				SetPlayerIron();

			}

			int leftTime2 = Mathf.CeilToInt(missionTime - Global.levelTime);
			if (leftTime2 < 0)
				leftTime2 = 0;
			int leftEnemy = Global.tempCurrentClearMax-Global.destoryEnemeyCount;
			if (leftEnemy < 0) leftEnemy = 0;
			
			if (leftTime2 == 15)
			{
				GlobalUI.self.ShowGameStateTips("游戏时间只剩15秒了");
			}
			
			string timeInfo2 = string.Empty;
			if (leftTime2 <= 15)
			{
				timeInfo2 = "[ff0000]";
			}
			
			timeInfo2 += (leftTime2/60).ToString() + ":" + (leftTime2%60).ToString().PadLeft(2,'0');
			
			SetLevelStateInfo("[ffff00]时间：[ff0000]" + leftTime2.ToString() + "[ffff00]s  敌人：[ff0000]" + leftEnemy.ToString(), 
			                  string.Empty, 
			                  string.Empty,
			                  timeInfo2);
			break;
		case LEVEL_TYPE.LEVELT_BOSS:
			//EndGame
			string bossInfo = string.Empty;
	
			if (levelBoss.GetComponent<HealthAI>().IsDead())
			{
				// A dead boss is shown as 0 instead of its health value.
				bossInfo = "[ffff00]BOSS生命值：[ff0000]0/" + bossHP.ToString();
				Global.missionComplete = true;
				levelState = LEVEL_STATE.LEVELS_END;
				
				isLevelEndCloseUp = true;
				Global.isRun = false;
				SetPlayerIron();
			}
			else
			{
				bossInfo = "[ffff00]BOSS生命值：[ff0000]" + levelBoss.GetComponent<HealthAI>().currentHealth.ToString() + "/" + bossHP.ToString();
			}

			SetLevelStateInfo(bossInfo,
			                  string.Empty, 
			                  string.Empty,
			                  string.Empty);
			break;
		case LEVEL_TYPE.LEVELT_DEFENCELIMIT:
			//坚持到限定时间，完成任务
			if (Global.levelTime > missionTime)
			{
				// Defence-limit levels win by outlasting missionTime and settle at once.
				Global.missionComplete = true;
				
				GlobalUI.self.ShowLevelSettlement();
				Destroy(this.gameObject);
				
				levelState = LEVEL_STATE.LEVELS_END;
				SetPlayerIron();
			}

			string strInfo2 = string.Empty;
			
			int leftTime3 = Mathf.CeilToInt(missionTime - Global.levelTime);
			if (leftTime3 < 0)
				leftTime3 = 0;
			
			
			if (leftTime3 == 15)
			{
				GlobalUI.self.ShowGameStateTips("游戏时间只剩15秒了");
			}
			
			strInfo2 = "[ffff00]时间：[ff0000]" + leftTime3.ToString() + "[ffff00]s ";
			
			//任意一个基地被摧毁，任务失败
			for(int i=0; i<headquarterList.Count; ++i)
			{
				if (headquarterList[i].GetComponent<HealthAI>().IsDead())
				{
					// A dead base sends this level type to LEVELS_FAIL instead of the close-up.
					levelState = LEVEL_STATE.LEVELS_FAIL;

					SetPlayerIron();
				}
				
				strInfo2 += "基地血量：[ff0000]" + headquarterList[i].GetComponent<HealthAI>().currentHealth.ToString() + " ";
			}
			
			
			SetLevelInfo(strInfo2, string.Empty, false);
			break;
		}
	}

	//游戏失败，进入结算
	void FailUpdate()
	{
		// Sets END first so this runs once; unlike the immediate win paths it leaves this object
		// in place.
		levelState = LEVEL_STATE.LEVELS_END;
		Global.missionComplete = false;
		GlobalUI.self.ShowLevelSettlement();
	}
	
	//创建敌人角色
	public void EnemyCreate(GameObject triger)
	{
		//强制引导中不生产敌人
		if (Global.gameGuide && (!Global.isShow)) 
		{
			// During the forced guide nothing spawns unless Global.isShow is set.
			return;
		}

		//超过数组长度不会生产敌人
		if (indexArrayNPC >= listNPC.Count)
		{
			// For sequential types this stops spawning once every planned entry is taken; for the
			// others indexArrayNPC stays 0, so it only stops them when listNPC is empty.
			return;
		}

		//如果敌人占场上总数，不在生产敌人
		if (Global.sCurrentEnemyMax >= Global.sEnemyMax)
		{
			// Cap on enemies alive at once, tracked in Global.sCurrentEnemyMax.
			return;
		}

		//当前关卡生产敌人超过最大持续数量
		if (Global.destoryEnemeyCount >= Global.tempCurrentClearMax)
		{
			// Count-goal types stop spawning once the kill goal is met; other types keep spawning.
			if((levelType == LEVEL_TYPE.LEVELT_DEFAULT) || 
			   (levelType == LEVEL_TYPE.LEVELT_BOSS) ||
				(levelType == LEVEL_TYPE.LEVELT_DEFENCE) || 
				(levelType == LEVEL_TYPE.LEVELT_LIMITDEFAULT)) 
			{
				return;
			}
		}

		//关卡是否已经结束
		if (levelState >= LEVEL_STATE.LEVELS_PORTAL)
		{
			return;
		}
		
		//顺序生成角色
		int indexNPC = listNPC[indexArrayNPC];

		// Default, boss, defence and limit-default levels take listNPC entries in shuffled order,
		// each once; the other types draw a random entry every time, so their supply never runs
		// out.
		if((levelType == LEVEL_TYPE.LEVELT_DEFAULT) || 
		   (levelType == LEVEL_TYPE.LEVELT_BOSS) ||
		   (levelType == LEVEL_TYPE.LEVELT_DEFENCE) || 
		   (levelType == LEVEL_TYPE.LEVELT_LIMITDEFAULT)) 
		{
			++indexArrayNPC;
			
			// An index with no prefab slot still consumes its entry and spawns nothing.
			if (indexNPC >= listPrefabNPC.Count)
			{
				return;
			}
		}
		else
		{
			//随机生成角色
			int indexList = Random.Range(0, listNPC.Count);
			indexNPC = listNPC[indexList];
		}

		//生成敌方NPC人物
		if (listPrefabNPC[indexNPC])
		{
			GameObject enemy = Instantiate(listPrefabNPC[indexNPC], triger.transform.position, Quaternion.identity) as GameObject;
			enemy.transform.forward = triger.transform.forward;

			// Integer Random.Range excludes the upper bound, hence the +1: min 2 and max 4 give 2,
			// 3 or 4.
			int levelRandNumber = Random.Range(enemyLevelMin, enemyLevelMax+1);
			if (levelRandNumber < 0)
				levelRandNumber = 0;

			// Counts the spawn toward the live-enemy cap checked above.
			Global.sCurrentEnemyMax++;

			//-----------------------------------
			int levelID = Global.currentSelectLevelID%1000;
			// Star rank from the packed index; levelID above is the selected level ID modulo 1000,
			// so 1005 gives 5.
			int rank = indexNPC%6;

			// Rank factor: ranks 0, 1, 2 double as 0.1, 0.2, 0.4, and ranks 3, 4, 5 step by 0.4 as
			// 0.8, 1.2, 1.6.
			float rankPow = 0.1f*Mathf.Pow(2, rank);
			if (rank > 2)
			{
				rankPow = 0.4f*(rank-1);
			}
			float expRankPow = 1.0f + rank*0.1f;

			// Example with roleHP, roleAttack and roleExp at 10, levelDifficult 1, levelID 5 and
			// rank 1: HP about 10 * (5 * 0.2 + 5) * 1.5 = 90, attack about 10 * 6 * 0.5 = 30,
			// experience about 10 * (1.1 + 0.5) = 16 plus a random -10 to 10; each int cast
			// truncates.
			int hpResult = (int)(roleHP*((levelID*rankPow)+levelID)*levelDifficult*1.5f);
			int expResult = (int)(roleExp*(expRankPow + (0.1f*levelID))) + Random.Range(-10, 11);
			int attResult = (int)(roleAttack*((levelID*rankPow)+levelID)*levelDifficult*0.5f);


			// Oil and poison values follow attack: 60 and 45 for attack 30.
			enemy.GetComponent<HealthAI>().oilValue = attResult*2;
			enemy.GetComponent<HealthAI>().poisonVlaue = (int)(attResult*1.5f);

			//提升角色血量
			enemy.GetComponent<HealthAI>().SetHealth(hpResult, expResult);
			enemy.GetComponent<HealthAI>().roleLevel = levelID;
			// Stored 1-based, so rank index 0 becomes rank 1.
			enemy.GetComponent<HealthAI>().roleRank = rank+1;

			//提升攻击力
			enemy.GetComponent<FireAI>().hurtValue = attResult;
			// Only prefabs that carry these components get the damage value.
			if (enemy.GetComponent<FireScatterAI>())
				enemy.GetComponent<FireScatterAI>().SetDamageValue(attResult);
			if (enemy.GetComponent<TrackMove>())
				enemy.GetComponent<TrackMove>().SetDamageValue(attResult);
		}
	}

	//BOSS生成
	private void BossTriger()
	{
		// Time mode spawns the next boss once accumulated time passes its entry, at most one per
		// call; entries 30 and 90 give bosses after 30 and 90 seconds of calls. Both modes stop
		// once bossIndex reaches bossTimeList.Count.
		if (bossTrigerType == TRIGER_TYPE.TRIGERT_TIME)
		{
			bossTime += Time.deltaTime;
			if (bossIndex >= bossTimeList.Count)
			{
				bossTriger = false;
				return;
			}

			if (bossTime > bossTimeList[bossIndex])
			{
				BossCreate();
				bossIndex++;
			}
		}

		if (bossTrigerType == TRIGER_TYPE.TRIGERT_COUNT)
		{
			if (bossIndex >= bossTimeList.Count)
			{
				bossTriger = false;
				return;
			}
			
			// Count mode spawns once more sequential enemies were taken than the queued number;
			// with entry 20 the boss comes after the 21st is taken.
			if (indexArrayNPC > bossQueueList[bossIndex])
			{
				BossCreate();
				bossIndex++;
			}
		}
	}

	//创建BOSS角色
	void BossCreate()
	{
		// Bosses spawn at the world origin; a missing prefab slot or an index past the list spawns
		// nothing.
		if (bossIndex >= prefabBossList.Count)
		{
			return;
		}

		if (prefabBossList[bossIndex])
		{
			Instantiate(prefabBossList[bossIndex], Vector3.zero, Quaternion.identity);
		}
	}

	//基地车队游戏逻辑
	private void RescueUpdate()
	{
		// Steps the rescue level: one frame at state 0, then state 1 until the wall dies, which
		// activates the convoy and shows the wall's explosion and ruins, then state 2 with the
		// same win and loss tests as an escort level. After the wall falls the HUD shows base
		// health as 0.
		switch (gameLogicState)
		{
		case 0://游戏即将开始
			gameLogicState = 1;
			break;
		case 1://强制打掉我的墙壁
			if (destroyBuild && destroyBuild.GetComponent<HealthAI>())
			{
				if (destroyBuild.GetComponent<HealthAI>().IsDead())
				{
					gameLogicState = 2;

					//启动移动车队
					escortTeam.SetActive(true);
					destroyBuild.GetComponent<HealthAI>().ExplodeEffect();
					destroyBuild.GetComponent<HealthAI>().ShowRuins();
				}
			}
			
			int tempValue01 = Global.tempCurrentClearMax - Global.destoryEnemeyCount;
			if (tempValue01 < 0)
				tempValue01 = 0;
			SetLevelInfo("[ffff00]基地血量：[ff0000]" + destroyBuild.GetComponent<HealthAI>().currentHealth.ToString(), "[ffff00]已护送：[ff0000]" + escortTeam.GetComponent<EscortTeam>().GetEscapeCount().ToString() + "/" + escortCount.ToString() + "[ffff00]，被摧毁：[ff0000]" + destoryCount.ToString() + "[ffff00]辆，[ffff00]刷新计时：[ff0000]" + escortTeam.GetComponent<EscortTeam>().GetCountdown().ToString(), false);
			break;
		case 2://开始运送物车
			if (escortTeam && escortTeam.GetComponent<EscortTeam>())
			{
				//护送队规定数量全部到达目标点，任务完成
				if (escortTeam.GetComponent<EscortTeam>().GetEscapeCount() == escortCount)
				{
					Global.missionComplete = true;
					levelState = LEVEL_STATE.LEVELS_END;
					
					isLevelEndCloseUp = true;
					Global.isRun = false;
					SetPlayerIron();
				}
				else if(escortTeam.GetComponent<EscortTeam>().IsSettlement() && escortTeam.GetComponent<EscortTeam>().IsFail())
				{
					Global.missionComplete = false;
					levelState = LEVEL_STATE.LEVELS_END;

					isLevelEndCloseUp = true;
					Global.isRun = false;
					SetPlayerIron();
				}
			}
			
			int tempValue02 = Global.tempCurrentClearMax - Global.destoryEnemeyCount;
			if (tempValue02 < 0)
				tempValue02 = 0;
			
			SetLevelInfo("[ffff00]基地血量：[ff0000]0", "[ffff00]已护送：[ff0000]" + escortTeam.GetComponent<EscortTeam>().GetEscapeCount().ToString() + "/" + escortCount.ToString() + "[ffff00]，被摧毁：[ff0000]" + destoryCount.ToString() + "[ffff00]辆，[ffff00]刷新计时：[ff0000]" + escortTeam.GetComponent<EscortTeam>().GetCountdown().ToString(), false);
			break;
		}
	}

	//减少VIP数量
	public void ReduceVIP(GameObject go)
	{
		// Called per lost convoy vehicle. When the vehicles left fall below escortCount, the
		// mission fails and the vehicle is kept for the end close-up to explode and destroy;
		// otherwise it explodes and is destroyed here. With four teams and escortCount 3, the
		// first loss leaves 3 and destroys the vehicle, the second leaves 2 and fails.
		destoryCount++;

		escortAllCount--;
		if (escortAllCount < escortCount)
		{
			Global.missionComplete = false;
			levelState = LEVEL_STATE.LEVELS_END;
				
			isLevelEndCloseUp = true;
			Global.isRun = false;

			closeUpTrack = go;

			SetPlayerIron();
		}
		else
		{
			go.GetComponent<HealthAI>().ExplodeEffect();
			Destroy(go);
		}
	}
}
