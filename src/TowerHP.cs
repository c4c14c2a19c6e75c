/*
 * Keeps a health value that ChangeHealth lowers by non-negative damage, never letting it drop
 * below zero.
 */
using UnityEngine;

public class TowerHP : MonoBehaviour {
	private int towerHealth = 100;
	
	void Start () {
	
	}

	void Update () {

	}

	public void ChangeHealth(int damage)
    {
		if (damage < 0)
			return;
		towerHealth -= damage;
		if (towerHealth < 0)
			towerHealth = 0;
	}
}
