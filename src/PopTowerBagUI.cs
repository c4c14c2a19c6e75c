using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tower bag popped over the game screen for one TowerBase: lists the assembled towers that are neither
/// standing nor destroyed; choosing one builds it on the base and closes the bag.
/// </summary>
public class PopTowerBagUI : MonoBehaviour
{
	public GameObject towerListRoot;
	public GameObject prefabTower;						//TowerItem cell
	//tower prefabs, picked like AssembleUI's previews by the last digit of the tower ID
	public List<GameObject> prefabTowerList = new List<GameObject>();

	private GameObject towerBase;
	private FAccess_Data towerAccessData = null;

	public void SetTowerBase(GameObject baseObject)
	{
		towerBase = baseObject;
		FAccess_Loader.Handle().GetAccessData("Tower", ref towerAccessData);

		// A base whose tower still stands takes no other.
		if(IsTowerStanding(towerBase.GetComponent<TowerBase>().GetTowerSaveIDFromBase()))
		{
			CloseAction();
			return;
		}

		int uiIndex = 0;
		for(int i = 0; i < Global.currentTowerList.Count; i++)
		{
			int itemID = Global.currentTowerList[i].itemID;
			if(Global.currentTowerList[i].isDamage || IsTowerStanding(Global.currentTowerList[i].saveID) || !towerListRoot || !prefabTower)
				continue;
			string itemRes = string.Empty;
			string itemQualityStr = string.Empty;
			if(towerAccessData != null)
			{
				itemRes = towerAccessData.GetAccessPropValue<string>(itemID, "Res");
				itemQualityStr = "Quality" + towerAccessData.GetAccessPropValue<int>(itemID, "Quality").ToString().PadLeft(2, '0');
			}
			GameObject item = NGUITools.AddChild(towerListRoot, prefabTower);
			item.GetComponent<TowerItem>().SetInfo(gameObject, i, uiIndex, itemRes, itemQualityStr, false);
			item.transform.localPosition = new Vector3(-225 + 100 * uiIndex, 0.0f, 0.0f);
			uiIndex++;
		}
	}

	//called by the chosen TowerItem
	public void PlaceTower(int towerIndex)
	{
		if(towerAccessData == null)
			return;
		int itemID = Global.currentTowerList[towerIndex].itemID;
		int level = Global.currentTowerList[towerIndex].enchantlvl;
		int saveID = Global.currentTowerList[towerIndex].saveID;
		int index = itemID % 10 - 1;
		if(index >= 0 && index < prefabTowerList.Count && towerBase)
		{
			GameObject tower = Instantiate(prefabTowerList[index], towerBase.transform.position, Quaternion.identity) as GameObject;
			towerBase.GetComponent<TowerBase>().SetTowerSaveID(saveID);
			// Level values as AssembleUI shows them: base + level * per-level step.
			int health = towerAccessData.GetAccessPropValue<int>(itemID, "Health") + level * towerAccessData.GetAccessPropValue<int>(itemID, "FHealth");
			float range = towerAccessData.GetAccessPropValue<float>(itemID, "HurtRange") + level * towerAccessData.GetAccessPropValue<float>(itemID, "FHurtRange");
			tower.GetComponent<HealthAI>().SetSaveID(saveID);
			tower.GetComponent<HealthAI>().SetTowerHealth(health, health);
			tower.GetComponent<TowerFire>().SetTowerFireData(new BulletData(), range);
		}
		CloseAction();
	}

	bool IsTowerStanding(int saveID)
	{
		foreach(GameObject item in GameObject.FindGameObjectsWithTag("TOWER"))
		{
			if(saveID != -1 && item.GetComponent<HealthAI>() && item.GetComponent<HealthAI>().GetSaveID() == saveID)
				return true;
		}
		return false;
	}

	void CloseAction()
	{
		NGUITools.Destroy(gameObject);
	}
}
