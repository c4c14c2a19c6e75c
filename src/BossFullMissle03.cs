/*
 * A homing missile that turns toward the player every frame and moves at a fixed speed. It blows
 * up on the first tagged collider it enters, or after flying flyLengthMax units. Start and Update
 * aim it, OnTriggerEnter applies damage by tag, and FlashEffect spawns the explosion at the
 * missile's own position.
 */
using UnityEngine;

public class BossFullMissle03 : MonoBehaviour
{
	
	public GameObject prefabExplodeEffect;
	private float lapsedLength;
	private float lapsedTime;
	private int missileState;
	private int damageValue;
	
	private GameObject playerTarget;
	
	public float flyLengthMax = 25.0f;
	private float speed = 8.0f;
	
	private float moveTime = 0.01f;
	private Vector3 missileOrigin = new Vector3(0, 0, 0);
	private Vector3 missileTarget = new Vector3(0, 0, 0);
	
	private Vector3 hightOffset = new Vector3(0, 0, 0);
	
	void Start()
	{
		// Aim is taken from a point lowered by the launch height, so the missile keeps its height
		// offset. For example, launched at y 3 toward a player at y 0, the aim point sits at y 0,
		// forward stays flat and the missile flies on at y 3.
		hightOffset = new Vector3(0, -transform.position.y, 0);
		GameObject characterGo = GameObject.FindGameObjectWithTag("CURPLAYER");
		if (characterGo)
		{
			transform.forward = Vector3.Normalize(characterGo.transform.position - (transform.position + hightOffset));
		}
	}
	
	void Update()
	{
		if (playerTarget == null)
		{
			// The player is looked up again each frame until found.
			playerTarget = GameObject.FindGameObjectWithTag("CURPLAYER");
		}
		
		if (playerTarget)
		{
			transform.forward = Vector3.Normalize(playerTarget.transform.position - (transform.position + hightOffset));
		}		
		
		transform.position = transform.position + transform.forward * speed * Time.deltaTime;
		lapsedLength += speed * Time.deltaTime;
		
		// With speed 8 and the default 25, the flight ends after about 3.1 s.
		if (lapsedLength > flyLengthMax)
		{			
			FlashEffect(gameObject);
			Destroy(gameObject);
		}
	}
	
	public void SetDamageValue(int value)
	{
		damageValue = value;
	}
	
	void OnTriggerEnter(Collider other) 
	{
		if (other.tag == "DESTROY") //目标
		{
			// Targets tagged DESTROY use Health, while the other damaged tags use HealthAI.
			other.GetComponent<Health>().ChangeHealth(damageValue);
			FlashEffect(other.gameObject);
			Destroy(gameObject);
		}
		
		if (other.tag == "UNDESTROY") //非破坏障碍
		{
			FlashEffect(other.gameObject);
			Destroy(gameObject);
		}
		
		if (other.tag == "CURPLAYER") //玩家
		{
			other.GetComponent<HealthAI>().ChangeHealth(damageValue);
			FlashEffect(other.gameObject);
			Destroy(gameObject);
		}
		
		if (other.tag == "ROADBLOCK")
		{
			other.GetComponent<HealthAI>().ChangeHealth(damageValue);
			FlashEffect(other.gameObject);
			Destroy(gameObject);
		}
	}
	
	private void FlashEffect(GameObject gos)
	{
        if (prefabExplodeEffect)
        {
            GameObject effect = (GameObject)Instantiate(prefabExplodeEffect, transform.position, Quaternion.identity);
			Destroy(effect, 3.0f);
		}
	}
}
