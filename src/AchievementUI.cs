using UnityEngine;

public class AchievementUI : MonoBehaviour
{
	public enum ACHIEVEMENT_TYPE{
		ACHIEVEMENT_LEVELUP = 0,						//level up
		ACHIEVEMENT_FIGHT = 1,							//fight
		ACHIEVEMENT_ENHANCE = 2,						//enhance
		ACHIEVEMENT_RECHARGE = 3,						//recharge
		ACHIEVEMENT_OTHER = 4,							//other
	}
	
	public UILabel 		goldLabel;									//gold label;
	public UILabel 		diamondLabel;								//diamond label;
	
	ACHIEVEMENT_TYPE 	achievementType = ACHIEVEMENT_TYPE.ACHIEVEMENT_LEVELUP;						//current achievement
	
	FAccess_Data		achievementAccessData = null;				//access data
	
	public GameObject prefabAchievementReward;						//achievement reward
	public GameObject achievementRewardRoot;						//achievement reward root
	
	//achievement page
	public System.Collections.Generic.List<GameObject> pageRootList = new System.Collections.Generic.List<GameObject>();
	
	public GameObject scrollRoot;									//scroll view root
	
	//current page achievement list
	private System.Collections.Generic.List<GameObject> achievementItemList = new System.Collections.Generic.List<GameObject>();
	
	//levelup list
	private System.Collections.Generic.List<int> levelUpList = new System.Collections.Generic.List<int>();
	//fight list
	private System.Collections.Generic.List<int> fightList = new System.Collections.Generic.List<int>();
	//enhance list
	private System.Collections.Generic.List<int> enhanceList = new System.Collections.Generic.List<int>();
	//recharge list
	private System.Collections.Generic.List<int> rechargeList = new System.Collections.Generic.List<int>();
	//other list
	private System.Collections.Generic.List<int> otherList = new System.Collections.Generic.List<int>();
	
	int achievementCountMax = 99;
	
	//tips 
	public System.Collections.Generic.List<GameObject> receiveTipsList = new System.Collections.Generic.List<GameObject>();
	
	void Start () 
	{
		GlobalUI.self.ShowSnowCamera(true);
		
		//check achievement reward list
		int itemCount = AchievementTips.self.achievementCountMax - Global.achievementReceiveList.Count;
		if(itemCount > 0)
		{
			for(int i = 0; i < itemCount; i++)
			{
				Global.achievementReceiveList.Add(false);
			}
		}
		
		//check achievement progress list
		itemCount = AchievementTips.self.achievementCountMax - Global.achievementProgressList.Count;
		if(itemCount > 0)
		{
			for(int i = 0; i < itemCount; i++)
			{
				Global.achievementProgressList.Add(0);
			}
		}
		
		SetAccessData();
		
		SplitAchievementList();
		
		RefrushTapPage();
		
		RefrushUI();
	}
	
	void Update () 
	{
	
	}
	
	//refrush UI
	public void RefrushUI()
	{
		if(goldLabel)
		{
			goldLabel.text = Global.currentGold.ToString();
		}
		
		if(diamondLabel)
		{
			diamondLabel.text = Global.currentDiamond.ToString();
		}
	}
	
	void SetAccessData()
	{
		if(!FAccess_Loader.Handle().GetAccessData("Achievement", ref achievementAccessData))
		{
			if(achievementAccessData == null)
			{
#if UNITY_EDITOR
				if(!Debuger.EnableSystem)
				{
					Debuger.InitDebuger();
				}
				
				Debuger.Log("Set Access Data Faild路路路");
#endif
			}
		}
	}
	
	//split achievement info
	void SplitAchievementList()
	{
		levelUpList.Clear();
		fightList.Clear();
		enhanceList.Clear();
		rechargeList.Clear();
		otherList.Clear();
		
		if(achievementAccessData != null)
		{
			int achievementID = 0;
			int achievementTpe = 0;
			for(int i = 0; i < achievementCountMax; i++)
			{
				achievementTpe = 0;
				achievementID = 240001 + i;
				if(!achievementAccessData.HasProperty(achievementID))
				{
					continue;
				}
				achievementTpe = achievementAccessData.GetAccessPropValue<int>(achievementID, "Type");
				if(achievementTpe == 1)
				{
					levelUpList.Add(achievementID);
				}
				if(achievementTpe == 2)
				{
					fightList.Add(achievementID);
				}
				if(achievementTpe == 3)
				{
					enhanceList.Add(achievementID);
				}
				if(achievementTpe == 4)
				{
					rechargeList.Add(achievementID);
				}
				if(achievementTpe == 5)
				{
					otherList.Add(achievementID);
				}
			}
		}
	}
	
	//refrush tab page
	public void RefrushTapPage()
	{
		for(int i = 0; i < pageRootList.Count; i++)
		{
			pageRootList[i].SetActive(false);
		}
		
		int pageIndex = (int)achievementType;
		if(pageIndex < pageRootList.Count)
		{
			pageRootList[pageIndex].SetActive(true);
		}
		
		switch(achievementType)
		{
		case ACHIEVEMENT_TYPE.ACHIEVEMENT_LEVELUP:
			SetAchievementList(levelUpList);
			break;
		case ACHIEVEMENT_TYPE.ACHIEVEMENT_FIGHT:
			SetAchievementList(fightList);
			break;
		case ACHIEVEMENT_TYPE.ACHIEVEMENT_ENHANCE:
			SetAchievementList(enhanceList);
			break;
		case ACHIEVEMENT_TYPE.ACHIEVEMENT_RECHARGE:
			SetAchievementList(rechargeList);
			break;
		case ACHIEVEMENT_TYPE.ACHIEVEMENT_OTHER:
			SetAchievementList(otherList);
			break;
		}
		
		//if show tips
		bool isShow = false;
		if(achievementAccessData != null)
		{
			int type = 0;
			for(int i = 0; i < receiveTipsList.Count; i++)
			{
				receiveTipsList[i].SetActive(false);
			}
			for(int i = 0; i < Global.achievementReceiveList.Count; i++)
			{
				if(i >= Global.achievementProgressList.Count)
				{
					break;
				}
				if(Global.achievementProgressList[i] >= 100 && !Global.achievementReceiveList[i])
				{
					type = 0;
					
					type = achievementAccessData.GetAccessPropValue<int>( ( 240001 + i), "Type");
					if( type - 1 > -1 && type - 1 < receiveTipsList.Count)
					{
						receiveTipsList[type - 1].SetActive(true);
						isShow = true;
					}
				}
			}
		}
		//set is show the arrow tips
		Global.isAchievementReward = isShow;
	}
	
	//set achievement item page
	void SetAchievementList(System.Collections.Generic.List<int> achievementList)
	{
		//clear achievement reward list
		foreach(GameObject achievementItem in achievementItemList)
		{
			NGUITools.Destroy(achievementItem);
		}
		achievementItemList.Clear();
		
		if(achievementAccessData != null)
		{
			int achievementID = 0;
			for(int i = 0; i < achievementList.Count; i++)
			{
				achievementID = achievementList[i];
				if(!achievementAccessData.HasProperty(achievementID))
				{
					continue;
				}
				
				if(prefabAchievementReward && achievementRewardRoot)
				{
					string iconName = achievementAccessData.GetAccessPropValue<string>(achievementID, "Res");
					string nameSpriteName = achievementAccessData.GetAccessPropValue<string>(achievementID, "Res02");
					string achievementName = achievementAccessData.GetAccessPropValue<string>(achievementID, "Name");
					string achievementInfo = achievementAccessData.GetAccessPropValue<string>(achievementID, "Info");
					int rewardType = achievementAccessData.GetAccessPropValue<int>(achievementID, "RewardType");
					int rewardCount = achievementAccessData.GetAccessPropValue<int>(achievementID, "Count");
					
					int progress = Global.achievementProgressList[(achievementID - 1) % 1000];
					bool isRecieved = Global.achievementReceiveList[(achievementID - 1) % 1000];
					GameObject go = NGUITools.AddChild(achievementRewardRoot, prefabAchievementReward);
				
					//set position
			    	go.transform.localPosition = new Vector3(-225 + (i%3)*225, 55 -(i/3)*155, 0f);
				
					go.GetComponent<AchievementItem>().SetItemInfo(gameObject, achievementID, isRecieved, rewardCount, progress, "AchievementRewarIcon0" + rewardType, iconName, nameSpriteName, achievementName, achievementInfo);
					
					if(go.GetComponent<UIDragScrollView>())
					{
						go.GetComponent<UIDragScrollView>().scrollView = scrollRoot.GetComponent<UIScrollView>();
					}
					
					achievementItemList.Add(go);
				}
			}
		}
	}
	
	//receive acievement reward
	public void ReceiveAchievementReward(int achievementID)
	{
		if(achievementAccessData != null)
		{
			int index = achievementID - 240001;
			if(index >= 0 && index < Global.achievementProgressList.Count && Global.achievementProgressList[index] < 100)
			{
				int achieveValue = achievementAccessData.GetAccessPropValue<int>(achievementID, "AchieveValue");
				
				switch(achievementType)
				{
				case ACHIEVEMENT_TYPE.ACHIEVEMENT_LEVELUP:
					ToastTips.self.ShowToast(ToastTips.TOAST_TYPE.TOASTT_ACHIEVEMENTLEVEL, (achieveValue - Global.currentLevel).ToString());
					break;
				case ACHIEVEMENT_TYPE.ACHIEVEMENT_FIGHT:
					ToastTips.self.ShowToast(ToastTips.TOAST_TYPE.TOASTT_ACHIEVEMENTKILL, (achieveValue - Global.killEnemyTotalCount).ToString());
					break;
				case ACHIEVEMENT_TYPE.ACHIEVEMENT_ENHANCE:
					ToastTips.self.ShowToast(ToastTips.TOAST_TYPE.TOASTT_ACHIEVEMENTENHANCE);
					break;
				case ACHIEVEMENT_TYPE.ACHIEVEMENT_RECHARGE:
					ToastTips.self.ShowToast(ToastTips.TOAST_TYPE.TOASTT_ACHIEVEMENTRECHARGE, (achieveValue - Global.diamondTotalCount).ToString());
					break;
				case ACHIEVEMENT_TYPE.ACHIEVEMENT_OTHER:
					ToastTips.self.ShowToast(ToastTips.TOAST_TYPE.TOASTT_ACHIEVEMENTOTHER);
					break;
				}
				
				return;
			}
			
			if(index >= 0 && index < Global.achievementReceiveList.Count)
			{
				if(!Global.achievementReceiveList[index])
				{
					Global.achievementReceiveList[index] = true;
				}
				else
				{
					return;
				}
			}
			
			int rewardType = achievementAccessData.GetAccessPropValue<int>(achievementID, "RewardType");
			int rewardID = achievementAccessData.GetAccessPropValue<int>(achievementID, "RewardID");
			int rewardCount = achievementAccessData.GetAccessPropValue<int>(achievementID, "Count");
			
			if(rewardType == 1)
			{
				Global.currentLife = Global.currentLife + rewardCount;
			}
			if(rewardType == 2)
			{
				Global.currentGold = Global.currentGold + rewardCount;
				AchievementTips.self.AchievementComplete(AchievementTips.COMPLETE_TYPE.COMPLETET_GOLD);
			}
			if(rewardType == 3)
			{
				Global.currentDiamond = Global.currentDiamond + rewardCount;
			}
			if(rewardType == 4)
			{
				Global.currentPoints = Global.currentPoints + rewardCount;
			}
			if(rewardType == 5)
			{
				//set seconded hand
				if(rewardID == 100016)
				{
					Global.currentIdentify = Global.currentIdentify + rewardCount;
				}
				//set valkyrie bullet
				else if(rewardID == 100017)
				{
					Global.AddItemToBag(new Global.SAVE_ITEM(){itemID = rewardID, count = rewardCount, isNew = true});
				}
			}
			
			GameObject globalData = GameObject.Find("GlobalData");
			if(globalData && globalData.GetComponent<Global>())
			{
				globalData.GetComponent<Global>().SaveData();
			}
			
			RefrushTapPage();
			RefrushUI();
		}
	}
	
	//back action
	void BackAction()
	{
		GlobalUI.self.ShowSnowCamera(false);
		GlobalUI.self.ShowGameUI();
		
		Global.isRun = true;
	}
	
	//level tab action
	void LevelUpTabAction()
	{
		if(achievementType == ACHIEVEMENT_TYPE.ACHIEVEMENT_LEVELUP)
		{
			return;
		}
		
		achievementType = ACHIEVEMENT_TYPE.ACHIEVEMENT_LEVELUP;
		RefrushTapPage();
		
		scrollRoot.transform.localPosition = new Vector3(0f, -30f, 0f);
		scrollRoot.GetComponent<UIPanel>().clipOffset = new Vector2(0f, -23f);
	}
	
	//fight tab action
	void FightTabAction()
	{
		if(achievementType == ACHIEVEMENT_TYPE.ACHIEVEMENT_FIGHT)
		{
			return;
		}
		
		achievementType = ACHIEVEMENT_TYPE.ACHIEVEMENT_FIGHT;
		RefrushTapPage();
		
		scrollRoot.transform.localPosition = new Vector3(0f, -30f, 0f);
		scrollRoot.GetComponent<UIPanel>().clipOffset = new Vector2(0f, -23f);
	}
	
	//enhance tab action
	void EnhanceTabAction()
	{
		if(achievementType == ACHIEVEMENT_TYPE.ACHIEVEMENT_ENHANCE)
		{
			return;
		}
		
		achievementType = ACHIEVEMENT_TYPE.ACHIEVEMENT_ENHANCE;
		RefrushTapPage();
		
		scrollRoot.transform.localPosition = new Vector3(0f, -30f, 0f);
		scrollRoot.GetComponent<UIPanel>().clipOffset = new Vector2(0f, -23f);
	}
	
	//recharge tab action
	void RechargeTabAction()
	{
		if(achievementType == ACHIEVEMENT_TYPE.ACHIEVEMENT_RECHARGE)
		{
			return;
		}
		
		achievementType = ACHIEVEMENT_TYPE.ACHIEVEMENT_RECHARGE;
		RefrushTapPage();
		
		scrollRoot.transform.localPosition = new Vector3(0f, -30f, 0f);
		scrollRoot.GetComponent<UIPanel>().clipOffset = new Vector2(0f, -23f);
	}
	
	//other tab action
	void OtherTabAction()
	{
		if(achievementType == ACHIEVEMENT_TYPE.ACHIEVEMENT_OTHER)
		{
			return;
		}
		
		achievementType = ACHIEVEMENT_TYPE.ACHIEVEMENT_OTHER;
		RefrushTapPage();
		
		scrollRoot.transform.localPosition = new Vector3(0f, -30f, 0f);
		scrollRoot.GetComponent<UIPanel>().clipOffset = new Vector2(0f, -23f);
	}
	
	//receive reward action
	public void ReceiveAchievementReward()
	{
		ReceiveAchievementReward(240001);
	}
}
