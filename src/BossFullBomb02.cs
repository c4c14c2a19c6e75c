/*
 * Lobs a bomb from this object's position to a random point around a set centre, marks the landing
 * spot, and explodes there after a short wait. Start picks the target and timing, and Update steps
 * through the states: 0 while flying, 1 while waiting, 2 when done. MoveToTarget animates the arc,
 * and DamageExplode hits the player if close. Call SetDuePosition and SetDamageValue before Start
 * runs, which for a fresh Instantiate means the same frame.
 */
using UnityEngine;

public class BossFullBomb02 : MonoBehaviour
{
	
	public GameObject prefabBomb;
	private GameObject bomb;
	public GameObject prefabBombSign;
	private GameObject bombSign;
	public GameObject prefabExplodeEffect;
	
	private float lapsedTime;
	private int bombState;
	private int damageValue;
	
	private Vector3 duePosition = new Vector3(0, 0, 0);
	
	public float landRange = 10.0f;
	private float upSpeed;
	public float flyAltitude = 5.0f;
	private float moveTime = 0.01f;
	private Vector3 bombOrigin = new Vector3(0, 0, 0);
	private Vector3 bombTarget = new Vector3(0, 0, 0);
	public float explodeWaitTime = 0.5f;
	public float explodeRange = 2.5f;
	
	public AudioClip explodeEffect;
	
	void Start()
	{
		if (prefabBomb)
		{
			bomb= Instantiate(prefabBomb, gameObject.transform.position, Quaternion.identity) as GameObject;
		}
		
		bombOrigin = transform.position;
		// The target lies up to landRange from duePosition, in a random whole-degree direction on
		// the horizontal plane.
		float dis = Random.Range(0.0f, landRange);
		Vector3 pos = new Vector3(dis, 0, 0);
		int angle = Random.Range(0, 360);
		Quaternion q = Quaternion.AngleAxis(angle, Vector3.up);
		bombTarget = duePosition + q * pos;
		bombOrigin = gameObject.transform.position;
		float length = Vector3.Distance(bombOrigin, bombTarget);
		// Flight time grows with distance, and upSpeed is chosen so the peak height equals
		// flyAltitude. For example, distance 10 gives moveTime 0.6 and upSpeed about 16.7, so at
		// 0.3 s the bomb is 5 units up.
		moveTime = length * 0.06f;
		upSpeed = flyAltitude * 2.0f/ moveTime;
		
		if (prefabBombSign)
		{
			bombSign = Instantiate(prefabBombSign, bombTarget, Quaternion.identity) as GameObject;
		}
	}
	
	void Update()
	{
		switch(bombState)
		{
		case 0:
			if (MoveToTarget())
			{
				bombState = 1;
				lapsedTime = 0.0f;
			}
			break;
		case 1:
			lapsedTime += Time.deltaTime;
			if (lapsedTime > explodeWaitTime)
			{
                if (bombSign) Destroy(bombSign);
                if (bomb) Destroy(bomb);

                if (explodeEffect && !GlobalUI.self.IsMapUI())
					NGUITools.PlaySound(explodeEffect, 1.0f);

                if (prefabExplodeEffect)
                {
                    GameObject effect = (GameObject)Instantiate(prefabExplodeEffect, bombTarget, Quaternion.identity);
					Destroy(effect, 3.0f);
				}
				DamageExplode();
				Destroy(gameObject);
				// State 2 has no case, so nothing more runs before the deferred Destroy removes
				// this object.
				bombState = 2;
				lapsedTime = 0.0f;
			}
			break;
		}
		
	}
	
	public void SetDuePosition(Vector3 pos)
	{
		duePosition = pos;
	}
	
	private bool MoveToTarget()
	{
		if (bomb)
		{
			lapsedTime += Time.deltaTime;
			if (lapsedTime >= moveTime)
			{
				bomb.transform.position = bombTarget;
				return true;
			}
			
			Vector3 groundPosition = Vector3.Lerp(bombOrigin, bombTarget, lapsedTime/ moveTime);
			float arcTime = lapsedTime;
			
			// After the midpoint the height counts down from the remaining time. This gives a
			// symmetric straight-line rise and fall that ends at ground level on the target.
			if (lapsedTime > moveTime * 0.5f)
			{
				arcTime = moveTime - lapsedTime;
			}
			
			float upOff = upSpeed * arcTime;
			bomb.transform.position = groundPosition + new Vector3(0, upOff, 0);
			
			return false;
		}

        // With no bomb object the flight is skipped and the wait starts at once.
        return true;
	}
	
	private void DamageExplode()
	{
		if (damageValue > 0)
		{			
			GameObject characterGo = GameObject.FindGameObjectWithTag("CURPLAYER");			
			// Distance is measured in 3D from the landing point, not from the bomb object.
			if (characterGo && Vector3.Distance(bombTarget, characterGo.transform.position) < explodeRange)
			{
				characterGo.GetComponent <HealthAI>().ChangeHealth(damageValue);
			}
		}
	}
	
	public void SetDamageValue(int value)
	{
		damageValue = value;
	}
}
