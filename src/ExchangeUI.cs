/*
 * Builds a points exchange page from the "Exchange" table: rows with consecutive IDs from 260001
 * are sorted into equipment and prop lists, plus a recommended list, and the active tab's list is
 * turned into ExchangeItem cards. A card remembers its row ID and hands it back to
 * ExchangeUI.ExchangeItem on the page root, which spends Global.currentPoints and grants the row's
 * reward. RaffleAction spends a fixed cost on a weighted random row, plus a weighted gold or
 * diamond bonus. Start must load the table before splitting it, and split it before building the
 * first tab.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExchangeItem : MonoBehaviour {
	public UILabel itemNameLabel;
	public UILabel itemInfo1Label;
	public UILabel itemInfo2Label;
	public UILabel itemCountLabel;
	public UISprite itemIcon;
	public UISprite itemQuality;
	public UILabel itemCastPointLabel;
	
	private int itemExchangeID = 0;
	private GameObject viewRootPage = null;
	
	void Start() {
	}
	
	void Update() {
		
	}
	
	/// <summary>
	/// Stores the page root and row ID that SelectSelf needs later; each widget is optional and
	/// skipped when unassigned. The cost label gets a fixed text suffix.
	/// </summary>
	public void SetInfo(GameObject viewPortRoot, int itemID, string iconName, string itemName, string count, string qualityName, string info1, string info2, string castInfo) {
		this.viewRootPage = viewPortRoot;
		itemExchangeID = itemID;
		if(itemIcon) {
			itemIcon.spriteName = iconName;
		}
		if(itemNameLabel) {
			itemNameLabel.text = itemName;
		}
		if(itemCountLabel) {
			itemCountLabel.text = count;
		}
		if(itemQuality) {
			itemQuality.spriteName = qualityName;
		}
		if(itemInfo1Label) {
			itemInfo1Label.text = info1;
		}
		if(itemInfo2Label) {
			itemInfo2Label.text = info2;
		}
		if (itemCastPointLabel) {
			itemCastPointLabel.text = castInfo + "积分";
		}
    }
	
	/// <summary>
	/// Does nothing until SetInfo has supplied a page root that carries an ExchangeUI.
	/// </summary>
	void SelectSelf() {
		if(viewRootPage && viewRootPage.GetComponent<ExchangeUI>()) {
			viewRootPage.GetComponent<ExchangeUI>().ExchangeItem(itemExchangeID);
		}
	}
}

public class ExchangeUI : MonoBehaviour {
	/// <summary>
	/// Rows are read from this ID upward, and index i in randomValueList belongs to ID
	/// EXCHANGE_BEGIN_ID + i.
	/// </summary>
	private const int EXCHANGE_BEGIN_ID = 260001;
	
	public GameObject goldLabel;
	public GameObject diamondLabel;
	
	public GameObject levelLabel;
	public GameObject expLabel;
	public GameObject expBar;
	
	public UILabel pointLabel;
	
	public int raffleCastPoint = 100;
	public UILabel raffleCastLabel;
	
	public GameObject scrollRoot;
	
	public GameObject selectTabSign;
	
	/// <summary>
	/// Stays null if loading fails; every method that reads rows checks it first.
	/// </summary>
	private FAccess_Data exchangeAccessData = null;	
	private List<GameObject> exchangeItemList = new List<GameObject>();
	private List<int> recommendExchangeList = new List<int>();
	private List<int> equipExchangeList = new List<int>();
	private List<int> propExchangeList = new List<int>();
	/// <summary>
	/// Raffle weight of each scanned row, kept in step with the ID order so an index maps back to a
	/// row.
	/// </summary>
	private List<int> randomValueList = new List<int>();
	/// <summary>
	/// The three reward weight lists are filled in Start, and each total field must equal the sum
	/// of its list or some bands can never be drawn.
	/// </summary>
	private List<int> rewardRandomList = new List<int>();
	private List<int> rewardGoldRandomList = new List<int>();
	private List<int> rewardDiamondRandomList = new List<int>();
	
	public GameObject exchangeListRoot;
	public GameObject prefabExchangeItem;
	
	private enum EXCHANGE_TYPE {
		EXCHANGET_RECOMMEND = 0,
		EXCHANGET_EQUIP = 1,
		EXCHANGET_PROP = 2,
	}
	
	private EXCHANGE_TYPE showTabType = EXCHANGE_TYPE.EXCHANGET_RECOMMEND;
	
	private int totalRandomValue = 0;
	
	private int totalRewardRandomValue = 0;
	private int totalRewardGoldRandomValue = 0;
	private int totalRewardDiamondRandomValue = 0;
	
	void Start() {
		if (raffleCastLabel) {
			raffleCastLabel.text = raffleCastPoint.ToString() + "积分抽奖一次";
		}
		SetAccessData();
		SplitExchangeList();
		
		RefrushTapPage();
		
		RefrushUI();
		
		// Bonus bands for rolls 0 to 99: 0-59 gold, 60-79 diamonds, 80-89 both, 90-99 nothing.
		rewardRandomList.Clear();
		rewardRandomList.Add(60);
		rewardRandomList.Add(20);
		rewardRandomList.Add(10);
		rewardRandomList.Add(10);
		totalRewardRandomValue = 100;
		
		rewardGoldRandomList.Clear();
		rewardGoldRandomList.Add(60);
		rewardGoldRandomList.Add(30);
		rewardGoldRandomList.Add(10);
		totalRewardGoldRandomValue = 100;
		
		// These weights add up to 45, which is why the total is 45 and not 100.
		rewardDiamondRandomList.Clear();
		rewardDiamondRandomList.Add(30);
		rewardDiamondRandomList.Add(10);
		rewardDiamondRandomList.Add(5);
		totalRewardDiamondRandomValue = 45;
	}
	
	void Update() {
		
	}
	
	void RefrushUI() {
        if (goldLabel) {
            goldLabel.GetComponent<UILabel>().text = Global.currentGold.ToString();
        }
        if (diamondLabel) {
            diamondLabel.GetComponent<UILabel>().text = Global.currentDiamond.ToString();
        }
		if(levelLabel) {
			levelLabel.GetComponent<UILabel>().text = Global.currentLevel.ToString();
		}
		if(expLabel) {
			expLabel.GetComponent<UILabel>().text = Global.currentExp.ToString() + "/" + Global.levelUpExp.ToString();
		}
		if(expBar) {
			// Fill ratio of the exp bar, for example 30 of 120 exp gives 0.25.
			float length = (float)Global.currentExp * 1.0f / (float)Global.levelUpExp;
			expBar.GetComponent<UISlider>().value = length;
		}
		if (pointLabel) {
			pointLabel.text = Global.currentPoints.ToString();
		}
    }
	
	/*--------------------------------------------------------------------------
	 * FACCESS数据
	--------------------------------------------------------------------------*/
	void SetAccessData() {
		// The loader fills exchangeAccessData by ref; nothing further is done with the result
		// here, so later methods rely on their own null checks.
		if (!FAccess_Loader.Handle().GetAccessData("Exchange", ref exchangeAccessData) && exchangeAccessData == null) {
		}
	}
	
	/// <summary>
	/// Scans at most 99 IDs and stops at the first missing one. Type 1 goes to equipment and types
	/// above 1 go to props. A row with type 0 or less joins neither tab, but its weight still
	/// counts toward the raffle. Each scanned row adds one weight, so the weights stay aligned with
	/// the IDs.
	/// </summary>
	void SplitExchangeList() {
		int propID = 0;
		int type = 0;
		int randomValue = 0;
		
		if(exchangeAccessData != null) {
			for(int i = 0; i < 99; i++) {
				propID = 0;
				propID = EXCHANGE_BEGIN_ID + i;
				
				if(!exchangeAccessData.HasProperty(propID)) {
					break;
				}
				type = 0;
				type = exchangeAccessData.GetAccessPropValue<int>(propID, "Type");
				if(type == 1) {
					equipExchangeList.Add(propID);
				} else if(type > 1){
					propExchangeList.Add(propID);
				}
				
				randomValue = 0;
				randomValue = exchangeAccessData.GetAccessPropValue<int>(propID, "RandomValue");
				randomValueList.Add(randomValue);
				totalRandomValue += randomValue;
			}
			
			// Replaces the recommended list with the IDs that GetProperty returns for
			// RecommendType 1.
			recommendExchangeList = exchangeAccessData.GetProperty<int>("RecommendType", 1);
		}
	}
	
	void RefrushTapPage() {
		int tapIndex = (int)showTabType;
		if(selectTabSign) {
			// Tab marker x is -100, 0 or 100 for recommend, equipment and prop.
			selectTabSign.transform.localPosition = new Vector3(-100 + 100 * tapIndex, -130, 0);
		}
		
		switch(showTabType) {
		case EXCHANGE_TYPE.EXCHANGET_RECOMMEND:
			SetExchangeList(recommendExchangeList);
			break;
		case EXCHANGE_TYPE.EXCHANGET_EQUIP:
			SetExchangeList(equipExchangeList);
			break;
		case EXCHANGE_TYPE.EXCHANGET_PROP:
			SetExchangeList(propExchangeList);
			break;
		}
	}
	
	/// <summary>
	/// Destroys the previous cards before building new ones, so switching tabs never stacks them.
	/// IDs that are not in the table are skipped. Because count grows only for cards that are
	/// actually created, the cards sit 150 apart from x = -150 with no gaps.
	/// </summary>
	void SetExchangeList(List<int> exchangeList) {
		for(int i = 0; i < exchangeItemList.Count; i++) {
			NGUITools.Destroy(exchangeItemList[i]);
		}
		exchangeItemList.Clear();
		
		if(exchangeAccessData != null) {
			int exchangeID = 0;
			int count = 0;
			for(int i = 0; i < exchangeList.Count; i++) {
				exchangeID = exchangeList[i];
				
				if(!exchangeAccessData.HasProperty(exchangeID)) {
					continue;
				}
				
				if(exchangeListRoot && prefabExchangeItem) {
					int type = exchangeAccessData.GetAccessPropValue<int>(exchangeID, "Type");
					string res = exchangeAccessData.GetAccessPropValue<string>(exchangeID, "Res");
					string itemName = exchangeAccessData.GetAccessPropValue<string>(exchangeID, "Name");
					int qualityIndex = exchangeAccessData.GetAccessPropValue<int>(exchangeID, "Quality");
					// Quality 3 becomes "Quality03"; numbers of two or more digits are not padded.
					string qualityName = "Quality" + qualityIndex.ToString().PadLeft(2, '0');
					
					string info1 = exchangeAccessData.GetAccessPropValue<string>(exchangeID, "Info1");
					// The table holds the text "null" for an empty info line.
					if(info1 == "null") {
						info1 = string.Empty;
					}
					string info2 = exchangeAccessData.GetAccessPropValue<string>(exchangeID, "Info2");
					if(info2 == "null") {
						info2 = string.Empty;
					}
					int cost = exchangeAccessData.GetAccessPropValue<int>(exchangeID, "Buy");
					
					int itemAmount = exchangeAccessData.GetAccessPropValue<int>(exchangeID, "Count");
					string itemCount = string.Empty;
					// An amount of 1 shows no count text, and 5 shows "X5".
					if(itemAmount > 1) {
						itemCount = "X" + itemAmount.ToString();
					}
					GameObject itemObj = NGUITools.AddChild(exchangeListRoot, prefabExchangeItem);
					itemObj.GetComponent<ExchangeItem>().SetInfo(this.gameObject, exchangeID, res, itemName, itemCount, qualityName, info1, info2, cost.ToString());
					itemObj.transform.localPosition = new Vector3(-150 + count * 150, 0, 0);
					
					if(itemObj.GetComponent<UIDragScrollView>()) {
						// Lets dragging a card scroll the shared scroll view.
						itemObj.GetComponent<UIDragScrollView>().scrollView = scrollRoot.GetComponent<UIScrollView>();
					}
					
					exchangeItemList.Add(itemObj);
					
					count += 1;
				}
			}
			
			// Scrolls back to the start of the freshly built list.
			if(scrollRoot.GetComponent<UIPanel>()) {
				scrollRoot.transform.localPosition = new Vector3(0, 0, 0);
				scrollRoot.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
			}
		}
	}
	
	/*--------------------------------------------------------------------------
	 * UI事件
	--------------------------------------------------------------------------*/
	public void ExchangeItem(int exchangeID) {
		// If points fall short, it shows a toast and returns before anything is deducted. Type 1
		// adds a single equipment item flagged new, ignoring Count. Type 2 adds Count of a stacked
		// item. Types 3 to 5 add Count to bullets, bombs or lives. Any other type only takes the
		// points. Unlike RaffleAction, this does not call SaveData.
		if(exchangeAccessData != null) {
			int cost = exchangeAccessData.GetAccessPropValue<int>(exchangeID, "Buy");
			
			if(Global.currentPoints < cost) {
				ToastTips.self.ShowToast(ToastTips.TOAST_TYPE.TOASTT_POINT);
				return;
			}
			
			Global.currentPoints -= cost;
			
			int type = exchangeAccessData.GetAccessPropValue<int>(exchangeID, "Type");
			int itemID = exchangeAccessData.GetAccessPropValue<int>(exchangeID, "ItemID");
			int count = exchangeAccessData.GetAccessPropValue<int>(exchangeID, "Count");
			string itemName = exchangeAccessData.GetAccessPropValue<string>(exchangeID, "Name");
			switch(type) {
			case 1:
				Global.SAVE_ITEM newEquip = new Global.SAVE_ITEM();
				newEquip.itemID = itemID;
				newEquip.count = 1;
				newEquip.isNew = true;
				Global.AddSingleItemToBag(newEquip, false);
				break;
			case 2:
				Global.SAVE_ITEM newProp = new Global.SAVE_ITEM();
				newProp.itemID = itemID;
				newProp.count = count;
				Global.AddItemToBag(newProp);
				break;
			case 3:
				Global.currentBullet += count;
				break;
			case 4:
				Global.currentBomb += count;
				break;
			case 5:
				Global.currentLife += count;
				break;
			default:
				break;
			}
			ToastTips.self.ShowToast(ToastTips.TOAST_TYPE.TOASTT_USEPOINT, cost.ToString(), itemName + "X" + count.ToString());
		}
		// Runs even when the table is missing, so the labels always reflect the current globals.
		RefrushUI();
	}
	
	void ShowDepot() {
		GlobalUI.self.ShowDepotUI();
	}
	
	void ShopEnter() {
		GlobalUI.self.ShowShopUI(false);
	}
	
	void BuyDiamond() {
		GlobalUI.self.PopPayUI(false);
	}
	
	public void ShowAssemble() {
		GameSDK.SendToast("即将开放,敬请期待！");
	}
	
	void RecommendTabAction() {
		if(showTabType == EXCHANGE_TYPE.EXCHANGET_RECOMMEND) {
			return;
		}
		showTabType = EXCHANGE_TYPE.EXCHANGET_RECOMMEND;
		RefrushTapPage();
	}
	
	void EquipTabAction() {
		if(showTabType == EXCHANGE_TYPE.EXCHANGET_EQUIP) {
			return;
		}
		showTabType = EXCHANGE_TYPE.EXCHANGET_EQUIP;
		RefrushTapPage();
	}
	
	void PropTabAction() {
		if(showTabType == EXCHANGE_TYPE.EXCHANGET_PROP) {
			return;
		}
		showTabType = EXCHANGE_TYPE.EXCHANGET_PROP;
		RefrushTapPage();
	}
	
	void RaffleAction() {
		if(Global.currentPoints < raffleCastPoint) {
			ToastTips.self.ShowToast(ToastTips.TOAST_TYPE.TOASTT_POINT);
			return;
		}
		
		Global.currentPoints -= raffleCastPoint;
		
		// Picks a row with weighted odds. Given weights 10, 30 and 60 (total 100), a roll of 25
		// fails the first band 0-9 and falls in 10-39, so ID 260002 is drawn. Random.Range with
		// ints excludes the upper bound.
		int randomValue = Random.Range(0, totalRandomValue);
		int drawnExchangeID = 0;
		int randomValueBegin = 0;
		for(int i = 0; i < randomValueList.Count; i++) {
			if(randomValueBegin <= randomValue && randomValue < (randomValueBegin + randomValueList[i])) {
				// If no band matches, for example when every weight is 0, drawnExchangeID stays 0,
				// no row has that ID, and the table reads use ID 0.
				drawnExchangeID = EXCHANGE_BEGIN_ID + i;
				break;
			}
			randomValueBegin += randomValueList[i];
		}
		
		string itemName = string.Empty;
		if(exchangeAccessData != null) {
			int type = exchangeAccessData.GetAccessPropValue<int>(drawnExchangeID, "Type");
			int itemID = exchangeAccessData.GetAccessPropValue<int>(drawnExchangeID, "ItemID");
			int count = exchangeAccessData.GetAccessPropValue<int>(drawnExchangeID, "Count");
			itemName = exchangeAccessData.GetAccessPropValue<string>(drawnExchangeID, "Name");
			itemName = itemName + "X" + count.ToString();
			
			// Grants the drawn row with the same type rules as ExchangeItem.
			switch(type) {
			case 1:
				Global.SAVE_ITEM newEquip = new Global.SAVE_ITEM();
				newEquip.itemID = itemID;
				newEquip.count = 1;
				newEquip.isNew = true;
				Global.AddSingleItemToBag(newEquip, false);
				break;
			case 2:
				Global.SAVE_ITEM newProp = new Global.SAVE_ITEM();
				newProp.itemID = itemID;
				newProp.count = count;
				Global.AddItemToBag(newProp);
				break;
			case 3:
				Global.currentBullet += count;
				break;
			case 4:
				Global.currentBomb += count;
				break;
			case 5:
				Global.currentLife += count;
				break;
			default:
				break;
			}
		}
		
		// Bonus roll against rewardRandomList: index 0 gold, 1 diamonds, 2 both, 3 nothing.
		int randomRewardValue = Random.Range(0, totalRewardRandomValue);
		randomValueBegin = 0;
		int rewardIndex = 0;
		for(int i = 0; i < rewardRandomList.Count; i++) {
			if(randomValueBegin <= randomRewardValue && randomRewardValue < (randomValueBegin + rewardRandomList[i])) {
				rewardIndex = i;
				break;
			}
			randomValueBegin += rewardRandomList[i];
		}
		
		int randGold = 0;
		int randDiamond = 0;
		switch(rewardIndex) {
		case 0:
			randGold = RandomGold();
			break;
		case 1:
			randDiamond = RandomDiamonde();
			break;
		case 2:
			randGold = RandomGold();
			randDiamond = RandomDiamonde();
			break;
		case 3:
			break;
		default:
			break;
		}
		
		if(randGold > 0) {
			itemName = itemName + " 金币 X" + randGold.ToString();
			Global.currentGold += randGold;
			// Only a gold bonus notifies the achievement tracker.
			AchievementTips.self.AchievementComplete(AchievementTips.COMPLETE_TYPE.COMPLETET_GOLD);
		}
			
		if(randDiamond > 0) {
			itemName = itemName + " 钻石 X" + randDiamond.ToString();
			Global.currentDiamond += randDiamond;
		}
		
		ToastTips.self.ShowToast(ToastTips.TOAST_TYPE.TOASTT_USEITEM, itemName);
		
		// Saves through the Global component on the object named "GlobalData", if it exists.
		GameObject globalObj = GameObject.Find("GlobalData");
		if(globalObj && globalObj.GetComponent<Global>()) {
			globalObj.GetComponent<Global>().SaveData();
		}
		
		RefrushUI();
	}
	
	/// <summary>
	/// Picks a tier with weights 60, 30 and 10, then returns 1-1000, 1-2000 or 1-3000, because the
	/// upper bound of Random.Range is exclusive. If no band matches, rewardIndex stays 0 and the
	/// smallest tier is used.
	/// </summary>
	int RandomGold() {
		int randValue = Random.Range(0, totalRewardGoldRandomValue);
		int valueBegin = 0;
		int rewardIndex = 0;
		for(int i = 0; i < rewardGoldRandomList.Count; i++) {
			if(valueBegin <= randValue && randValue < (valueBegin + rewardGoldRandomList[i])) {
				rewardIndex = i;
				break;
			}
			valueBegin += rewardGoldRandomList[i];
		}
		int range = 0;
		switch(rewardIndex) {
		case 0:
			range = 1001;
			break;
		case 1:
			range = 2001;
			break;
		case 2:
			range = 3001;
			break;
		default:
			break;
		}
		
		return Random.Range(1, range);
	}
	
	/// <summary>
	/// Tier weights 30, 10 and 5 out of 45 give 1-50, 1-100 or 1-200 diamonds.
	/// </summary>
	int RandomDiamonde() {
		int randValue = Random.Range(0, totalRewardDiamondRandomValue);
		int valueBegin = 0;
		int rewardIndex = 0;
		for(int i = 0; i < rewardDiamondRandomList.Count; i++) {
			if(valueBegin <= randValue && randValue < (valueBegin + rewardDiamondRandomList[i])) {
				rewardIndex = i;
				break;
			}
			valueBegin += rewardDiamondRandomList[i];
		}
		int range = 0;
		switch(rewardIndex) {
		case 0:
			range = 51;
			break;
		case 1:
			range = 101;
			break;
		case 2:
			range = 201;
			break;
		default:
			break;
		}
		
		return Random.Range(1, range);
	}
	
	/// <summary>
	/// Runs the full raffle, point cost included, for callers outside this class.
	/// </summary>
	public void GuideRaffle() {
		RaffleAction();
	}
}
