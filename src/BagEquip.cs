/*
 * Drives one bag slot in a grid. SetInfo stores the slot's bag index, UI index and owning page,
 * and fills in its icon, quality frame, new tag, stack count and recommend mark. Each frame,
 * Update shows the highlight objects only while the slot's world y lies between -0.2 and 0.5, and
 * blinks the selection sprites while the slot is selected. SelectSelf passes the stored indices to
 * whichever of DepotUI or AssembleUI is on the page.
 */
using UnityEngine;

public class BagEquip : MonoBehaviour {
	
	public GameObject lObj;
    public GameObject lObjC;
	
	GameObject viewRootPage;//判断容器的界面(合成 or 装备界面):
	int bagIndex; //此装备项在背包数据类中的下标索引；
	int itemID;
	int bagUIIndex;
	
	public UISprite itemSprite;
	public UISprite qualitySprite;
	public UISprite[] selectSprite;
	public TweenAlpha[] selectSpriteA;
	public GameObject itemTips;
	public UILabel itemCountLabel;
	public GameObject itemRecommend;///装备推荐标记:
	
	Transform		thisTrans;

	private float blinkLapsedTime = 0f;
	
	void Start () {
		thisTrans = transform;
	}
	void Update () {
		///传说白色闪光:
		if(lObj!=null){
			// lObj lights only for the Quality05 frame and only inside the y band; any other
			// quality hides it whatever the position.
			if(qualitySprite.spriteName=="Quality05"){
				if(thisTrans.position.y<0.5f && thisTrans.position.y>-0.2f){
					lObj.SetActive(true);
				}else{
					lObj.SetActive(false);
				}
			}else{
				lObj.SetActive(false);
			}
		}
        if (lObjC != null)
        {
            if (thisTrans.position.y < 0.5f && thisTrans.position.y > -0.2f)
            {
                lObjC.SetActive(true);
            }
            else
            {
                lObjC.SetActive(false);
            }
        }
		
		// Blink runs only while selectSprite[0] is enabled; blinkLapsedTime keeps its value while deselected, so
		// the first toggle after reselecting can come early.
		if (selectSprite.Length > 0)
        {
            if (selectSprite[0].enabled)
            {
                blinkLapsedTime += Time.deltaTime;
                // With 0.5 s steps, both tweens flip about twice a second, so one full on/off
                // cycle takes about one second.
                if (blinkLapsedTime > 0.5)
                {
                    blinkLapsedTime = 0;
                    selectSpriteA[0].Toggle();
                    selectSpriteA[1].Toggle();
                }
            }
        }
	}
	
	public void SetInfo(GameObject viewPortRoot, int itemBagIndex, int uiIndex, string spriteName, string qualityName, bool isNew = false, int itemCount = 0, bool isReplace = false){
		viewRootPage = viewPortRoot;
		bagIndex = itemBagIndex;
		bagUIIndex = uiIndex;
		
		if(itemSprite){
			itemSprite.spriteName = spriteName;
		}
		if(qualitySprite){
			qualitySprite.spriteName = qualityName;
		}
		if(itemTips){
			itemTips.SetActive(isNew);
		}
		if(itemCountLabel){/// 叠装数量
			// A count of 0 or 1 leaves the label empty, so only stacks of two or more show a
			// number.
			if(itemCount > 1){
				itemCountLabel.text = itemCount.ToString();
			}else{
				itemCountLabel.text = string.Empty;
			}
		}
		if(itemRecommend){
			itemRecommend.SetActive(isReplace);
		}
	}
	
	public void SetSelectSprite(bool isVisible){
		// Indices 0 and 1 are both written, so a non-empty array needs at least two entries;
		// enabling index 0 here is what starts Update's blink.
		if(selectSprite.Length > 0){
			if(isVisible == true){
				selectSprite[0].enabled = true;
				selectSprite[1].enabled = true;
			}else{
				selectSprite[0].enabled = false;
				selectSprite[1].enabled = false;
			}
		}
	}
	
	void SelectSelf(){
		if (viewRootPage && viewRootPage.GetComponent<DepotUI>()){
			// The global gets the bag data index while DepotUI gets the UI index; both are set
			// before ChangeItemShowInfo runs.
			Global.currentSelectIndex = bagIndex;

			viewRootPage.GetComponent<DepotUI>().SelectItemByIndex(bagUIIndex);
			viewRootPage.GetComponent<DepotUI>().ChangeItemShowInfo();
		}
		
		if (viewRootPage && viewRootPage.GetComponent<AssembleUI>()){
			viewRootPage.GetComponent<AssembleUI>().SetSelectEquipIndex(bagIndex, bagUIIndex);
		}
	}
	
}
