/*
 * Drives a unit toward a target chosen by tag. It uses AStar paths over GridManager cells, makes
 * random axis-aligned moves when no path is found, and stops once the target lies straight ahead
 * along an axis. AStarUpdate runs a state machine whose states each set up or advance one straight
 * segment. MoveTraget plays that segment out over time, and forward raycasts can hold it in place.
 * Every trackTime seconds the state is reset and the target re-picked, which is also the only way
 * out of the waiting state. A freeze from FreezeSpeed halts all of this and shows a UI marker over
 * the unit until Global.addSpeedTime has passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerAutoMove : MonoBehaviour {
	enum ASTAR_STATE
	{
		ASTARS_DEFAULT = 0,
		ASTARS_FIRETRAGET,
		ASTARS_FINDPATH,
		ASTARS_PATHCELL,
		ASTARS_RANDOMMOVE,
		ASTARS_MOVETRAGET,
		ASTARS_PATHEND,
		ASTARS_PATHWAIT
	};
	public Node startNode {get;set;}
	public Node goalNode {get;set;}
	public ArrayList pathArray = new ArrayList();
	// Move Speed (metre/s).
	public float moveSpeed = 1f;
	float moveTime = 1;
	Vector3 moveVector = new Vector3(0, 0, 0);

	public GameObject prefabFreezeSign;
	GameObject freezeSign = null;
	float freezeSpeedValue = 1f;
	float lapsedTime = 0f;
	// UV
	public GameObject texturUVObject;
	float UVLapsedTime = 0f;
	// moveEffect
	public GameObject moveObject;
	Vector3 moveLocalOrigin;
	float moveLapsedTime = 0f;
	// addSpeed
	float buffLapsedTime = 2f;
	bool isFreezeSpeed = false;
	// raycast
	public GameObject rayLeft;
	public GameObject rayRight;
	public GameObject rayMiddle;
	// colors
	bool leftColor = false;
	bool rightColor = false;
	bool middleColor = false;
	float updateCheckLenght = 0f;
	RaycastHit attackCheck;
	// Trageter
	public GameObject trageter;
	Vector3 originPos = new Vector3();
	Vector3 targetPos = new Vector3();
	public List<GameObject> trackTragetList = new List<GameObject>();
	float trackTime = 2f;
	GameObject player = null;

	float deltaTimeValue = 0f;
	// a-star-state
	ASTAR_STATE aStarState = ASTAR_STATE.ASTARS_DEFAULT;
	/// <summary>
	/// Starts equal to trackTime, so the first AStarUpdate re-picks the target immediately.
	/// </summary>
	float trackLapsedTime = 2f;
	int aStarPathIndex = 0;

	float fValue = 1f;
	// Use this for initialization
	void Start () {
		if (null != moveObject)
		{
		   moveLocalOrigin = moveObject.transform.localPosition;
		}
	   FindTrackTraget();
	}
	
	void OnDestroy()
	{
		if (null != freezeSign)
		{
			Destroy(freezeSign);
		}
	}
	// Update is called once per frame
	void Update () {
		if (!Global.isRun)
		{
			return;
		}
		// While frozen, the state machine and movement are skipped entirely; only the marker is
		// kept over the unit.
		if (isFreezeSpeed)
		{
			buffLapsedTime += Time.deltaTime;
			if (buffLapsedTime > Global.addSpeedTime)
			{
				isFreezeSpeed = false;
				freezeSpeedValue = 1f;
				if (null != freezeSign)
				{
					Destroy(freezeSign);
				}
			}
			if (null != freezeSign && null != GameUI.cameraUI)
			{
				// World position goes to screen space through the main camera, then to UI world
				// space through the UI camera. z is fixed at 1, and the marker is raised 25 local
				// units above the unit.
				Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
				Vector3 setPos = GameUI.cameraUI.ScreenToWorldPoint(screenPos);
				        
				freezeSign.transform.position = new Vector3(setPos.x, setPos.y, 1);
				freezeSign.transform.localPosition += new Vector3(0f, 25f, 0);
			}
			return;
		}
		AStarUpdate();
	}
	void TrigerEnterTray()
	{
	}
	void FixedUpdate()
	{
	}
	void MoveTexturUV()
	{
		UVLapsedTime -= Time.deltaTime;
		// The offset counts down and is wrapped by adding 1 whenever it drops below zero, so the
		// texture scrolls without the value growing.
		if (0 > UVLapsedTime)
		{
			UVLapsedTime++;
		}
		if (texturUVObject)
		{
			texturUVObject.renderer.material.SetTextureOffset("_MainTex", new Vector2(UVLapsedTime, 0));
		}
		moveLapsedTime += Time.deltaTime;
		// Example: at 0.25 s, 2 % 2 gives 0; at 0.35 s, 3 % 2 gives 1. moveObject therefore hops
		// 0.05 up and back every 0.1 s.
		int offsetTime = (int)(moveLapsedTime * 10f) % 2;
		if (moveObject)
		{
			moveObject.transform.localPosition = moveLocalOrigin + new Vector3(0, offsetTime * 0.05f, 0);
		}
	}
	public void FreezeSpeed(float value)
	{
		buffLapsedTime = 0f;
		isFreezeSpeed = true;
		freezeSpeedValue = value;
		// Only one marker exists at a time; repeated calls just restart the timer and store the
		// new value.
		if (!freezeSign && prefabFreezeSign)
		{
			freezeSign = NGUITools.AddChild(GlobalUI.self.labelRoot, prefabFreezeSign);
			if (null != freezeSign && null != GameUI.cameraUI)
			{
				Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
				Vector3 setPos = GameUI.cameraUI.ScreenToWorldPoint(screenPos);
						
				freezeSign.transform.position = new Vector3(setPos.x, setPos.y, 1);
				freezeSign.transform.localPosition += new Vector3(0f, 25f, 0);
			}
		}
	}
	public bool GetFreezeState()
	{
		return isFreezeSpeed;
	}
	public void SetTraget(GameObject traget)
	{
		trageter = traget;
	}
	void FindTrackTraget()
	{
		// Targets in priority order: an active PORTAL, then an ENEMY, then a FENCE, else null.
		trackTragetList.Clear();
		GameObject portalObject = GameObject.FindGameObjectWithTag("PORTAL");
		if (portalObject && portalObject.activeSelf)
		{
			trageter = portalObject;
			return;
		}
		GameObject[] enemyObjectArray = GameObject.FindGameObjectsWithTag("ENEMY");
		// The loop returns on its first element, so only the first enemy found is tracked.
		foreach (GameObject enemy in enemyObjectArray)
		{
			trackTragetList.Add(enemy);
			trageter = enemy;
			return;
		}
		GameObject fenceObject = GameObject.FindGameObjectWithTag("FENCE");
		if (fenceObject)
		{
			trageter = fenceObject;
			return;
		}
		trageter = null;
	}
	bool MoveTraget()
	{
		bool isClear = false;
		leftColor = false;
		rightColor = false;
		middleColor = false;
		// The probe length is the distance this frame would cover, with a floor of 0.001.
		updateCheckLenght = moveSpeed * Time.deltaTime * fValue;
		if (0.001f > updateCheckLenght)
		{
			updateCheckLenght = 0.001f;
		}
        // A hit on any of the three rays blocks the frame. lapsedTime does not advance, so the
        // segment resumes where it stopped once the way clears.
        if (Physics.Raycast(rayLeft.transform.position, transform.forward, updateCheckLenght))
		{
			leftColor = true;
		}
		else if (Physics.Raycast(rayRight.transform.position, transform.forward, updateCheckLenght))
		{
			rightColor = true;
		}
		else if (Physics.Raycast(rayMiddle.transform.position, transform.forward, out attackCheck, updateCheckLenght))
		{
			middleColor = true;
		}
		else
		{
			isClear = true;
		}
		if (!isClear)
		{
			return false;
		}
		MoveTexturUV();
		deltaTimeValue = Time.deltaTime;
        // A frozen RoleData scales elapsed time, which slows the unit along the same segment.
        if (null != gameObject.GetComponent<RoleData>() && gameObject.GetComponent<RoleData>().IsFrozen())
        {
            deltaTimeValue = deltaTimeValue * gameObject.GetComponent<RoleData>().GetFrozenValue();
        }
        lapsedTime += deltaTimeValue;
		if (lapsedTime >= moveTime)
		{
			lapsedTime -= moveTime;
			transform.position = targetPos;
			return true;
		}
		transform.position = Vector3.Lerp(originPos, targetPos, lapsedTime / moveTime);
		return false;
	}
	// AStar！！！
	void AStarUpdate()
	{
		trackLapsedTime += Time.deltaTime;
		// Every trackTime seconds the state machine restarts and the target is re-picked, even
		// mid-segment.
		if (trackLapsedTime >= trackTime)
		{
			trackLapsedTime -= trackTime;
			aStarState = ASTAR_STATE.ASTARS_DEFAULT;
			FindTrackTraget();
		}
		switch (aStarState)
		{
		// Two pass-through states mean a path search starts on the third frame after a reset.
		case ASTAR_STATE.ASTARS_DEFAULT:
			aStarState = ASTAR_STATE.ASTARS_FIRETRAGET;
			break;
		case ASTAR_STATE.ASTARS_FIRETRAGET:
			aStarState = ASTAR_STATE.ASTARS_FINDPATH;
			break;
		case ASTAR_STATE.ASTARS_FINDPATH:
			if (AStarFindPath())
			{
				aStarState = ASTAR_STATE.ASTARS_PATHCELL;
			}
			else
			{
				aStarState = ASTAR_STATE.ASTARS_RANDOMMOVE;
			}
			break;
		case ASTAR_STATE.ASTARS_PATHCELL:
			if (AStarPathCell())
			{
				aStarState = ASTAR_STATE.ASTARS_PATHWAIT;
			}
			else
			{
				aStarState = ASTAR_STATE.ASTARS_MOVETRAGET;
			}
			break;
		case ASTAR_STATE.ASTARS_RANDOMMOVE:
			if (AStarRandomMove())
			{
				aStarState = ASTAR_STATE.ASTARS_MOVETRAGET;
			}
			else
			{
				aStarState = ASTAR_STATE.ASTARS_PATHWAIT;
			}
			break;
		case ASTAR_STATE.ASTARS_MOVETRAGET:
			if (MoveTraget())
			{
				aStarState = ASTAR_STATE.ASTARS_PATHEND;
			}
			// Checked after the arrival test, so a target in a clear line overrides PATHEND and
			// halts the unit.
			if (AStarFireTraget())
			{
				aStarState = ASTAR_STATE.ASTARS_PATHWAIT;
			}
			break;
		case ASTAR_STATE.ASTARS_PATHEND:
			if (AStarPathEnd())
			{
				aStarState = ASTAR_STATE.ASTARS_PATHWAIT;
			}
			else
			{
				aStarState = ASTAR_STATE.ASTARS_PATHCELL;
			}
			break;
		// The unit stays idle here until the next re-track reset.
		case ASTAR_STATE.ASTARS_PATHWAIT:
			break;
		}
	}
	bool AStarFireTraget()
	{
		bool targetSeen = false;
		if (null == trageter)
		{
			targetSeen = false;
		}
		// Casts from 0.9 above the unit in four world axes, 10 units each. The target counts only
		// when it is the first collider hit. The order left, right, forward, back sets which way
		// the unit faces if several rays see it.
		Vector3 orignRay = transform.position + new Vector3(0, 0.90f, 0);
		if (Physics.Raycast(orignRay, Vector3.left, out attackCheck, 10f) && attackCheck.collider.gameObject == trageter)
		{
			transform.forward = Vector3.left;
			targetSeen = true;
		}
		if (!targetSeen && Physics.Raycast(orignRay, Vector3.right, out attackCheck, 10f) && attackCheck.collider.gameObject == trageter)
		{
			transform.forward = Vector3.right;
			targetSeen = true;
		}
		if (!targetSeen && Physics.Raycast(orignRay, Vector3.forward, out attackCheck, 10f) && attackCheck.collider.gameObject == trageter)
		{
			transform.forward = Vector3.forward;
			targetSeen = true;
		}
		if (!targetSeen && Physics.Raycast(orignRay, Vector3.back, out attackCheck, 10f) && attackCheck.collider.gameObject == trageter)
		{
			transform.forward = Vector3.back;
			targetSeen = true;
		}
		return targetSeen;
	}
	bool AStarFindPath()
	{
		Vector3 goalPos = new Vector3(0, 0, 0);
		if (null == trageter)
		{
            return false;
		}
		else
		{
			goalPos = trageter.transform.position;
		}
		// Positions are shifted by (50, 0, 50) into grid space; AStarPathCell and OnDrawGizmos
		// shift back by (-50, 0, -50).
		startNode = new Node(GridManager.instance.GetGridCellCenter(GridManager.instance.GetGridIndex(transform.position + new Vector3(50, 0, 50))));
		goalNode = new Node(GridManager.instance.GetGridCellCenter(GridManager.instance.GetGridIndex(goalPos + new Vector3(50, 0, 50))));
		pathArray = AStar.FindPath(startNode, goalNode);
		aStarPathIndex = 0;
		lapsedTime = 0f;
		// A path of fewer than two nodes returns false, which leads to a random move.
		if(null != pathArray && 2 <= pathArray.Count)
		{
			Vector3 startNodePos= ((Node)pathArray[0]).position;
			Vector3 nextNodePos = ((Node)pathArray[1]).position;
			// When the first step runs along z (same x), the start node takes the unit's own z,
			// and likewise for x. The first leg then only centres the unit in its lane instead of
			// stepping back to the cell centre.
			if (0.1f > Mathf.Abs(startNodePos.x - nextNodePos.x))
			{
				startNodePos.z = transform.position.z + 50;
			}
			if (0.1f > Mathf.Abs(startNodePos.z - nextNodePos.z))
			{
				startNodePos.x = transform.position.x + 50;
			}
			Node newNode = new Node();
			newNode.position = startNodePos;
			pathArray[0] = newNode;
			return true;
		}
		return false;
	}
	bool AStarPathCell()
	{
		originPos = transform.position;
		// lapsedTime is not reset here, so overshoot from the previous cell carries into this one.
		targetPos = ((Node)pathArray[aStarPathIndex]).position + new Vector3(-50f, 0f, -50f);
		transform.forward = (targetPos - originPos).normalized;
		moveTime = Vector3.Distance(targetPos, originPos)/moveSpeed;
		return false;
	}
	bool AStarRandomMove()
	{
		originPos = transform.position;
		targetPos = GetMoveDirect();
		// GetMoveDirect returns zero one time in five, which sends the state machine to wait.
		if (new Vector3(0, 0, 0) == targetPos)
		{
			return false;
		}
		// Moves 12.5 units along the chosen axis.
		targetPos = transform.position + targetPos*12.5f;
		transform.forward = (targetPos - originPos).normalized;
		moveTime = Vector3.Distance(targetPos, originPos)/moveSpeed;
		lapsedTime = 0f;
		if (null != pathArray)
		{
			// With the path emptied, AStarPathEnd reports the route finished after this leg, and
			// no stale path is drawn.
			pathArray.Clear();
		}
		return true;
	}
	Vector3 GetMoveDirect()
	{
		moveVector = new Vector3(0, 0, 0);
		switch (Random.Range(0, 5))
		{
		case 0:
			moveVector = new Vector3(0, 0, 0);
			break;
		case 1:
			moveVector = new Vector3(0, 0, 1);
			break;
		case 2:
			moveVector = new Vector3(0, 0, -1);
			break;
		case 3:
			moveVector = new Vector3(-1, 0, 0);
			break;
		case 4:
			moveVector = new Vector3(1, 0, 0);
			break;
		}
		return moveVector;
	}
	void OnDrawGizmos()
	{
		if (null == pathArray)
		{
			return;
		}
		if (0 < pathArray.Count)
		{
			int i = 1;
			// Draws each consecutive pair of nodes as a green line in world space.
			foreach (Node node in pathArray)
			{
				if (i < pathArray.Count)
				{
					Node nextNode = (Node)pathArray[i];
					Debug.DrawLine(node.position + new Vector3(-50f, 0f, -50f), nextNode.position + new Vector3(-50f, 0f, -50f), Color.green);
					i++;
				}
			}
		}
	}
	bool AStarPathEnd()
	{
		// Advances before checking, so reaching index Count means the last node has been walked.
		aStarPathIndex++;
		if (null == pathArray)
		{
			return true;
		}
		if(aStarPathIndex >= pathArray.Count)
		{
			return true;
		}
		return false;
	}
}
