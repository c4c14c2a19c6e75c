/*
 * Acts as a spawn marker: it plays an effect and waits delayTime seconds of running game time. It
 * then instantiates the NPC prefab set through SetPrefabNPC with the stored stats and destroys
 * itself.
 */
using UnityEngine;

public class RoleCreate : MonoBehaviour {
	private GameObject prefabNPC;
	public GameObject createEffect;
	public float effectTime = 1f;
	public float delayTime = 1f;
	private float lapsedTime = 0f;
	private int level = 0;
	private int rankLevel = 0;
	private int propertyID = 0;
	private int roleHealth = 0;
	private int roleExp = 0;
	private int roleAttack = 0;
	// Use this for initialization
	void Start () {
		if(createEffect) {
			GameObject go = Instantiate(createEffect, transform.position, Quaternion.identity) as GameObject;
			Destroy(go, effectTime);
		}
	}
	
	void Update () {
		if(!Global.isRun) {
			return;
		}
		lapsedTime += Time.deltaTime;
		if(lapsedTime > delayTime) {
			// With no prefab set, the marker still destroys itself, without spawning anything.
			if(prefabNPC)
			{
				GameObject go = Instantiate(prefabNPC, transform.position, Quaternion.identity) as GameObject;
				go.GetComponent<HealthAI>().SetHealth(roleHealth, roleExp);
				go.GetComponent<HealthAI>().roleLevel = level;
				// Rank is stored one higher than given, e.g. 0 becomes 1.
				go.GetComponent<HealthAI>().roleRank = rankLevel + 1;
				go.GetComponent<FireAI>().hurtValue = roleAttack;
			}
			Destroy(gameObject);
		}
	}
	//=============================================
	public void SetPrefabNPC(GameObject prefab, int roleLevel, int roleID, int rank) {
		prefabNPC = prefab;
		level = roleLevel;
		propertyID = roleID;
		rankLevel = rank;
	}
	public void SetPrefabNPC(GameObject prefab, int roleLevel, int rank, int health, int exp, int attack) {
		prefabNPC = prefab;
		level = roleLevel;
		rankLevel = rank;
		roleHealth = health;
		roleExp = exp;
		roleAttack = attack;
	}
}
