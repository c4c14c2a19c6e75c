/*
 * Drives a walking bomb enemy that hunts the player over a grid and explodes. Update handles
 * detonation first, then the countdown beep, then either the freeze buff timer or the movement
 * state machine in AStarUpdate. That machine re-targets every trackTime seconds, plans a grid path
 * or picks a random 12.5-unit step, and walks each leg in MoveTraget until an axis ray sees the
 * target. When the Explode animation ends, a player still inside boomRange takes damageValue and
 * the object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class TrackMove : MonoBehaviour {

	public AudioClip countdownEffect;
	/// <summary>
	/// Beep spacing in seconds: 1.5 idle, 0.75 once the countdown is armed, 0.25 once it runs out.
	/// </summary>
	private float playerAudioTime = 1.5f;
	private float audioLapsedTime = 0;

	private GameObject bossRoot = null;
	private int damageValue = 0;
	public float alertRange = 15.0f;
	public float moveSpeed = 8.0f;
	public float trackSpeed = 3.0f;
	
	public float boomTime = 5.0f;
	/// <summary>
	/// Never cleared, so once armed the countdown runs out even if the player leaves alertRange.
	/// </summary>
	private bool isBoom=false;
	private float boomLapsedTime = 0.0f;
	
	public float boomRange = 10.0f;
	private bool boomEffect = false;
	public GameObject prefabExplodeEffect = null;
	
	public Animation animModel = null;
	
	public GameObject prefabFreezeSign = null;
	private GameObject freezeSign = null;
	/// <summary>
	/// Length in seconds of the current leg (distance over speed); lapsedTime is the time spent on
	/// it so far.
	/// </summary>
	private float moveTime = 1.0f;
	private float lapsedTime = 0.0f;
	private Vector3 moveVector = new Vector3(0,0,0);
	
	public GameObject texturUVObject = null;
	private float UVLapsedTime = 0;

	public GameObject moveObject = null;
	private Vector3 moveLocalOrigin;
	private float moveLapsedTime = 0;
	private float buffLapsedTime = 0;
	private bool isFreezeSpeed = false;
	private float freezeSpeedValue = 1;
	private float fValue = 1;

	public GameObject rayLeft = null;
	public GameObject rayRight = null;
	public GameObject rayMiddle = null;
	private bool leftColor = false;
	private bool rightColor = false;
	private bool middleColor = false;
	private float updateCheckLenght = 0;
	private RaycastHit attackCheck = new RaycastHit();

	public GameObject trageter = null;
	public System.Collections.Generic.List<GameObject> trackTragetList = new System.Collections.Generic.List<GameObject>();
	private GameObject player= null;
	private Vector3 originPos = new Vector3();
	private Vector3 targetPos = new Vector3();
	private float deltaTimeValue = 0;
	/// <summary>
	/// Re-targeting interval; each time it elapses AStarUpdate restarts the machine at
	/// ASTARS_DEFAULT.
	/// </summary>
	private float trackTime = 2;
	
	/// <summary>
	/// ASTARS_PATHWAIT does nothing; only the trackTime reset leaves it.
	/// </summary>
	private enum ASTAR_STATE 
	{
		ASTARS_DEFAULT = 0,
		ASTARS_FIRETRAGET,
		ASTARS_FINDPATH,
		ASTARS_PATHCELL,
		ASTARS_RANDOMMOVE,
		ASTARS_MOVETRAGET,
		ASTARS_PATHEND,
		ASTARS_PATHWAIT,
	};
	
	private ASTAR_STATE aStarState = ASTAR_STATE.ASTARS_DEFAULT;
	private float trackLapsedTime = 0;
	
	public Node startNode
	{ 
		get; 
		set; 
	}
	
	public Node goalNode
	{ 
		get; 
		set; 
	}
	
	/// <summary>
	/// Nodes in grid space, which is world space shifted by +50 on x and z.
	/// </summary>
	public ArrayList pathArray = new ArrayList();
	private int aStarPathIndex = 0;

	
	// Use this for initialization
	void Start ()
	{
		if(moveObject)
		{
			moveLocalOrigin = moveObject.transform.localPosition;
		}
		if(animModel)
		{
			animModel.Play("Move");
		}
	
		FindTrackTraget();

	}
	
	/// <summary>
	/// A bomb of a living boss reports to it; a bomb without a boss is counted only once it has
	/// exploded, so one removed unexploded (as when the scene unloads) or outliving its boss is not.
	/// </summary>
	void OnDestroy()
	{
		// The sign lives under the UI label root, not under this object, so it is not removed with
		// it.
		if(freezeSign)
		{
			Destroy(freezeSign);
		}
		
		if(bossRoot)
		{
			bossRoot.GetComponent<BossFire>().ReduceBoom();
		}
		else if(boomEffect && (object)bossRoot == null)
		{
			Global.sCurrentEnemyMax--;
			Global.destoryEnemeyCount++;
			Global.KillEnmey();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Global.isRun == false)
			return;
		
		// boomTime seconds after arming, detonation starts and the beep speeds up.
		if(isBoom && !boomEffect)
		{
			boomLapsedTime += Time.deltaTime;
			if(boomLapsedTime > boomTime)	
			{
				boomEffect = true;
				if(animModel)
				{
					animModel.Play("Explode");
				}
				playerAudioTime = 0.25f;
			}
		}
		
		if(boomEffect == false)
		{
			if(BoomPlayer())
			{
				if(animModel)
				{
					animModel.Play("Explode");
				}
				boomEffect = true;
			}
		}
		
		
		// Damage and removal wait until the Explode animation has finished; return skips the rest
		// of the frame.
		if(boomEffect && !animModel.IsPlaying("Explode"))
		{
			if(prefabExplodeEffect)
			{
				GameObject explodeEffect = Instantiate(prefabExplodeEffect, transform.position, Quaternion.identity) as GameObject;
				Destroy(explodeEffect, 10.0f);
			}
			
			
			ChangeHealth();
			Destroy(gameObject);
			return;
		}

		audioLapsedTime += Time.deltaTime;
		if(audioLapsedTime > playerAudioTime)
		{
			// Subtracting keeps the remainder so beeps stay evenly spaced: 1.6 s elapsed at 1.5 s
			// spacing leaves 0.1 s toward the next.
			audioLapsedTime -=  playerAudioTime;
			AudioEffect();
		}
		
		// While frozen, AStarUpdate is skipped, so the bomb neither moves nor re-targets until
		// Global.addSpeedTime seconds pass.
		if(isFreezeSpeed == true)
		{
			
			buffLapsedTime += Time.deltaTime;
			if(buffLapsedTime > Global.addSpeedTime)
			{
				isFreezeSpeed = false;
				freezeSpeedValue = 1;
				if(freezeSign)
				{
					Destroy(freezeSign);
				}
			}

			if(freezeSign && GameUI.cameraUI)
			{
				// Main camera to screen, then UI camera back to world, then 25 units up, keeps the
				// sign over the bomb.
				Vector3 screenPos=Camera.main.WorldToScreenPoint(transform.position);
				Vector3 uiPos=GameUI.cameraUI.ScreenToWorldPoint(screenPos);
				freezeSign.transform.position = new Vector3(uiPos.x,uiPos.y, 1);
				freezeSign.transform.localPosition += new Vector3(0,25,0);
			}
		}
		else
		{
			AStarUpdate();
		}
	}
	
	void AudioEffect()
	{
		if(countdownEffect && Global.isEffect)
			NGUITools.PlaySound(countdownEffect);
	}
	
	/// <summary>
	/// With isImmediately it spawns the effect, damages and destroys now instead of waiting for the
	/// Explode animation in Update.
	/// </summary>
	public void SetExplode(bool isImmediately = false)
	{
		boomEffect = true;
		if(animModel)
		{
			animModel.Play("Explode");
		}
		
		if(isImmediately)
		{
			if(prefabExplodeEffect)
			{
				GameObject explodeEffect = Instantiate(prefabExplodeEffect, transform.position, Quaternion.identity) as GameObject;
				Destroy(explodeEffect, 10.0f);
			}
			
			ChangeHealth();
			Destroy(gameObject);
		}
	}
	
	public void SetRoot( GameObject root )
	{
		bossRoot = root;
	}

	public void SetDamageValue(int value)
	{
		damageValue = value;
	}
	
	bool BoomPlayer()
	{
		if(GetComponent<RoleData>().isCreate == false)
			return false;
		
		GameObject player = GameObject.FindGameObjectWithTag("CURPLAYER");
		if(player && Vector3.Distance(player.transform.position, transform.position) < boomRange)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Distance is checked again at detonation, so a player who has left boomRange takes no damage.
	/// </summary>
	void ChangeHealth()
	{
		if(damageValue > 0)
		{
			GameObject player = GameObject.FindGameObjectWithTag("CURPLAYER");
			if(player && Vector3.Distance(player.transform.position, transform.position) < boomRange)
			{
				player.GetComponent<HealthAI>().ChangeHealth(damageValue);
			}
		}
	}
	
	
	/// <summary>
	/// Scrolls the texture offset back one unit per second, wrapped into 0..1, and bobs moveObject:
	/// (int)(t*10)%2 flips every 0.1 s, so t=0.35 gives 1 and a 0.05 lift.
	/// </summary>
	void MoveTexturUV()
	{
		UVLapsedTime -= Time.deltaTime;
		if(UVLapsedTime < 0)
		{
			UVLapsedTime += 1;
		}
		
		if(texturUVObject)
		{
			texturUVObject.renderer.material.SetTextureOffset ("_MainTex", new Vector2(UVLapsedTime, 0));
		}

		moveLapsedTime += Time.deltaTime;
		int bobStep = (int)(moveLapsedTime*10) %2;
		if(moveObject)
		{
			moveObject.transform.localPosition = moveLocalOrigin + new Vector3(0, bobStep*0.05f, 0);
		}
	} 
	
	/// <summary>
	/// Repeated calls restart the buff timer but keep a single sign.
	/// </summary>
	public void FreezeSpeed(float value)
	{
		buffLapsedTime = 0;
		isFreezeSpeed = true;
		freezeSpeedValue = value;
		
		if(!freezeSign)
		{
			if(prefabFreezeSign)
			{
				freezeSign = NGUITools.AddChild(GlobalUI.self.labelRoot, prefabFreezeSign);
				if(freezeSign && GameUI.cameraUI)
				{
					Vector3 screenPos=Camera.main.WorldToScreenPoint(transform.position);
					Vector3 uiPos=GameUI.cameraUI.ScreenToWorldPoint(screenPos);
					freezeSign.transform.position = new Vector3(uiPos.x,uiPos.y, 1);
					freezeSign.transform.localPosition += new Vector3(0,25,0);
				}
			}
		}
		
	}
	
	public bool GetFreezeState()
	{
		return isFreezeSpeed;
	}
	
	public void SetTraget( GameObject traget )
	{
		trageter = traget;
	}
	
	/// <summary>
	/// A player inside alertRange becomes the target and arms the countdown; otherwise the target
	/// is cleared and planning falls back to random moves.
	/// </summary>
	void FindTrackTraget()
	{
		GameObject player = GameObject.FindGameObjectWithTag("CURPLAYER");

		if(player && Vector3.Distance(player.transform.position, transform.position) < alertRange)
		{
			trageter = player;
			isBoom = true;
			
			animModel[ "Move" ].speed = 2.0f;//加速
			playerAudioTime = 0.75f;
		}
		else     
		{   
			trageter = null;
		}
	}
	
	

	
	/// <summary>
	/// Returns true only on arrival; blocked, exploding, uncreated or unfinished frames return
	/// false and keep the machine in ASTARS_MOVETRAGET.
	/// </summary>
	bool MoveTraget()
	{
		if(boomEffect == true)
		{
			return false;
		}
		
		if(GetComponent<RoleData>() && GetComponent<RoleData>().isCreate == false)
		{
			return false;
		}
		
		bool canMove = false;
		leftColor = false;
		rightColor = false;
		middleColor = false;
		
		// Probe length is the distance one frame covers at the leg's speed, floored at 0.001.
		if(trageter)
		{
			updateCheckLenght = moveSpeed * Time.deltaTime * fValue;
		}
		else
		{
			updateCheckLenght = trackSpeed * Time.deltaTime * fValue;
		}
		
		if(updateCheckLenght < 0.001f)
		{
			updateCheckLenght = 0.001f;
		}
		
		// Any forward ray hitting something blocks the whole step this frame; the bomb retries
		// next frame.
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

		if(canMove == false)
		{
			return false;
		}

		MoveTexturUV();
		
		deltaTimeValue = Time.deltaTime;
		if(GetComponent<RoleData>() && GetComponent<RoleData>().IsFrozen())
		{
			deltaTimeValue = deltaTimeValue * GetComponent<RoleData>().GetFrozenValue();
		}
		
		lapsedTime +=  deltaTimeValue;
		
		// The excess time carries into the next path leg, as AStarPathCell does not reset
		// lapsedTime. Example: origin (0,0,0), target (0,0,12.5), trackSpeed 3 gives moveTime
		// about 4.17 s; at 2.08 s the bomb is at (0,0,6.25).
		if(lapsedTime >= moveTime)
		{
			lapsedTime -= moveTime;
			transform.position = targetPos;
			return true;
		}
		else
		{
			transform.position = Vector3.Lerp(originPos, targetPos, lapsedTime/moveTime); 
		}
		
		return false;
	}
	
	private void AStarUpdate()
	{
		trackLapsedTime += Time.deltaTime;

		if(trackLapsedTime >=  trackTime)
		{
			trackLapsedTime -= trackTime;
			aStarState = ASTAR_STATE.ASTARS_DEFAULT;
			FindTrackTraget();
		}

		
		// DEFAULT and FIRETRAGET each last one frame, so planning runs two frames after a reset.
		switch(aStarState)
		{
			case ASTAR_STATE.ASTARS_DEFAULT :
			{
				aStarState = ASTAR_STATE.ASTARS_FIRETRAGET;
			}
			break;

			case ASTAR_STATE.ASTARS_FIRETRAGET:
			{
				aStarState = ASTAR_STATE.ASTARS_FINDPATH;
			}
			break;				
				
			case ASTAR_STATE.ASTARS_FINDPATH:
			{
				if(AStarFindPath() == true)
				{
					aStarState = ASTAR_STATE.ASTARS_PATHCELL;
				}
				else
				{
					aStarState = ASTAR_STATE.ASTARS_RANDOMMOVE;
				}
			}
			break;
				
			// AStarPathCell always returns false, so a newly set-up leg goes straight to moving.
			case ASTAR_STATE.ASTARS_PATHCELL:
			{
				if(AStarPathCell() == true)
				{
					aStarState = ASTAR_STATE.ASTARS_PATHWAIT;
				}
				else
				{
					aStarState = ASTAR_STATE.ASTARS_MOVETRAGET;
				}
				
			}
			break;
				
			case ASTAR_STATE.ASTARS_RANDOMMOVE:
			{
				if(AStarRandomMove() == true)
				{
					aStarState = ASTAR_STATE.ASTARS_MOVETRAGET;
				}
				else
				{
					aStarState = ASTAR_STATE.ASTARS_PATHWAIT;
				}
			}
			break;
				
			case ASTAR_STATE.ASTARS_MOVETRAGET:
			{
				// The fire check runs last and wins, so seeing the target parks the machine in
				// ASTARS_PATHWAIT even on an arrival frame.
				if(MoveTraget() == true)
				{
					aStarState = ASTAR_STATE.ASTARS_PATHEND;
				}
				if(AStarFireTraget() == true)
				{
					aStarState = ASTAR_STATE.ASTARS_PATHWAIT;
				}
			}
			break;
				
			case ASTAR_STATE.ASTARS_PATHEND:
			{
				if(AStarPathEnd() == true)
				{
					aStarState = ASTAR_STATE.ASTARS_PATHWAIT;
				}
				else
				{
					aStarState = ASTAR_STATE.ASTARS_PATHCELL;
				}
			}
			break;
			
			case ASTAR_STATE.ASTARS_PATHWAIT:
			{
				
			}
			break;
			
		}
		
	}
	
	/// <summary>
	/// Casts 10-unit rays from 0.9 up along world -x, +x, +z, -z in that order; the first hitting
	/// the target turns the bomb along it and returns true.
	/// </summary>
	private bool AStarFireTraget()
	{
		bool isFire = false;
		if(trageter == null)
		{
			isFire = false;
		}
		
		Vector3 pos = transform.position + new Vector3(0, 0.9f, 0);
		if(Physics.Raycast(pos, Vector3.left, out attackCheck, 10.0f))
		{
			if(attackCheck.collider.gameObject == trageter)
			{
				transform.forward = new Vector3(-1, 0, 0);
				isFire  = true;
			}
		}
		
		if(isFire == false)
		{
			if(Physics.Raycast(pos, Vector3.right, out attackCheck, 10.0f))
			{
				if(attackCheck.collider.gameObject == trageter)
				{
					transform.forward = new Vector3(1, 0, 0);
					isFire = true;
				}
			}
		}

		if(isFire == false)
		{
			if(Physics.Raycast(pos, Vector3.forward,out attackCheck,  10.0f))
			{
				if(attackCheck.collider.gameObject == trageter)
				{
					transform.forward = new Vector3(0, 0, 1);
					isFire = true;
				}
			}
		}
		
		if(isFire == false)
		{
			if(Physics.Raycast(pos, Vector3.back,out attackCheck,  10.0f))
			{
				if(attackCheck.collider.gameObject == trageter)
				{
					transform.forward = new Vector3(0, 0, -1);
					isFire = true;
				}
			}
		}

		
		return isFire;
	}
	
	private bool AStarFindPath()
	{	
		Vector3 targetPos = new Vector3(0, 0, 0);
		if(trageter == null)
		{
			return false;
		}
		
		targetPos = trageter.transform.position;
		
		// Both ends are shifted +50 into grid space and snapped to their cell centres.
		startNode = new Node(GridManager.instance.GetGridCellCenter(GridManager.instance.GetGridIndex(transform.position + new UnityEngine.Vector3( 50.0f, 0, 50.0f ))));
		goalNode = new Node(GridManager.instance.GetGridCellCenter(GridManager.instance.GetGridIndex(targetPos + new UnityEngine.Vector3( 50.0f,  0,  50.0f ))));
		pathArray = AStar.FindPath(startNode, goalNode);
		aStarPathIndex = 0;
		
		lapsedTime = 0.0f;
		
		// Fewer than two nodes sends the machine to a random move.
		if(pathArray != null && pathArray.Count > 1)
		{
			Vector3 first = ((Node)(pathArray[0])).position;
			Vector3 second = ((Node)(pathArray[1])).position;
			// The first node is the start cell centre; on a leg along z its z becomes the current
			// z, along x its x the current x, so the first leg only slides sideways onto the
			// cell's centre line instead of stepping back.
			if(Mathf.Abs(first.x - second.x) < 0.1f)
			{
				first.z = transform.position.z + 50.0f;
			}
			
			if(Mathf.Abs(first.z - second.z) < 0.1f)
			{
				first.x = transform.position.x + 50.0f;
			}
			
			Node firstNode = new Node();
			firstNode.position = first;
			pathArray[0] = firstNode;
			return true;
		}
		return false;
	}
	
	private bool AStarPathCell()
	{
		originPos = transform.position;
		// Subtracting 50 turns the grid node into a world target; moveTime uses moveSpeed while
		// chasing, trackSpeed otherwise.
		targetPos = ((Node)(pathArray[aStarPathIndex])).position + new UnityEngine.Vector3( -50.0f,  0,  -50.0f );
		transform.forward = (targetPos - originPos).normalized; 
		if(trageter)
		moveTime = Vector3.Distance(targetPos, originPos) / moveSpeed;
		else
		moveTime = Vector3.Distance(targetPos, originPos) / trackSpeed;
		
		return false;
	}
	
	/// <summary>
	/// A zero direction returns false, idling until the next reset; clearing pathArray makes
	/// AStarPathEnd stop after this single leg.
	/// </summary>
	private bool AStarRandomMove()
	{
		originPos = transform.position;

		targetPos = GetMoveDirect();
		if(targetPos == Vector3.zero)
		{
			return false;
		}
		
		targetPos = transform.position + targetPos*12.5f;  

		transform.forward = (targetPos - originPos).normalized;  
		if(trageter)
			moveTime = Vector3.Distance(targetPos, originPos) / moveSpeed;
		else
			moveTime = Vector3.Distance(targetPos, originPos) / trackSpeed;
		lapsedTime = 0.0f;
		if(pathArray != null)
		{
			pathArray.Clear();
		}
		
		return true;
	}

	
	//生成随机方位
	private Vector3 GetMoveDirect()
	{
		moveVector = Vector3.zero;
		
		// The int upper bound is exclusive, so one roll in five yields Vector3.zero.
		switch(Random.Range(0,5))
		{
			case 0:
			{}
			break;
		
			case 1: //上
			{
				moveVector = new Vector3(0, 0, 1);
			}
			break; 
		
			case 2: //下
			{
				moveVector = new Vector3(0, 0, -1);
			}
			break; 
		
			case 3: //左
			{
				moveVector = new Vector3(-1, 0, 0);
			}
			break;
		
			case 4:
			{
				moveVector = new Vector3(1, 0, 0);
			}
			break;
		}
		
		return moveVector;
	} 
	
	
	
	void OnDrawGizmos()
	{
		if(pathArray == null)
		{
			return;
		}
		
		// index runs one ahead of the foreach node, pairing each node with the next.
		if(pathArray.Count > 0)
		{
			int index = 1;
			foreach(Node node in pathArray)
			{
				if(index < pathArray.Count)
				{
					Node  nextNode = (Node)pathArray[index];
					Debug.DrawLine ( node.position + new UnityEngine.Vector3(-50.0f, 0, -50.0f), nextNode.position + new UnityEngine.Vector3( -50.0f,  0,  -50.0f ), UnityEngine.Color.green );
					index++;
				}
			}
		}
	}
	
	/// <summary>
	/// A missing or exhausted path returns true, parking the machine in ASTARS_PATHWAIT.
	/// </summary>
	private bool AStarPathEnd()
	{
		aStarPathIndex++;
		if(pathArray == null)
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
