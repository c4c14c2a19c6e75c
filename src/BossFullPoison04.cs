/*
 * Spawns a poison cloud that damages the player once at start and then once per second, inside a
 * square area that widens over time. The cloud and this object are removed after existTime
 * seconds.
 */
using UnityEngine;

public class BossFullPoison04 : MonoBehaviour
{
    public GameObject prefabPoisonCloud;
	private GameObject poisonCloud;
	
	private float lapsedTime;
	public float existTime = 5.0f;
	
	private float spreadLapsedTime;
	public float spreadSpeed = 1.5f;
	private float spreadTime = 5.0f;
	public float currentDistance = 1.25f;

	
	private int damageValue;
	
	void Start()
	{
		if (prefabPoisonCloud)
		{
			poisonCloud = Instantiate(prefabPoisonCloud, transform.position, Quaternion.identity) as GameObject;
		}
		
		// The damage value must be set before Start runs for this first tick to count.
		ChangeHealth();
	}
	
	void Update()
	{
		lapsedTime += Time.deltaTime;
		if (lapsedTime > existTime)
		{
			if (poisonCloud)
			{
				Destroy(poisonCloud);
			}
			Destroy(gameObject);
			return;
		}
		
		spreadLapsedTime += Time.deltaTime;
		if (spreadLapsedTime > 1.0f)
		{
			// Subtracting keeps any overshoot, so ticks stay on one-second steps. With the
			// defaults the half-width goes 1.25, 2.75, 4.25 and so on.
			spreadLapsedTime = spreadLapsedTime - 1.0f;
			currentDistance += spreadSpeed;
			ChangeHealth();
		}
	}
	
	public void SetExistTime(float timeValue)
	{
		
	}
		
	public void SetDamageValue(int value)
	{
		damageValue = value;
	}
		
	private void ChangeHealth()
	{
		if (damageValue > 0)
		{			
			GameObject characterGo = GameObject.FindGameObjectWithTag("CURPLAYER");			
			if (characterGo)
			{
				// The check is a square on x and z only; height is ignored.
				if (Mathf.Abs(transform.position.x - characterGo.transform.position.x) < currentDistance)
				{
					if (Mathf.Abs(transform.position.z - characterGo.transform.position.z) < currentDistance)
					{
						characterGo.GetComponent <HealthAI>().ChangeHealth(damageValue);
					}
				}
			}
		}
	}
}
