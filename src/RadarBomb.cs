/*
 * Spins a radar part and calls in one bomber per turn. The rotation rate covers 2π every
 * rotateTime seconds, and each time lapsedTime wraps past rotateTime it spawns an EnemyBomber
 * aimed at the CURPLAYER object's position, or at the world origin if there is none.
 */
using UnityEngine;

public class RadarBomb : MonoBehaviour 
{	
	public GameObject radarRotate;
	
	private float rotateSpeed;
	public float rotateTime = 3;
	
	private float lapsedTime;
	
	public GameObject prefabEnemyBomber;
	public float bombDamageValue = 0.1f;
	public float bombRange = 2.5f;
	
	// Use this for initialization
	void Start () 
	{	
		rotateSpeed = Mathf.PI*2/rotateTime;
		
		// A random starting phase, applied to the radar too, so several radars stay out of step.
		lapsedTime = Random.Range(0,rotateTime);
		
		if (radarRotate)
		{
			radarRotate.transform.RotateAround(Vector3.up,rotateSpeed*lapsedTime);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!Global.isRun)
		{
			return;
		}
		
		if (radarRotate)
		{
			radarRotate.transform.RotateAround(Vector3.up,Time.deltaTime*rotateSpeed);
		}
		
		lapsedTime += Time.deltaTime;
		
		if (lapsedTime > rotateTime)
		{
			lapsedTime -= rotateTime;
			
	 		if (prefabEnemyBomber)
	 		{
				GameObject player = GameObject.FindGameObjectWithTag("CURPLAYER");
				Vector3 targetPos = Vector3.zero;
				if (player)
				{
					targetPos = player.transform.position;
				}
				
				GameObject bomber = Instantiate(prefabEnemyBomber,Vector3.zero,Quaternion.identity) as GameObject;
				bomber.GetComponent<EnemyBomber>().SetBomberInfo(targetPos,bombDamageValue,bombRange);
			}
		}
	}
}
