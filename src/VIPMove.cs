/*
 * Moves an escorted object along a waypoint list one segment at a time, interpolating between
 * consecutive points by elapsed time. At the last point it reports success to the root's
 * EscortTeam and destroys itself. Three short forward raycasts hold it still while anything is
 * ahead. FreezeSpeed stops all movement for Global.addSpeedTime seconds and keeps a UI sign over
 * the object meanwhile. SetPathList must run before Start, which loads the first segment.
 */
using UnityEngine;
using System.Collections.Generic;
// VIP移动类
public class VIPMove : MonoBehaviour 
{
	private GameObject objectRoot;
	
	public float moveSpeed = 1;
	public float moveTimeMin = 0;
	public float moveTimeMax = 4;
	private float freezeSpeedValue = 1;
	private float fValue = 1;
	
	public GameObject prefabFreezeSign;
	private GameObject freezeSign;
	
	public GameObject texturUVObject;
	private float UVLapsedTime;
	
	private Vector3 originPos = new Vector3(0,0,0);	// 出发点
	private Vector3 targetPos = new Vector3(0,0,0);	// 到达点
	
	public GameObject moveObject;
	private Vector3 moveLocalOrigin;
	private float moveLapsedTime;
	
	private float buffLapsedTime;
	private bool isFreezeSpeed;
	
	public GameObject rayLeft;
	public GameObject rayRight;
	public GameObject rayMiddle;
	private bool leftColor;
	private bool rightColor;
	private bool middleColor;
	private	float updateCheckLenght;
	
	private	float lapsedTime;
	private float moveTime;
	/// <summary>
	/// The end point of the current segment; it is incremented once the segment is set up, so it
	/// equals pathList.Count during the last segment.
	/// </summary>
	int pathIndex = 1;	// 特殊标记，默认跳过0
	
	bool moveOver = false;
	
	private	List<GameObject> pathList = new List<GameObject>();
	
	// Use this for initialization
	void Start () 
	{
		if (moveObject)
		{
			moveLocalOrigin = moveObject.transform.localPosition;
		}
		
		SetCurPathPoint();
	}
	
	void OnDestroy()
	{
		if (freezeSign)
		{
			Destroy(freezeSign);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!Global.isRun)
		{
			return;
		}
		
		// 减速
		if (isFreezeSpeed)
		{
			buffLapsedTime += Time.deltaTime;
			
			// Calling FreezeSpeed again resets buffLapsedTime, which extends the freeze; this
			// frame still returns either way.
			if (buffLapsedTime > Global.addSpeedTime)
			{
				isFreezeSpeed = false;
				freezeSpeedValue = 1;
				
				if (freezeSign)
				{
					Destroy(freezeSign);
				}
			}
			
			if (freezeSign && GameUI.cameraUI)
			{
				// Projects the world position through the main camera and then back through the UI
				// camera, and lifts the sign 25 units above that point.
				Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
				Vector3 uiPos =  GameUI.cameraUI.ScreenToWorldPoint(screenPos);
				freezeSign.transform.position = new Vector3 (uiPos.x,uiPos.y,1); 
				freezeSign.transform.localPosition += new Vector3(0,25,0);
			}
			return;
		}
		
		bool canMove = false;
		
		leftColor	= false;
		rightColor	= false;
		middleColor	= false;
		// The ray length is this frame's travel distance, floored so it never drops to zero.
		updateCheckLenght = moveSpeed*Time.deltaTime*fValue;
		if (updateCheckLenght < 0.001f)
		{
			updateCheckLenght = 0.001f;
		}
		// Any hit leaves canMove false, and only the first hit, in left, right, middle order, sets
		// its flag.
		if (Physics.Raycast(rayLeft.transform.position, transform.forward, updateCheckLenght))
		{
			leftColor = true;
		}
		else if(Physics.Raycast(rayRight.transform.position, transform.forward, updateCheckLenght))
		{
			rightColor = true;
		}
		else if(Physics.Raycast(rayMiddle.transform.position, transform.forward, updateCheckLenght))
		{
			middleColor = true;
		}
		else
		{
			canMove = true;
		}
		
		if (canMove && !moveOver)
		{
			// frameDistance is this frame's distance; MoveSelf advances by it over moveSpeed, so a
			// freeze slows the step.
			float frameDistance = moveSpeed*Time.deltaTime*freezeSpeedValue;
			
			if (GetComponent<RoleData>() && GetComponent<RoleData>().IsFrozen())
			{
				frameDistance *= GetComponent<RoleData>().GetFrozenValue(); 
			}
			
			if (MoveSelf(frameDistance/moveSpeed))
			{
				if (pathIndex == pathList.Count)
				{
					moveOver = true;
					
					if (objectRoot && objectRoot.GetComponent<EscortTeam>())
					{
						objectRoot.GetComponent<EscortTeam>().EscapeSuccess();
					}
					
					// Destroy takes effect at the end of the frame, so the HealthAI lookup below
					// still works.
					Destroy(gameObject);
					
					if (GetComponent<HealthAI>())
					{
						GetComponent<HealthAI>().CloseBloodBar();
					}
				}
				else
				{
					SetCurPathPoint();
				}
			}
			
			MoveTexturUV();
		}
	}
	
	private void MoveTexturUV()
	{
		// Scrolls the texture offset backwards and wraps it into 0..1.
		UVLapsedTime -= Time.deltaTime;
		if (UVLapsedTime < 0)
		{
			UVLapsedTime ++;
		}
		if (texturUVObject)
		{
			texturUVObject.renderer.material.SetTextureOffset("_MainTex",new Vector2(UVLapsedTime,0));
		}
		
		moveLapsedTime += Time.deltaTime;
		// Alternates every 0.1 s: 0.25 s gives 2%2=0 and 0.35 s gives 1, so moveObject bobs up
		// 0.05.
		int bobStep = (int)(moveLapsedTime*10)%2;
		if (moveObject)
		{
			moveObject.transform.localPosition = moveLocalOrigin + new Vector3(0,bobStep*0.05f, 0);
		}
	}
	
	public void FreezeSpeed(float value)
	{
		buffLapsedTime = 0;
		isFreezeSpeed = true;
		
		freezeSpeedValue = value;
		
		if (!freezeSign)
		{
			if (prefabFreezeSign)
			{
				freezeSign = NGUITools.AddChild(GlobalUI.self.labelRoot,prefabFreezeSign);

				if (freezeSign && GameUI.cameraUI)
				{
					Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
					Vector3 uiPos =  GameUI.cameraUI.ScreenToWorldPoint(screenPos);
					freezeSign.transform.position = new Vector3 (uiPos.x,uiPos.y,1); 
					freezeSign.transform.localPosition += new Vector3(0,25,0);
				}
			}
		}
	}
	
	public bool GetFreezeState()
	{
		return isFreezeSpeed;
	}

	#region set
	public void SetPathList(List<GameObject> list, GameObject root)
	{
		pathList = list;
		objectRoot = root;
	}
	#endregion
	
	#region 自动移动方法
	private void SetCurPathPoint()
	{
		// An out-of-range index leaves the current segment unchanged. Example: points 4 apart at
		// moveSpeed 2 give a moveTime of 2 s.
		if (pathIndex > 0 && pathIndex < pathList.Count)
		{
			originPos = pathList[pathIndex - 1].transform.position;
			targetPos = pathList[pathIndex].transform.position;
			transform.forward = (targetPos - originPos).normalized;
			moveTime = Vector3.Distance(targetPos,originPos)/moveSpeed;
			pathIndex ++;
		}
	}
	
	/// <summary>
	/// With a moveTime of 2, a lapsedTime of 0.5 puts the object a quarter of the way along. On
	/// arrival it snaps to the target, and the overshoot carries into the next segment.
	/// </summary>
	private bool MoveSelf(float stepTime)
	{
		lapsedTime += stepTime;
		
		if (lapsedTime >= moveTime)
		{
			lapsedTime -= moveTime;
			transform.position = targetPos;
			
			return true;
		}
		else
		{
			transform.position = Vector3.Lerp(originPos,targetPos,lapsedTime/moveTime);
		}
		
		return false;
	}
	#endregion
}
