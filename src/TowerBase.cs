/*
 * Holds an integer save ID for this object, -1 until SetTowerSaveID supplies one.
 */
using UnityEngine;

public class TowerBase : MonoBehaviour 
{	
	private int towerSaveID = -1;
	
	void Start () 
	{
	}
	
	void Update () 
	{}
	
	public	void    SetTowerSaveID(int saveID = -1)
	{
		towerSaveID = saveID;
	}
	
	public	int		GetTowerSaveIDFromBase()
	{
		return towerSaveID;
	}
}
