using UnityEngine;

public class BuildHealth : MonoBehaviour
{
	public int health = 100;
	private bool destroy = false;
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	/// <summary>
	/// After destruction, all damage is ignored. Zero or negative damage leaves health unchanged.
	/// Health is clamped at 0.
	/// </summary>
	public void ChangeHealth(int damage)
	{
		if (destroy)
			return;
		
		if (damage > 0)
			health -= damage;
		
		if (health <= 0)
		{
			health = 0;
			destroy = true;
		}
	}
	
	public bool IsDestroy()
	{
		return destroy;
	}
}
