/*
 * Drives an enemy unit on a grid. Every few seconds it picks a target and plans an A* path to it,
 * then walks the path one waypoint at a time, or takes one random step along an axis when no path
 * is found. Update runs the AStarUpdate state machine only while the game runs, the unit's
 * RoleData (if any) is created, and no freeze buff is active. A freeze from FreezeSpeed halts path
 * work until Global.addStillTime passes. Path and random steps share one timed lerp between
 * originPos and targetPos, and grid positions are kept offset by +50 on x and z from world space.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoveAI : MonoBehaviour {
	//冰冻减速
	public GameObject prefabFreezeSign;
	private GameObject freezeSign;
	/// <summary>
	/// Time spent in the current movement step. MoveTraget carries any surplus over moveTime into
	/// the next step, while AStarFindPath and AStarRandomMove reset it to zero.
	/// </summary>
	private float lapsedTime = 0;
	//移动
	public GameObject texturUVObject;
	private float UVLapsedTime = 0;
	public GameObject moveObject;
	private Vector3 moveLocalOrigin;
	//移动特效
	private float moveLapsedTime = 0;
	//buff持续时间
	private float buffLapsedTime = 0;
	private bool isFreezeSpeed = false;
	public GameObject rayLeft;
	public GameObject rayRight;
	public GameObject rayMiddle;
	private bool leftColor = false;
	private bool rightColor = false;
	private bool middleColor = false;
	/// <summary>
	/// Recomputed in MoveTraget as this frame's travel distance, so obstacles are only detected
	/// just ahead of the unit.
	/// </summary>
	private float updateCheckLenght = 12.5f;
	public float moveSpeed = 1f;
	/// <summary>
	/// Seconds one step takes, set to distance / moveSpeed; e.g. a 12.5-unit random step at
	/// moveSpeed 2.5 takes 5 s.
	/// </summary>
	float moveTime = 1f;
	RaycastHit attackCheck;
	//目标位置
	private Vector3 moveVector = new Vector3(0, 0, 0);
	//攻击目标
	public GameObject trageter;
	//左
	public GameObject leftBorder;
	//右
	public GameObject rightBorder;
	//上
	public GameObject topBorder;
	//下
	public GameObject downBorder;
	private GameObject player;
	//冰冻减速
	private float freezeSpeedValue = 1f;
	//时间系数
	float deltaTimeValue;
	float fValue = 1f;
	//Astar寻路
	enum ASTAR_STATE {
		ASTARS_DEFAULT,
		ASTARS_FIRETRAGET,
		ASTARS_FINDPATH,
		ASTARS_PATHCELL,
		ASTARS_RANDOMMOVE,
		ASTARS_MOVETRAGET,
		ASTARS_PATHEND,
		ASTARS_PATHWAIT,
	};
	//寻路状态
	private ASTAR_STATE aStarState = ASTAR_STATE.ASTARS_DEFAULT;
	//监测范围
	private float warningRange = 17.5f;
	//起点Node
	public Node startNode { get; set; }
	//终点Node
	public Node goalNode { get; set; }
	private float trackLapsedTime = 0.0f;
	private Vector3 originPos = new Vector3();
	private Vector3 targetPos = new Vector3();
	/// <summary>
	/// Index into pathArray of the waypoint currently being walked to.
	/// </summary>
	private int aStarPathIndex = 0;
	private Vector3 curForward = new Vector3();
	/// <summary>
	/// Every trackTime seconds AStarUpdate resets the state machine and picks the target again, so
	/// a path is replanned even in the middle of a walk.
	/// </summary>
	private float trackTime = 2f;
	//复数敌人目标存储
	public List<GameObject> trackTragetList = new List<GameObject>();
	//复数寻路存储
	public ArrayList pathArray = new ArrayList();
	//================================================
	// Use this for initialization
	void Start () {
		if(moveObject)
		{
			moveLocalOrigin = moveObject.transform.localPosition;
		}
		if(this.gameObject.tag == "BOSS") {
			// A BOSS-tagged unit widens its detection range from 17.5 to 30.
			warningRange = 30f;
		}
		FindTrackTraget();
	}
	void OnDestroy()
	{
		if(freezeSign)
		{
			Destroy(freezeSign);
		}
	}
	void Update () {
		if(!Global.isRun) {
			return;
		}
		if(GetComponent<RoleData>() && !GetComponent<RoleData>().isCreate) {
			return;
		}
		// While frozen the unit neither plans nor moves; only the buff timer and the sign position
		// are updated.
		if(isFreezeSpeed)			
		{
			buffLapsedTime += Time.deltaTime;
			if(buffLapsedTime > Global.addStillTime)
			{
				isFreezeSpeed = false;
				freezeSpeedValue = 1f;
				if(freezeSign) {
					Destroy(freezeSign);
				}
			}
			if(freezeSign && GameUI.cameraUI)
			{
				// Projects the unit's world position to screen space, then into the UI camera, and
				// lifts the sign 25 local units so it floats above the unit.
				Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
				Vector3 uiPos = GameUI.cameraUI.ScreenToWorldPoint(screenPos);
				freezeSign.transform.position = new Vector3(uiPos.x, uiPos.y, 1f);
				freezeSign.transform.localPosition += new Vector3(0f, 25f, 0f);
			}
		} else {
			AStarUpdate();
		}
	}
	private void TrigerEnterTray()
	{
		
	}
	//==============================================
	void FixedUpdate()
	{
		
	}
	//==============================================
	void MeshMoveUV() {
		if(texturUVObject && texturUVObject.GetComponent<MeshUVMove>())
		{
			texturUVObject.GetComponent<MeshUVMove>().MoveUV();
		}
		moveLapsedTime += Time.deltaTime;
		// Alternates between 0 and 1 every 0.1 s of movement, e.g. 0.25 s gives 2 % 2 = 0 and 0.35
		// s gives 3 % 2 = 1, so moveObject bobs 0.05 up and down.
		int bobStep = (int)(moveLapsedTime * 10f) % 2;
		if(moveObject)
		{
			moveObject.transform.localPosition = moveLocalOrigin + new Vector3(0f, bobStep * 0.05f, 0f);
		}
	}
	//==============================================
	void MoveTexturUV() {
		// Scrolls the texture backwards and adds 1 when the offset drops below zero, keeping it
		// roughly within [0, 1).
		UVLapsedTime -= Time.deltaTime;
		if(UVLapsedTime < 0) {
			UVLapsedTime ++;
		}
		if(texturUVObject)
		{
			texturUVObject.renderer.material.SetTextureOffset("_MainTex", new Vector2(UVLapsedTime, 0f));
		}
		moveLapsedTime += Time.deltaTime;
		int bobStep = (int)(moveLapsedTime * 10f) % 2;
		if(moveObject) {
			moveObject.transform.localPosition = moveLocalOrigin + new Vector3(0f, bobStep * 0.05f, 0f);
		}
	}
	//==================================================
	public void FreezeSpeed(float value) {
		// Calling again while frozen restarts the buff timer and replaces the value, but the sign
		// is created only once.
		buffLapsedTime = 0f;
		isFreezeSpeed = true;
		freezeSpeedValue = value;
		if(!freezeSign && prefabFreezeSign)
		{
			freezeSign = NGUITools.AddChild(GlobalUI.self.labelRoot, prefabFreezeSign);
			if(freezeSign && GameUI.cameraUI)
			{
				Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
				Vector3 uiPos = GameUI.cameraUI.ScreenToWorldPoint(screenPos);
				freezeSign.transform.position = new Vector3(uiPos.x, uiPos.y, 1f);
				freezeSign.transform.localPosition += new Vector3(0f, 25f, 0f);
			}
		}
	}
	//========================================================
	public bool GetFreezeState() {
		return isFreezeSpeed;
	}
	//FIRE TRAGET
	//=======================================================
	public void SetTraget(GameObject traget) {
		trageter = traget;
	}
	//AI Move findTrackTraget
	//=======================================================
	void FindTrackTraget () {
		// Picks the nearest VIP or headquarters that is within warningRange and also under the 30
		// cap from minDis. A CURPLAYER object within warningRange always wins, whatever the
		// distance. The list is refilled with every VIP, near or far, and if nothing qualifies
		// trageter stays null, so path finding fails into a random move.
		trackTragetList.Clear();
		trageter = null;
		float minDis = 30f;
		float distance = 30f;
	 	GameObject[] curTragets = GameObject.FindGameObjectsWithTag("VIP");
		foreach(GameObject curTraget in curTragets) {
			trackTragetList.Add(curTraget);
			distance = Vector3.Distance(curTraget.transform.position, transform.position);
			if(distance < warningRange) {
				if(distance < minDis) {
					minDis = distance;
					trageter = curTraget;
				}
			}
		}
		GameObject hqTraget = GameObject.FindGameObjectWithTag("HEADQUARTER");
		if(hqTraget) {
			distance = Vector3.Distance(hqTraget.transform.position, transform.position);
			if(distance < warningRange) {
				if(distance < minDis) {
					minDis = distance;
					trageter = hqTraget;
				}
			}
		}
		GameObject player = GameObject.FindGameObjectWithTag("CURPLAYER");
		if(player) {
			if(Vector3.Distance(player.transform.position, transform.position) < warningRange) {
				trageter = player;
			}
			else
			{
				distance = Vector3.Distance(player.transform.position, transform.position);
				if(distance < warningRange) {
					if(distance < minDis) {
						minDis = distance;
						trageter = hqTraget;
					}
				}
			}
		}
	}
	//=======================================================
	bool MoveTraget()
	{
		bool canMove = false;
		leftColor = false;
		rightColor = false;
		middleColor = false;
		// Example: moveSpeed 1 at 0.02 s per frame checks 0.02 units ahead; the 0.001 floor keeps
		// the ray length above zero.
		updateCheckLenght = moveSpeed * Time.deltaTime * fValue;
		if(updateCheckLenght < 0.001f) {
			updateCheckLenght = 0.001f;
		}
		// Rays are tried left, right, then middle, and only the first hit sets its flag. Any hit
		// cancels this frame's movement without advancing lapsedTime.
		if(Physics.Raycast(rayLeft.transform.position, transform.forward, updateCheckLenght))
		{
			leftColor = true;
		}
		else if(Physics.Raycast(rayRight.transform.position, transform.forward, updateCheckLenght))
		{
			rightColor = true;
		}
		else if(Physics.Raycast(rayMiddle.transform.position, transform.forward, out attackCheck, updateCheckLenght))
		{
			middleColor = true;
		}
		else
		{
			canMove = true;
		}
		if(!canMove)
		{
			return false;
		}
		MeshMoveUV();
		//冰冻跳针
		deltaTimeValue = Time.deltaTime;
		// A frozen RoleData scales frame time, e.g. a frozen value of 0.5 halves how fast the step
		// progresses.
		if(GetComponent<RoleData>() && GetComponent<RoleData>().IsFrozen()) {
			deltaTimeValue = deltaTimeValue * GetComponent<RoleData>().GetFrozenValue();
		}
		lapsedTime += deltaTimeValue;
		// On arrival the unit snaps exactly to targetPos and returns true, so the state machine
		// moves on to PATHEND.
		if(lapsedTime >= moveTime)
		{
			lapsedTime -= moveTime;
			transform.position = targetPos;
			return true;
		}
		else
		{
			transform.position = Vector3.Lerp(originPos, targetPos, lapsedTime/moveTime);
			return false;
		}
	}
	//VIP目标
	void AStarUpdate()
	{
		//寻路更新
		trackLapsedTime += Time.deltaTime;
		if(trackLapsedTime >= trackTime)
		{
			trackLapsedTime -= trackTime;
			aStarState = ASTAR_STATE.ASTARS_DEFAULT;
			//END WHILE TIME FIND PATH TARGET
			FindTrackTraget();
		}
		// Each call advances at most one state. DEFAULT and FIRETRAGET just pass through, FINDPATH
		// goes to PATHCELL or RANDOMMOVE, PATHCELL always goes to MOVETRAGET, and PATHEND loads
		// the next waypoint or parks in PATHWAIT. PATHWAIT does nothing until the trackTime reset
		// returns the machine to DEFAULT.
		switch(aStarState)
		{
			case ASTAR_STATE.ASTARS_DEFAULT:
				aStarState = ASTAR_STATE.ASTARS_FIRETRAGET;
				break;
			case ASTAR_STATE.ASTARS_FIRETRAGET:
				aStarState = ASTAR_STATE.ASTARS_FINDPATH;
				break;
			case ASTAR_STATE.ASTARS_FINDPATH:
				if(AStarFindPath())
				{
					aStarState = ASTAR_STATE.ASTARS_PATHCELL;
				}
				else
				{
					aStarState = ASTAR_STATE.ASTARS_RANDOMMOVE;
				}
				break;
			case ASTAR_STATE.ASTARS_PATHCELL:
				if(AStarPathCell())
				{
					aStarState = ASTAR_STATE.ASTARS_PATHWAIT;
				}
				else
				{
					
					aStarState = ASTAR_STATE.ASTARS_MOVETRAGET;
				}
				break;
			case ASTAR_STATE.ASTARS_RANDOMMOVE:
				//TEST PATH
				if(AStarRandomMove())
				{
					aStarState = ASTAR_STATE.ASTARS_MOVETRAGET;
				}
				else
				{
					aStarState = ASTAR_STATE.ASTARS_PATHWAIT;
				}
				break;
			case ASTAR_STATE.ASTARS_MOVETRAGET:
				if(MoveTraget())
				{
					aStarState = ASTAR_STATE.ASTARS_PATHEND;
				}
				// Checked every frame after moving, so a target in a clear line of fire stops the
				// walk mid-step and overrides a PATHEND switch made in the same frame.
				if(AStarFireTraget())
				{
					aStarState = ASTAR_STATE.ASTARS_PATHWAIT;
				}
				break;
			case ASTAR_STATE.ASTARS_PATHEND:
				if(AStarPathEnd())
				{
					aStarState = ASTAR_STATE.ASTARS_PATHWAIT;
				}
				else
				{
					aStarState = ASTAR_STATE.ASTARS_PATHCELL;
				}
				break;
			default:
			case ASTAR_STATE.ASTARS_PATHWAIT:
				break;
		}
	}
	bool AStarFireTraget()
	{
		bool canFire = false;
		if(trageter == null) {
			canFire = false;
		}
		// Rays start 0.9 above the unit and reach 10 units, and only the first collider on each
		// ray counts, so anything in between blocks the shot. Directions are tried left, right,
		// forward, back, and the first match turns the unit to face that way.
		Vector3 pos = transform.position + new Vector3(0f, 0.9f, 0f);
		//LEFT
		if(Physics.Raycast(pos, Vector3.left, out attackCheck, 10f))
		{
			if(attackCheck.collider.gameObject == trageter) {
				transform.forward = Vector3.left;
				canFire = true;
			}
		}
		if(!canFire) {
			//RIGHT
			if(Physics.Raycast(pos, Vector3.right, out attackCheck, 10f))
			{
				if(attackCheck.collider.gameObject == trageter) {
					transform.forward = Vector3.right;
					canFire = true;
				}
			}
		}
		if(!canFire) {
			//UP
			if(Physics.Raycast(pos, Vector3.forward, out attackCheck, 10f))
			{
				if(attackCheck.collider.gameObject == trageter) {
					transform.forward = Vector3.forward;
					canFire = true;
				}
			}
		}
		if(!canFire) {
			//DOWN
			if(Physics.Raycast(pos, Vector3.back, out attackCheck, 10f))
			{
            	if(attackCheck.collider.gameObject == trageter) { 
					transform.forward = Vector3.back;
					canFire = true;
				}
			}
		}
		return canFire;
	}
	//AI Move 寻路
	//=======================================================
	private bool AStarFindPath()
	{
		Vector3 tragetPos = new Vector3(0, 0, 0);
		if(trageter == null) {
			return false;
		}
		tragetPos = trageter.transform.position;
		//寻路
		// params: startPos and endPos, the path here will be an arraylist 
		startNode = new Node(GridManager.instance.GetGridCellCenter(GridManager.instance.GetGridIndex(transform.position + new Vector3(50f, 0f, 50f))));
		goalNode = new Node(GridManager.instance.GetGridCellCenter(GridManager.instance.GetGridIndex(tragetPos + new Vector3(50f, 0f, 50f))));
		pathArray = AStar.FindPath(startNode, goalNode);
		aStarPathIndex = 0;
		lapsedTime = 0f;
		//去掉第一个出发点
		if (pathArray != null && pathArray.Count > 1) {
			Vector3 first = ((Node)pathArray[0]).position;
			Vector3 second = ((Node)pathArray[1]).position;
	
			//强制分纵向和横向，不然会对移动限制不明显
			if(Mathf.Abs(first.x - second.x) < 0.1f) {
				first.z = transform.position.z + 50f;
			} 
			if(Mathf.Abs(first.z - second.z) < 0.1f) {
				first.x = transform.position.x + 50f;
			} 
			Node firstNode = new Node();
			firstNode.position = first;
			pathArray[0] = firstNode;
			return true;
		}
		return false;
	}
	//AI Move 路径单元
	//=======================================================
	private bool AStarPathCell()
	{
		// Always returns false, so the state machine goes straight to MOVETRAGET. A waypoint at
		// the unit's own position gives moveTime 0, and MoveTraget then arrives on its next
		// unblocked frame. lapsedTime is not reset here, so surplus from the previous step is
		// kept.
		originPos = transform.position;
		targetPos = ((Node)pathArray[aStarPathIndex]).position + new Vector3(-50f, 0f, -50f);
		curForward = (targetPos - originPos).normalized;
		if(curForward != Vector3.zero) {
			transform.forward = curForward;
		}
		moveTime = Vector3.Distance(targetPos, originPos)/moveSpeed;
		return false;
	}
	//AI Move 随机移动
	//=======================================================
	private bool AStarRandomMove()
	{
		originPos = transform.position;
		targetPos = GetMoveDirect();
		// GetMoveDirect returns zero one time in five; then no step is taken and the unit waits in
		// PATHWAIT until the next trackTime reset.
		if(targetPos == Vector3.zero) {
			return false;
		}
		targetPos = transform.position + targetPos * 12.5f;
		transform.forward = (targetPos - originPos).normalized;
		moveTime = Vector3.Distance(targetPos, originPos)/moveSpeed;
		lapsedTime = 0f;
		if(pathArray != null) {
			// Clearing the path makes AStarPathEnd finish after this single step and removes the
			// old path from the gizmo lines.
			pathArray.Clear();
		}
		return true;
	}
	//================================================
	Vector3 GetMoveDirect() {
		moveVector = Vector3.zero;
		// With int arguments Random.Range excludes 5, giving 0 to 4 with equal odds; case 0 leaves
		// the vector zero.
		switch(Random.Range(0, 5))
		{
			case 0:
				break;
			case 1:
				//UP
				moveVector = new Vector3(0f, 0f, 1);
				break;
			case 2:
				//DOWN
				moveVector = new Vector3(0f, 0f, -1f);
				break;
			case 3:
				//LEFT
				moveVector = new Vector3(-1f, 0f, 0f);
				break;
			case 4:
				//RIGHT
				moveVector = new Vector3(1f, 0f, 0f);
				break;
		}
		return moveVector;
	}
	//=================================================
	void OnDrawGizmos() {
		if(pathArray == null) {
			return;
		}
		if(pathArray.Count > 0) {
			// index runs one ahead of the loop node, so each node is joined to the next, converted
			// back to world space with the -50 offset.
			int index = 1;
			foreach(Node node in pathArray) {
				if(index < pathArray.Count) {
					Node nextNode = (Node)pathArray[index];
					Debug.DrawLine(node.position + new Vector3(-50f, 0f, -50f), nextNode.position + new Vector3(-50f, 0f, -50f), Color.red);
					index ++;
				}
			}
		}
	}
	//========================================
	private bool AStarPathEnd()
	{
		// Called after each arrival. It returns true once the last waypoint is done or there is no
		// path, and at once after a random step, since that step cleared pathArray.
		aStarPathIndex ++;
		if(pathArray == null) {
			return true;
		}
		if(aStarPathIndex >= pathArray.Count) {
			return true;
		}
		return false;
	}
	
}
