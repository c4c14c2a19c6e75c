using UnityEngine;

/// <summary>
/// Tower slot view of AssembleUI and PopTowerBagUI: icon, quality frame and new mark; a tap selects
/// the tower on whichever of the two screens the root carries.
/// </summary>
public class TowerItem : MonoBehaviour
{
	GameObject viewRootPage;
	int towerIndex;		//index in Global.currentTowerList

	public UISprite itemSprite;
	public UISprite qualitySprite;
	public UISprite selectSprite;
	public GameObject itemTips;

	public void SetInfo(GameObject viewRoot, int towerListIndex, int uiIndex, string spriteName, string qualityName, bool isNew)
	{
		viewRootPage = viewRoot;
		towerIndex = towerListIndex;

		if(itemSprite){
			itemSprite.spriteName = spriteName;
		}
		if(qualitySprite){
			qualitySprite.spriteName = qualityName;
		}
		if(itemTips){
			itemTips.SetActive(isNew);
		}
	}

	public void SetSelectSprite(bool isVisible)
	{
		if(selectSprite){
			selectSprite.enabled = isVisible;
		}
	}

	void SelectSelf()
	{
		if (viewRootPage && viewRootPage.GetComponent<AssembleUI>()){
			viewRootPage.GetComponent<AssembleUI>().SetSelectTowerIndex(towerIndex);
		}

		if (viewRootPage && viewRootPage.GetComponent<PopTowerBagUI>()){
			viewRootPage.GetComponent<PopTowerBagUI>().PlaceTower(towerIndex);
		}
	}
}
