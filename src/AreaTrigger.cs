/*
 * Spawns NPCs at a repeating interval once its area has been entered. Start reads the enemy level
 * range from the Level table row for Global.currentSelectLevelID, and keeps 1 to 1 if that lookup
 * fails; TriggerEnter turns spawning on. From then on, Update spawns one NPC every cycleTime
 * seconds while Global.isRun is true.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AreaEnemyType
{
	public int tankType;
	public int starMin;
	public int starMax;
}

public class AreaTrigger : MonoBehaviour {
	private bool isAreaEnter;

	public GameObject prefabNPC;
	public GameObject prefabNPCP;

	public int gradeMin = 1;    //该区域敌人等级最低
	public int gradeMax = 6;    //该区域敌人等级最高

	private int enemyLevelMin = 1;  //敌人等级区间最低
	private int enemyLevelMax = 1;  //敌人等级区间最高

	public List<AreaEnemyType> enemyData = new List<AreaEnemyType>();
	public List<GameObject> enemyPoint = new List<GameObject>();

	private float cycleTime = 3.0f;
	/// <summary>
	/// Starting at cycleTime makes the first spawn happen on the first running frame after entry.
	/// </summary>
	private float lapsedTime = 3.0f;

	void Start ()
	{
		FAccess_Data accessData = null;
		if (FAccess_Loader.Handle().GetAccessData("Level", ref accessData) && accessData != null)
		{
			int rowIndex = Global.currentSelectLevelID;
			enemyLevelMin = accessData.GetAccessPropValue<int>(rowIndex, "EnemyLevelMin");
			enemyLevelMax = accessData.GetAccessPropValue<int>(rowIndex, "EnemyLevelMax");
		}
	}

	void Update ()
	{
		if (!Global.isRun)
			return;
		if (!isAreaEnter)
			return;

		lapsedTime += Time.deltaTime;
		if(lapsedTime >= cycleTime)
		{
			lapsedTime -= cycleTime;
			if(prefabNPC)
			{
				GameObject npcObj = Instantiate(prefabNPC,enemyPoint[0].transform.position,Quaternion.identity) as GameObject;
				// Random.Range excludes its int maximum, so the +1 lets enemyLevelMax be picked.
				int levelIndex = UnityEngine.Random.Range(enemyLevelMin,enemyLevelMax+1);
				int typeValue = UnityEngine.Random.Range(0,6);
				int nameID = UnityEngine.Random.Range(1,14);
				npcObj.GetComponent<RoleCreate>().SetPrefabNPC(prefabNPCP,levelIndex,nameID+170000,typeValue);
			}
		}
	}
	
	public void TriggerEnter()
	{
		isAreaEnter = true;
	}
}
