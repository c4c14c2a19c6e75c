/*
 * Moves this object to the object named "Traget" along a chain of waypoints, which are the
 * children of "AIPathPointRoot" in child order. Each cycle it finds the waypoint nearest itself
 * and the waypoint nearest the target. It walks to the first, then through the waypoints between
 * the two in list order, then straight to the target, and then starts over. Update runs a state
 * machine; each transition sets originPos, targetPos and moveTime before MoveTraget plays one
 * straight segment over time. Nothing moves while Global.isRun is false.
 */
using UnityEngine;
using System.Collections.Generic;

public class Killer : MonoBehaviour {
	enum FIND_STATE
	{
		FINDS_DEFAULT = 0,
		FINDS_FINDPAHT,
		FINDS_MASS,
		FINDS_PATH,
		FINDS_FREE,
		FINDS_WAIT,
	};
	/// <summary>
	/// Waypoint positions in child order; routes are index ranges of this list, so that order
	/// defines which waypoints lie between two others.
	/// </summary>
	List<Vector3> massPointList = new List<Vector3>();
	GameObject trageter;
	List<Vector3> pathList = new List<Vector3>();
	FIND_STATE findState;
	Vector3 originPos = new Vector3(0, 0, 0);
	Vector3 targetPos = new Vector3(0, 0, 0);
	float lapsedTime = 0f;
	/// <summary>
	/// Index in pathList of the end of the next segment; SetCurPathPoint moves from pathIndex-1 to
	/// pathIndex and then increments it.
	/// </summary>
	int pathIndex = 1;
	float moveTime = 0;
	// Move Speed (metre/s).
	public float moveSpeed = 1f;
	// Use this for initialization
	void Start () {
		trageter = GameObject.Find("Traget");
		GameObject pathRoot = GameObject.Find("AIPathPointRoot");
		foreach (Transform subMass in pathRoot.transform)
		{
			// Each child name must end in two characters that parse as an integer; otherwise
			// int.Parse throws and the remaining waypoints are not collected.
			string sideString = subMass.name.Substring(subMass.name.Length-2);
			Debug.Log(sideString);
			int sideIndex = (int.Parse(sideString) - 1);
			massPointList.Add(subMass.transform.position);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!Global.isRun)
		{
			return;
		}
		switch (findState)
		{
		case FIND_STATE.FINDS_DEFAULT:
			findState = FIND_STATE.FINDS_FINDPAHT;
			break;
		case FIND_STATE.FINDS_FINDPAHT:
			{
				// Starting at 50 means no waypoint 50 or more away is ever chosen; if none is
				// closer, index 0 is used.
				float minDistance = 50f;
				float traDistance = 50f;
				int minMassIndex = 0;
				int traMassIndex = 0;
				for (int i=0; i<massPointList.Count; ++i)
				{
					float curDist = (massPointList[i] - transform.position).magnitude;
					if (minDistance > curDist)
					{
						minMassIndex = i;
						minDistance = curDist;
					}
					float curDestDist = (massPointList[i] - trageter.transform.position).magnitude;
					if (traDistance > curDestDist)
					{
						traMassIndex = i;
						traDistance = curDestDist;
					}
				}
				originPos = transform.position;
				targetPos = massPointList[minMassIndex];
				transform.forward = (targetPos - originPos).normalized;
				moveTime = Vector3.Distance(targetPos, originPos)/moveSpeed;
				pathList.Clear();
				int index = traMassIndex - minMassIndex;
				// Both ends map to the same waypoint, so the waypoint walk is skipped and the
				// object heads straight for the target.
				if (0 == index)
				{
					findState = FIND_STATE.FINDS_FREE;
					originPos = transform.position;
					targetPos = trageter.transform.position;
					transform.forward = (targetPos - originPos).normalized;
					moveTime = Vector3.Distance(targetPos, originPos)/moveSpeed;
				}
				else
				{
					if (0 > index)
					{
						// Example: nearest waypoint 5, target-nearest waypoint 2 gives GetRange(2,
						// 4), which is points 2 to 5, reversed to 5,4,3,2 so the walk starts at
						// the nearest point.
						pathList = massPointList.GetRange(traMassIndex, minMassIndex+1-traMassIndex);
						pathList.Reverse();
					}
					else
					{
						pathList = massPointList.GetRange(minMassIndex, traMassIndex+1-minMassIndex);
					}
					originPos = transform.position;
					targetPos = pathList[0];
					transform.forward = (targetPos - originPos).normalized;
					moveTime = Vector3.Distance(targetPos, originPos)/moveSpeed;
					findState = FIND_STATE.FINDS_MASS;
				}
			}
			break;
		case FIND_STATE.FINDS_MASS:
			if(MoveTraget())
			{
				findState = FIND_STATE.FINDS_PATH;
				// pathList[0] has been reached, so pathIndex 1 makes SetCurPathPoint start the
				// segment from point 0 to point 1.
				pathIndex = 1;
				SetCurPathPoint();
			}
			break;
		case FIND_STATE.FINDS_PATH:
			if(MoveTraget())
			{
				// The last waypoint has been passed, so the final leg aims at wherever the target
				// is now.
				if (pathList.Count <= pathIndex)
				{
					findState = FIND_STATE.FINDS_FREE;
					originPos = transform.position;
					targetPos = trageter.transform.position;
					transform.forward = (targetPos - originPos).normalized;
					moveTime = Vector3.Distance(targetPos, originPos)/moveSpeed;
				}
				else
				{
					SetCurPathPoint();
				}
			}
			break;
		case FIND_STATE.FINDS_FREE:
			if(MoveTraget())findState = FIND_STATE.FINDS_WAIT;
			break;
		case FIND_STATE.FINDS_WAIT:
			// After one idle frame the route is recomputed from scratch, so a target that has
			// moved is followed.
			findState = FIND_STATE.FINDS_DEFAULT;
			break;
		}
	}
	void SetCurPathPoint()
	{
		// Both pathIndex-1 and pathIndex must be valid; otherwise the current segment is left
		// unchanged.
		if(0 < pathIndex && pathList.Count > pathIndex)
		{
			originPos = pathList[pathIndex-1];
			targetPos = pathList[pathIndex];
			transform.forward = (targetPos - originPos).normalized;
			moveTime = Vector3.Distance(targetPos, originPos)/moveSpeed;
			pathIndex++;
		}
	}
	void SetSinglePath(Vector3 target)
	{
		originPos = transform.position;
		targetPos = target;
		transform.forward = (targetPos - originPos).normalized;
		moveTime = Vector3.Distance(targetPos, originPos)/moveSpeed;
	}
	/// <summary>
	/// Adds frame time and interpolates from originPos to targetPos. On arrival it snaps and keeps
	/// the overshoot. Example: with moveTime 2 and lapsedTime 2.3, 0.3 carries into the next
	/// segment. A zero-length segment has moveTime 0 and completes at once.
	/// </summary>
	bool MoveTraget()
	{
		lapsedTime += Time.deltaTime;
		if (lapsedTime >= moveTime)
		{
			lapsedTime -= moveTime;
			transform.position = targetPos;
			return true;
		}
		transform.position = Vector3.Lerp(originPos, targetPos, lapsedTime / moveTime);
		return false;
	}
}
