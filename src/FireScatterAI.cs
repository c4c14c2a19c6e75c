/*
 * Fires a fan of bullets on a fixed timer. Every cooldownTime seconds it spawns shootNum bullets,
 * spaced fireAngle degrees apart about world up and centred on the object's forward, or on
 * towerTop's forward when isRoate is set. In that rotating case towerTop turns by rotateAngel
 * after each volley, so successive fans point in different directions.
 */
using UnityEngine;

public class FireScatterAI : MonoBehaviour 
{
	public GameObject prefabBullet;
	
	private	float	lapsedTime;
	public int damageValue = 0;
	
	// 面数
	public int shootNum = 16;
	public float fireAngle = 10;
	
	private	Vector3 subcannonsOffset = new Vector3(0,1.2f,0);
	
	public float cooldownTime = 2;
	public GameObject towerTop;
	public BulletData fireBulletData = new BulletData();
	public bool isRoate = false;
	public float rotateAngel = 0.7853982f;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!Global.isRun)
		{
			return;
		}
		
		// A freeze, an uncreated role or the frozen buff pauses the timer as well, so volleys do
		// not pile up.
		if (GetComponent<MoveAI>() && GetComponent<MoveAI>().GetFreezeState())
		{
			return;
		}
		
		if (GetComponent<RoleData>())
		{
			if (!GetComponent<RoleData>().isCreate || GetComponent<RoleData>().bulletBuffArry[(int)Bullet.BULLET_TYPE.BULLETT_FROZEN])
			{
				return;
			}
		}
		
		lapsedTime += Time.deltaTime;

		if (lapsedTime > cooldownTime)
		{
			lapsedTime -= cooldownTime;
			
			if (prefabBullet)
			{
				for(int i = 0; i < shootNum; i ++)
				{					
					GameObject bullet = Instantiate(prefabBullet,
						transform.position + subcannonsOffset,
						Quaternion.identity) as GameObject;
					
					// The angles run from +(shootNum-1)/2 steps down to the mirror value; 16
					// bullets at 10 degrees span 75 to -75.
					Quaternion localQuaternion = Quaternion.AngleAxis(fireAngle*(shootNum - 1)*0.5f - i*fireAngle,Vector3.up);
					
					if (isRoate && towerTop)
					{
						bullet.transform.forward = localQuaternion*towerTop.transform.forward;
					}
					else
					{
						bullet.transform.forward = localQuaternion*transform.forward;
					}
					
					
					
					// Each bullet lives 2 s and moves at speed 8 along its own forward direction.
					bullet.GetComponent<Bullet>().removSelfTime = 2;
					bullet.GetComponent<Bullet>().SetDamageValue(damageValue);
					bullet.GetComponent<Bullet>().SetBulletData(bullet.transform.forward*8,fireBulletData);
					bullet.GetComponent<Bullet>().SetBulletLength(20);
				}
				
				if (isRoate && towerTop)
				{
					towerTop.transform.RotateAround(Vector3.up,rotateAngel);
				}
			}
		}
	}
	
	public void SetDamageValue(int value)
	{
		damageValue = value;
	}
}
