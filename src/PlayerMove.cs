/*
 * Moves a vehicle-like character each frame from the on-screen joystick or the WASD keys. It runs
 * only while Global.isRun is set, and, if a RoleData is attached, only once its isCreate is true.
 * The dominant input axis sets the facing, and the other axis is kept as a side vector. Three
 * forward raycasts decide whether to move ahead; if the way is blocked, two side raycasts decide
 * whether to slide along the side vector instead. Every move also animates textures, bobbing parts
 * and wheels through MoveTexturUV. AddSpeed starts a timed speed boost that Update counts down.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerMove : MonoBehaviour
{
	private float moveLenght;
	/// <summary>
	/// Units per second before the equipment bonus (useSpeed times 0.25) and any boost are added.
	/// </summary>
	private float baseMoveSpeed = 4;
    private GameObject joystick;

	private Vector2 moveVector;
	public GameObject texturUVObject;
	private float UVLapsedTime;
	public GameObject wheel01;
	public GameObject wheel02;
	public GameObject moveObject;
	private Vector3 moveLocalOrigin;

	//增加/跑动/刹车/  动作控制		
	private float moveLapsedTime;
	
	//前大灯 转动灯光	
	public GameObject moveOb02;
	private Vector3 moveOb02Origin;
	//车行驶 拖尾效果
	private List<GameObject> trackList = new List<GameObject>();
	//车行驶 轮子效果 跟随轮子自动滚动的
	private List<GameObject> tireList = new List<GameObject>();
	
	//处理加速时间和状态	
	private float buffLapsedTime;
	private bool isSpeedUp;
	
	private float addSpeedValue;
	
	//加速特效预制
	public GameObject prefabSpeedEffect;
	//加速特效
	private GameObject speedEffect;

	public GameObject rayLeft;
	public GameObject rayMiddle;
	public GameObject rayRight;

	private bool leftColor = false;
	private bool middleColor = false;
	private bool rightColor = false;

    //当左右移动时，判断左右端是否有障碍
    public GameObject raySideHead;
    public GameObject raySidePart;
    public GameObject raySideTail;

    /// <summary>
    /// The minor input axis, used to slide sideways when the path ahead is blocked.
    /// </summary>
    private Vector3 secondVector;

    /// <summary>
    /// Scales only the debug ray lines; at 1 they match the length of the movement raycasts.
    /// </summary>
    private float fValue = 1;

    void Start()
    {
        joystick = GameObject.FindGameObjectWithTag("JOYSTICK");

		if (moveObject) {
			moveLocalOrigin = moveObject.transform.localPosition;
		}

		if (moveOb02) {
			moveOb02Origin = moveOb02.transform.localPosition;
		}
    }


    void Update()
    {
        if (!Global.isRun)
        {
            return;
        }

        if (GetComponent<RoleData>() && GetComponent<RoleData>().isCreate == false)
        {
            return;
        }

	    if (joystick) {
			// The joystick is read first. A held key overrides it, and only one key counts, with
			// priority A, D, W, S.
			moveVector = joystick.GetComponentInChildren<Joystick> ().position;
		}

		if (Input.GetKey (KeyCode.A)) {
			moveVector = new Vector2 (-1, 0);
		} else if( Input.GetKey (KeyCode.D) ) {
			moveVector = new Vector2 (1, 0f);
		} else if (Input.GetKey (KeyCode.W)) {
			moveVector = new Vector2 (0, 1);
		} else if( Input.GetKey (KeyCode.S) ) {
			moveVector = new Vector2 (0, -1);
		}
		
		// Dead zone: an input length below 0.1 (squared 0.01) counts as no input.
		if(Vector2.SqrMagnitude(moveVector) < 0.01f)
		{
			moveVector = Vector2.zero;
		}
		
		
		//角色转向
		if (Mathf.Abs (moveVector.x) > Mathf.Abs (moveVector.y)) {
			// Facing snaps to a world axis. For example, input (0.8, 0.3) lets x dominate, so
			// forward points along +x and secondVector becomes (0, 0, 0.3). When |x| equals |y|,
			// neither branch runs and the previous facing and secondVector stay.
			gameObject.transform.forward = new Vector3 (moveVector.x, 0, 0);
            secondVector = new Vector3(0, 0, moveVector.y);
		} else if (Mathf.Abs (moveVector.x) < Mathf.Abs (moveVector.y)) {
			gameObject.transform.forward = new Vector3 (0, 0, moveVector.y);
            secondVector = new Vector3(moveVector.x, 0, 0);
		}

        //辅助实时处理移动问题
        Global.outString = (baseMoveSpeed + Global.useEquipData.useSpeed*0.25f + addSpeedValue).ToString();

        if (Vector3.Magnitude(new Vector3(moveVector.x, 0, moveVector.y)) > 0.1f)
		{
            bool isCross = false;

			leftColor = false;
			rightColor = false;

            // With useSpeed 4 and no boost the speed is 4 + 1 + 0 = 5 units per second, multiplied
            // by deltaTime for this frame's step.
            moveLenght = (baseMoveSpeed + Global.useEquipData.useSpeed * 0.25f + addSpeedValue) * Time.deltaTime;

			// The rays are as long as this frame's step. The first hit among left, right and
			// middle marks the path as blocked; isCross is set only when none of them hits.
			if (Physics.Raycast(rayLeft.transform.position, transform.forward, moveLenght))
			{
				leftColor = true;
			}
			else if (Physics.Raycast(rayRight.transform.position, transform.forward, moveLenght))
			{
				rightColor = true;
			}
			else if (Physics.Raycast(rayMiddle.transform.position, transform.forward, moveLenght))
			{
				middleColor = true;
			}
            else
            {
                isCross = true;
            }

			if(leftColor)
			{
				// Debug.DrawLine shows only in the editor Scene view; red marks a ray that hit.
				Debug.DrawLine(rayLeft.transform.position, rayLeft.transform.position + transform.forward*moveLenght*fValue, Color.red);
			}
			else 
			{
				Debug.DrawLine(rayLeft.transform.position, rayLeft.transform.position + transform.forward*moveLenght*fValue);
			}
			
			if(rightColor)
			{
				Debug.DrawLine(rayRight.transform.position, rayRight.transform.position + transform.forward*moveLenght*fValue, Color.red);
			}
			else 
			{
				Debug.DrawLine(rayRight.transform.position, rayRight.transform.position + transform.forward*moveLenght*fValue);
			}
			
            if (isCross)
            {
                transform.position += transform.forward * moveLenght;
                MoveTexturUV();
            }
            else
            {
                //如果前方有障碍，并且侧向没有障碍物，才能沿侧向通过
                if (!Physics.Raycast(raySideHead.transform.position + secondVector.normalized * 1.0f, secondVector, moveLenght)
                    && !Physics.Raycast(raySideTail.transform.position + secondVector.normalized * 1.0f, secondVector, moveLenght))
                {
                    transform.position += secondVector * moveLenght;
                    MoveTexturUV();
                }
            }
			
		}

		if (isSpeedUp) {
			// Counts boost time and reports it to the UI every frame while the boost lasts.
			buffLapsedTime += Time.deltaTime;
            
			GlobalUI.self.SetSpeedBuff(buffLapsedTime);
            
			// Once elapsed time passes Global.addSpeedTime, the bonus drops to zero and the effect
			// object is destroyed.
			if(buffLapsedTime > Global.addSpeedTime)
			{
				isSpeedUp = false;
				addSpeedValue = 0;
				Destroy(speedEffect);
			}
		}
    }
        
	public void AddTrackObject(List<GameObject> lTrackList)
	{
		// Copies the entries into this list, replacing earlier ones, so later changes to the
		// caller's list have no effect here.
		trackList.Clear ();
		foreach (GameObject item in lTrackList) {
			trackList.Add(item);
		}
	}
    
	public void AddTireObject(List<GameObject> lTireList)
	{
		tireList.Clear ();
		foreach (GameObject item in lTireList) {
			tireList.Add(item);
		}
	}
    
	private void MoveTexturUV()
	{
		// Counts down and wraps by adding 1 when it drops below zero. For example, 0.01 minus 0.02
		// gives -0.01, which becomes 0.99. It only advances on frames when the character moved.
		UVLapsedTime -= Time.deltaTime;
		if (UVLapsedTime < 0) {
			UVLapsedTime ++;
		}
        
		if (texturUVObject) {
			texturUVObject.renderer.material.SetTextureOffset("_MainTex", new Vector2(UVLapsedTime, 0));
		}
        
		if (trackList.Count > 0) {
			foreach (GameObject item in trackList) {
				item.renderer.material.SetTextureOffset("_MainTex", new Vector2(UVLapsedTime, 0));
			}
		}
        
		moveLapsedTime += Time.deltaTime;
		// Toggles between 0 and 1 every 0.1 s of movement: 0.25 gives 2 % 2 = 0, and 0.35 gives 3
		// % 2 = 1. The parts sit 0.05 higher on the odd steps.
		int moveCnt = (int)(moveLapsedTime * 10) % 2;
        
		if (moveObject) {
			moveObject.transform.localPosition = moveLocalOrigin + new Vector3(0, moveCnt * 0.05f, 0);
		}
		
		if (moveOb02) {
			moveOb02.transform.localPosition = moveOb02Origin + new Vector3(0, moveCnt * 0.05f, 0);
		}
        
        
		if (wheel01) {
			// Spins at 500 degrees per second around the local x axis.
			wheel01.transform.Rotate (Time.deltaTime * 500,0,0);
		}
        
		if (wheel02) {
			wheel02.transform.Rotate (Time.deltaTime * 500,0,0);
		}
        
		if (tireList.Count > 0) {
			foreach (GameObject item in tireList) {
				item.transform.Rotate (Time.deltaTime * 500,0,0);
			}
		}
        
	}

	public void AddSpeed(float value)
	{
		// The effect is created only when no boost is active. A second call during a boost
		// restarts the timer and replaces the bonus, but keeps the existing effect.
		if (prefabSpeedEffect && isSpeedUp == false) {
			Vector3 offset = new Vector3(0, 0, -0.25f);
			// The offset is rotated by the character's rotation so the effect sits 0.25 behind it,
			// and parenting makes it follow.
			speedEffect = Instantiate(prefabSpeedEffect, transform.position + transform.rotation * offset, Quaternion.identity) as GameObject;
			speedEffect.transform.parent = transform;
		}

		buffLapsedTime = 0;
		isSpeedUp = true;

		addSpeedValue = value;			
	}
}
