/*
 * Runs an escort mission as a state machine that Update advances one step per frame while
 * Global.isRun is set. After a countdown, each wave in waveList is spawned at startPoint, one unit
 * every cycleRoleTime seconds, with each unit following pathPointList. Each wave starts either
 * after a fixed delay or once the previous units are all gone. The path is drawn as prefab pieces
 * when a wave begins. The single lapsedTime is carried from one state to the next, and each state
 * pre-loads it so its first action happens at once. The wave list, health and countdown set
 * through the public setters are read only as the states reach them, so they must be set before
 * the countdown ends. Other objects report the outcome through EscapeSuccess and EscapeFail.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// One wave, given as the prefabs to spawn in list order.
/// </summary>
[System.Serializable]
public class ESCORT_DATA
{
	public List<GameObject> teamList;
	public int levelMin;
	public int levelMax;
}

public class EscortTeam : MonoBehaviour
{
	public enum ESCORT_STATE
	{
		ESCORTS_DEFAULT,
		ESCORTS_WAITTRIGGER,
		ESCORTS_WAITCYCLE,
		ESCORTS_TEAM,
		ESCORTS_JUDGE,
		ESCORTS_CLOSURE,
		ESCORTS_END
	}
	
	/// <summary>
	/// Chooses how the waiting state starts the next wave: either after cycleWaveTime seconds, or
	/// once every spawned unit has been destroyed.
	/// </summary>
	public enum TRIGGER_TYPE
	{
		TRIGGERT_TIME,
		TRIGGERT_LAST
	}
	
	public TRIGGER_TYPE triggerType;
	private ESCORT_STATE escortState;
	
	public float waveWaitTime = 30;
	public float cycleWaveTime = 5;
	
	public List<ESCORT_DATA> waveList = new List<ESCORT_DATA>();
	
	public float cycleRoleTime = 6;
	
	public int escortCount = 5;
	public int missionEscortCount = 3; // for completing mission
	
	public GameObject lastTrackTeam;
	public Transform startPoint;
	public Transform endPoint;
	public float teamExistTime = 120;
	private List<GameObject> teamList = new List<GameObject>();
	private float teamSpeed = 0.3f;
	private TEAM_STATE teamState;
	
	public GameObject prefabEscortTeam;
	
	public List<GameObject> pathPointList = new List<GameObject>();
	
	public GameObject prefabPathBegin;
	public GameObject prefabPathMove;
	public GameObject prefabPathEnd;
	
	public GameObject beginPointSign;
	public GameObject endPointSign;
	
	public List<GameObject> prefabTrackList = new List<GameObject>();
	
	private List<int> trackTeamTypeList = new List<int>();
	
	/// <summary>
	/// True until the first countdown ends; after that, GetCountdown reports 0.
	/// </summary>
	private bool isCountdown = true;
	private float startTime = 5;
	
	// Use this for initialization
	void Start()
	{
		if (beginPointSign)
			beginPointSign.transform.position = startPoint.position;
		
		if (endPointSign)
			endPointSign.transform.position = endPoint.position;
	}
	
	private int trackHealth;
	
	private float lapsedTime = 0;
	private int countDownTime = 0;
	private int teamIndex = 0;
	private int roleIndex = 0;
	private int roleMax = 0;
	private float readyTime = 0;
	private int teamCount = 0;
	
	private int escapeCount = 0;
	private int failCount = 0;
	private bool isSettlement = false;
	
	// Update is called once per frame
	void Update()
	{
		if (!Global.isRun)
			return;
		
		switch (escortState)
		{
		case ESCORT_STATE.ESCORTS_DEFAULT:
			escortState = ESCORT_STATE.ESCORTS_WAITTRIGGER;
			break;
		case ESCORT_STATE.ESCORTS_WAITTRIGGER:
			if (TriggerUpdate())
			{
				escortState = ESCORT_STATE.ESCORTS_WAITCYCLE;
			}
			break;
		case ESCORT_STATE.ESCORTS_WAITCYCLE:
			if (CycleUpdate()) 
			{
				escortState = ESCORT_STATE.ESCORTS_TEAM;
				// This runs each time a wave begins.
				ShowMovePath();
				
				if (beginPointSign)
					beginPointSign.SetActive(true);
				
				if (endPointSign)
					endPointSign.SetActive(true);
			}
			break;
		case ESCORT_STATE.ESCORTS_TEAM:
			if (TeamUpdate())
			{
				escortState = ESCORT_STATE.ESCORTS_JUDGE;
			}
			break;
		case ESCORT_STATE.ESCORTS_JUDGE:
			JudgeUpdate();
			break;
		case ESCORT_STATE.ESCORTS_CLOSURE:
			if (ClosureUpdate()) 
			{
				escortState = ESCORT_STATE.ESCORTS_END;
				
				isSettlement = true;
			}
			break;
		case ESCORT_STATE.ESCORTS_END:
			break;
		}
	}
	
	/// <summary>
	/// Replaces waveList with a single wave whose type values are 1-based indexes into
	/// prefabTrackList; for example, [2,1,2] gives prefabs 1, 0 and 1 and an escortCount of 3. A
	/// type of 0 would index -1 and throw.
	/// </summary>
	public void SetTrackTypeList(List<int> typeList)
	{
		trackTeamTypeList = typeList;
		
		waveList.Clear();
		ESCORT_DATA wave = new ESCORT_DATA();
		wave.teamList = new List<GameObject>();
		for (int i = 0; i < trackTeamTypeList.Count; ++i)
		{
			wave.teamList.Add(prefabTrackList[trackTeamTypeList[i] - 1]);
		}
		waveList.Add(wave);
		
		escortCount = 0;
		for (int i = 0; i < waveList.Count; i++)
		{
			escortCount += waveList[i].teamList.Count;
		}
	}
	
	public void SetTrackTeamHealth(int health)
	{
		trackHealth = health;
	}
	
	public void SetTrackCountdown(float countdown)
	{
		waveWaitTime = countdown;
	}
	/// <summary>
	/// Keeps the overshoot and adds cycleWaveTime, so in time mode the first wave fires on the very
	/// next frame; for example, 30.02 against 30 leaves 5.02, which is at least 5.
	/// </summary>
	private bool TriggerUpdate()
	{
		lapsedTime += Time.deltaTime;
		if(lapsedTime>= waveWaitTime)
		{
			lapsedTime -= waveWaitTime;
			lapsedTime += cycleWaveTime;
			isCountdown = false;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Truncates the time left; for example, 30 - 12.7 gives 17.
	/// </summary>
	public int GetCountdown()
	{
		if (isCountdown)
			return (int)(waveWaitTime - lapsedTime);
		
		return 0;
	}
	
	private bool CycleUpdate()
	{
		bool isTrigger = false;
		
		switch (triggerType)
		{
		case TRIGGER_TYPE.TRIGGERT_TIME:
			lapsedTime += Time.deltaTime;
			if (lapsedTime >= cycleWaveTime) 
			{
				lapsedTime -= cycleWaveTime;
				isTrigger = true;
			}		
			break;
		case TRIGGER_TYPE.TRIGGERT_LAST:
			// Unity's null test catches destroyed objects, and at most one is removed per frame,
			// so clearing several takes several frames.
			for (int i = 0; i < teamList.Count; i++)
			{
				if (teamList[i] == null)
				{
					teamList.RemoveAt(i);
					break;
				}
			}
			
			if (teamList.Count == 0)
			{
				isTrigger = true;
			}		
			break;
		}
		
		if (isTrigger)
		{
			// Pre-loading one role interval makes the wave's first unit spawn on the first
			// TeamUpdate frame.
			lapsedTime += cycleRoleTime;
			roleIndex = 0;
			roleMax = waveList[teamIndex].teamList.Count;
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Spawns the next prefab every cycleRoleTime seconds. A null entry spawns nothing but still
	/// uses up its slot, and the method returns true once every slot is used.
	/// </summary>
	private bool TeamUpdate()
	{
		lapsedTime += Time.deltaTime;
		
		if (lapsedTime >= cycleRoleTime) 
		{
			lapsedTime -= cycleRoleTime;
			
			if (waveList[teamIndex].teamList[roleIndex])
			{
				GameObject unit = (GameObject)Instantiate(waveList[teamIndex].teamList[roleIndex], startPoint.position, Quaternion.identity);
				// The unit faces the second path point, so pathPointList needs at least two
				// entries.
				unit.transform.forward = pathPointList[1].transform.position - startPoint.position;
				
				// The unit is switched from its own movement to path following, and its health is
				// set to the mission value.
				if (unit.GetComponent<MoveAI>())
				{
					unit.GetComponent<MoveAI>().enabled = false;
				}
				
				if (unit.GetComponent<VIPMove>())
				{
					unit.GetComponent<VIPMove>().enabled = true;
					unit.GetComponent<VIPMove>().SetPathList(pathPointList, this.gameObject);
				}
				
				if (unit.GetComponent<HealthAI>())
				{
					unit.GetComponent<HealthAI>().SetHealth(trackHealth, 0);
				}
				
				teamList.Add(unit);
			}
			
			roleIndex ++;
		}
		
		if (roleIndex >= roleMax)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Moves on to the next wave; after the last one, the mission waits for survivors, and the
	/// start sign is removed after 5 s.
	/// </summary>
	private void JudgeUpdate()
	{
		teamIndex ++;
		
		if (teamIndex >= waveList.Count)
		{
			escortState = ESCORT_STATE.ESCORTS_CLOSURE;
			if (beginPointSign)
				Destroy(beginPointSign, 5);
		}
		else
		{
			escortState = ESCORT_STATE.ESCORTS_WAITCYCLE;
		}
	}
	
	/// <summary>
	/// Returns true once every spawned unit has been destroyed; Update then marks the mission as
	/// settled.
	/// </summary>
	private bool ClosureUpdate()
	{
		for (int i = 0; i < teamList.Count; i++)
		{
			if (teamList[i] == null)
			{
				teamList.RemoveAt(i);
				break;
			}
		}
		
		if (teamList.Count == 0)
		{
			return true;
		}
		
		return false;
	}
	
	private void ReadyUpdate()
	{
		readyTime += Time.deltaTime;
		
		if (readyTime >= 3f)
		{
			readyTime = 0;
			teamState = TEAM_STATE.TEAMS_START;
		}
	}
	
	/// <summary>
	/// startTime begins at 5, so the first unit spawns on the first call and then every 5 s until
	/// teamCount reaches escortCount.
	/// </summary>
	private void StartUpdate()
	{
		startTime += Time.deltaTime;
		if (startTime >= 5.0f)
		{
			startTime -= 5.0f;
			
			if (prefabEscortTeam)
			{
				GameObject unit = (GameObject)Instantiate(prefabEscortTeam, startPoint.position, Quaternion.identity);
				unit.transform.forward = pathPointList[1].transform.position- startPoint.position;
				unit.GetComponent<VIPMove>().SetPathList(pathPointList, this.gameObject);
				unit.GetComponent<HealthAI>().SetHealth(trackHealth, 0);
				teamList.Add(unit);
			}
			
			teamCount ++;
			if (teamCount == escortCount)
			{
				teamState = TEAM_STATE.TEAMS_END;
			}
		}
	}
	
	private void EndUpdate()
	{
		for (int i = 0; i < teamList.Count; i++)
		{
			if (teamList[i] == null)
			{
				teamList.RemoveAt(i);
				break;
			}
		}
		
		if (teamList.Count == 0)
		{
			teamState = TEAM_STATE.TEAMS_SETTLEMENT;
		}
	}
	
	private void SettlementUpdate()
	{
		isSettlement = true;
		teamState = TEAM_STATE.TEAMS_WAIT;
	}
	
	public enum TEAM_STATE
	{
		TEAMS_DEFAULT,
		TEAMS_START,
		TEAMS_END,
		TEAMS_SETTLEMENT,
		TEAMS_WAIT
	}
	
	public void EscapeSuccess()
	{
		escapeCount ++;
	}
	
	public int GetEscapeCount()
	{
		return escapeCount;
	}
	
	public void EscapeFail()
	{
		failCount ++;
	}
	
	/// <summary>
	/// The mission fails unless every escort escaped; for example, 2 out of 3 returns true.
	/// </summary>
	public bool IsFail()
	{
		if (escapeCount == escortCount)
			return false;
		return true;
	}
	
	public int GetRemainCount()
	{
		return escortCount - failCount;
	}
	
	public int GetTeamCount()
	{
		return escortCount;
	}
	
	public int GetLowCount()
	{
		return missionEscortCount;
	}
	
	public bool IsSettlement()
	{
		return isSettlement;
	}
	
	
	/// <summary>
	/// For each pair of neighbouring path points, places a begin piece, a move piece at the
	/// midpoint and an end piece, all facing from A to B. The move piece's length is (distance -
	/// 10) * 0.4, so points 30 apart give 8.
	/// </summary>
	private void ShowMovePath()
	{
		int max = pathPointList.Count - 1;
		for (int i = 0; i < max; i++)
		{
			Vector3 v3A = pathPointList[i].transform.position;
			Vector3 v3B = pathPointList[i + 1].transform.position;
			float dis = Vector3.Distance(v3A, v3B);
			Vector3 mid = Vector3.Lerp(v3A, v3B, 0.5f);
			
			if (dis < 10)
			{
			}
				
			Vector3 dir = Vector3.Normalize(v3B - v3A);
			
			if (prefabPathBegin)
			{
				GameObject piece = (GameObject)Instantiate(prefabPathBegin, v3A, Quaternion.identity);
				piece.transform.forward = dir;
			}
			
			if (prefabPathMove)
			{
				GameObject piece = (GameObject)Instantiate(prefabPathMove, mid, Quaternion.identity);
				piece.GetComponent<PathMoveUV>().lengthScale = (dis - 10) * 0.4f;
				piece.transform.forward = dir;
			}
			
			if (prefabPathEnd)
			{
				GameObject piece = (GameObject)Instantiate(prefabPathEnd, v3B, Quaternion.identity);
				piece.transform.forward = dir;
			}
		}
	}
}
