/*
 * Launches a pulse 22 units up from this object, holds it there for a second, then drops it over 2
 * s onto a marker. The marker is placed where the player stood when Start ran. Update steps
 * through states 0 to 4, and MoveToTarget does the straight-line moves. On landing, DamageExplode
 * applies damage that weakens with the player's distance from the marker, and no sound is played.
 */
using UnityEngine;

public class BossFullPulse05 : MonoBehaviour
{
	public GameObject prefabPulse;
	public GameObject prefabMissileSign;
	public GameObject prefabExplodeEffect;
	private GameObject missile;
	private GameObject missileSign;
	private float lapsedTime;
	private int missileState;
	private int damageValue;
	
	private Vector3 playerPosition = new Vector3(0, 0, 0);
	
	private float moveTime = 0.01f;
	private Vector3 missileOrigin = new Vector3(0, 0, 0);
	private Vector3 missileTarget = new Vector3(0, 0, 0);
	
	// Use this for initialization
	void Start () 
	{
		GameObject characterGo = GameObject.FindGameObjectWithTag("CURPLAYER");
		if (characterGo)
		{
			// The position is captured only once; without a player, the marker sits at the world
			// origin.
			playerPosition = characterGo.transform.position;
		}
		
		if (prefabMissileSign)
		{
			missileSign= Instantiate(prefabMissileSign, playerPosition, Quaternion.identity) as GameObject;
		}
		
		if (prefabPulse)
		{
			missile = Instantiate(prefabPulse, gameObject.transform.position, Quaternion.identity) as GameObject;
		}
		
		missileOrigin = transform.position;
		missileTarget = transform.position + new Vector3(0, 22, 0);
		moveTime = 0.5f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch(missileState)
		{
		case 0:
			// Uses this object's current position, so movement after Start shifts the climb.
			missileOrigin = transform.position;
			missileTarget = transform.position + new Vector3(0, 22, 0);
			missile.transform.forward = Vector3.up;
			moveTime = 0.5f;
			
			missileState = 1;
			lapsedTime = 0.0f;
			break;
		case 1:
			if (MoveToTarget())
			{
				missileState = 2;
				lapsedTime = 0.0f;
			}
			break;
		case 2:
			lapsedTime += Time.deltaTime;
			if (lapsedTime > 1.0f)
			{
				missileOrigin = missileSign.transform.position + new Vector3(0, 22, 0);
				missileTarget = missileSign.transform.position;
				missile.transform.forward = Vector3.down;
				// The descent takes four times as long as the 0.5 s climb.
				moveTime = 2.0f;
				
				missileState = 3;
				lapsedTime = 0.0f;
			}
			break;
		case 3:
			if (MoveToTarget())
			{
				missileState = 4;
				DamageExplode();
				Destroy(missileSign);
				Destroy(missile);
				Destroy(gameObject);
								
				if (prefabExplodeEffect)
				{
					// The effect appears 1.5 units above the landing point.
					GameObject effect = (GameObject)Instantiate(prefabExplodeEffect, missileTarget + new Vector3(0, 1.5f, 0), Quaternion.identity);	
					Destroy(effect, 3.0f);
				}
			}
			break;
		}
	}
	
	private bool MoveToTarget()
	{
		if (missile)
		{
			lapsedTime += Time.deltaTime;
			if (lapsedTime >= moveTime)
			{
				missile.transform.position = missileTarget;
				return true;
			}
			
			missile.transform.position = Vector3.Lerp(missileOrigin, missileTarget, lapsedTime/ moveTime);
			return false;
		}

		return true;
	}
	
	private void DamageExplode()
	{
		if (damageValue > 0)
		{			
			GameObject characterGo = GameObject.FindGameObjectWithTag("CURPLAYER");			
			if (characterGo)
			{
				float distance = Vector3.Distance(missileTarget, characterGo.transform.position);
				
				// Damage falls off linearly over 12 units and is truncated to an int. For example,
				// damageValue 20 at distance 3 gives 20 * 9 / 12 = 15, and beyond about 11.4 units
				// that value rounds down to 0.
				if (distance < 12.0f)
				{
					int falloffDamage = (int)(damageValue * (12.0f - distance)/ 12.0f);
					characterGo.GetComponent <HealthAI>().ChangeHealth(falloffDamage);
				}
			}
		}
	}
	
	public void SetDamageValue(int value)
	{
		// Scaled by 1.5 and truncated, before the falloff is applied.
		damageValue = (int)(value* 1.5f);
	}
}
