/*
 * Drops a missile on the spot where the player stood at spawn time. It rises 22 units above this
 * object, hangs for a second, then falls onto a marker placed at that spot and explodes. Start
 * records the player position and spawns the marker and missile, Update steps through states 0 to
 * 4, and MoveToTarget does the straight-line moves. Damage lands only if the player is within 1
 * unit of the marker when the missile arrives.
 */
using UnityEngine;

public class BossFullMissle01 : MonoBehaviour
{
	
	public GameObject prefabMissile;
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
	
	public AudioClip explodeEffect;
	
	// Use this for initialization
	void Start () 
	{
		GameObject characterGo = GameObject.FindGameObjectWithTag("CURPLAYER");
		if (characterGo)
		{
			// Without a player, the marker is placed at the world origin.
			playerPosition = characterGo.transform.position;
		}
		
		if (prefabMissileSign)
		{
			missileSign= Instantiate(prefabMissileSign, playerPosition, Quaternion.identity) as GameObject;
		}
		
		if (prefabMissile)
		{
			missile = Instantiate(prefabMissile, gameObject.transform.position, Quaternion.identity) as GameObject;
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
			// Uses this object's current position, so any movement after Start shifts the climb.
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
				// The drop starts 22 units straight above the marker and lands on it in 0.5 s. The
				// marker stays fixed, so the player has about 2 s to move away.
				missileOrigin = missileSign.transform.position + new Vector3(0, 22, 0);
				missileTarget = missileSign.transform.position;
				missile.transform.forward = Vector3.down;
				moveTime = 0.5f;
				
				missileState = 3;
				lapsedTime = 0.0f;
			}
			break;
		case 3:
			if (MoveToTarget())
			{
				missileState = 4;
				DamageExplode();
				// Destroy takes effect at the end of the frame, so the sound and effect below
				// still run.
				Destroy(missileSign);
				Destroy(missile);
				Destroy(gameObject);
				
				if (explodeEffect && !GlobalUI.self.IsMapUI())
					NGUITools.PlaySound(explodeEffect, 1.0f);

                if (prefabExplodeEffect)
                {
                    GameObject effect = (GameObject)Instantiate(prefabExplodeEffect, missileTarget, Quaternion.identity);

                    // On the map screen the effect is still shown, but its own audio source is
                    // switched off, just as the sound above is skipped.
                    if (GlobalUI.self.IsMapUI() && effect && effect.GetComponent<AudioSource>() != null) effect.GetComponent<AudioSource>().enabled = false;
					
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
			if (characterGo && Vector3.Distance(missileTarget, characterGo.transform.position) < 1.0f)
			{
				characterGo.GetComponent <HealthAI>().ChangeHealth(damageValue);
			}
		}
	}
	
	public void SetDamageValue(int value)
	{
		// Damage is scaled by 1.5 and truncated; for example, 7 becomes 10.
		damageValue = (int)(value* 1.5f);
	}
}
