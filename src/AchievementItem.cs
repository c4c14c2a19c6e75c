/*
 * Shows one achievement card and hands its reward claim back to the list screen. SetItemInfo
 * copies the given texts, sprite names, reward count and percent progress onto the card, and keeps
 * the ID and callback object. ReceiveAction later passes that ID to the AchievementUI on the
 * callback object. Start caches the transform that Update reads. Update lights a card only while
 * it shows the completed-but-unclaimed background and its world y lies in a fixed band.
 */
using UnityEngine;

public class AchievementItem : MonoBehaviour
{
	public GameObject 	lightObj;								//light object
	
	public UISprite 	itemBG;									//item BG
	public UISprite 	iconBG;									//icon BG
	public UISprite 	iconSprite;								//icon sprite
	public UISprite 	iconNameSprite;							//icon name sprite
	public UILabel 		nameLabel;								//name label
	public UILabel 		infoLabel;								//info label
	
	public UISprite		rewardSprite;							//reward prop
	public UILabel 		rewardCountLabel;						//reward prop value
	public UISlider 	valueSlider;							//progress slider
	
	public GameObject	receiveSign;							//sign of is receive
	
	private int 	achievementItemID = 0;						//achievement ID
	private GameObject achievementCallback = null;				//callback
	private bool 	isReceiveReward = false;						//is receive reward
	
	private Transform thisTrans = null;
	
	void Start () 
	{
		thisTrans = transform;
	}
	
	void Update () 
	{
		if(itemBG.spriteName == "AchievementItemFG")
		{
			// Both bounds are exclusive, so a y of exactly 0.14 or -0.55 turns the light off.
			if(thisTrans.position.y < 0.14f && thisTrans.position.y > -0.55f)
			{
				lightObj.SetActive(true);
			}
			else
			{
				lightObj.SetActive(false);
			}
		}
	}
	
	//设置相关信息
	public void SetItemInfo(GameObject callBack, int achievementID, bool isReceive, int rewardCount, int comleteValue, string rewardItemName, string achievementIconName="", string achievementNameName="", string achievemenName="", string achievemenInfo="")
	{
		achievementCallback = callBack;
		achievementItemID = achievementID;
		isReceiveReward = isReceive;
		
		// comleteValue is a percent: 100 or more, with the reward not yet taken, switches to the
		// highlighted background that Update checks.
		if(itemBG && comleteValue >= 100 && !isReceive)
			itemBG.spriteName = "AchievementItemFG";
		
		//设置已领取
		if(receiveSign && isReceive)
		{
			receiveSign.SetActive(true);
		}
		
		//设置道具
		if(rewardSprite)
		{
			rewardSprite.spriteName = rewardItemName;
		}
		//设置道具数量
		if(rewardCountLabel)
		{
			rewardCountLabel.text = rewardCount.ToString();
		}
		//设置图标
		if(iconSprite)
		{
			iconSprite.spriteName = achievementIconName;
		}
		//设置名称图标
		if(iconNameSprite)
		{
			iconNameSprite.spriteName = achievementNameName;
		}
		//设置名称
		if(nameLabel)
		{
			nameLabel.text = achievemenName;
		}
		//设置信息
		if(infoLabel)
		{
			infoLabel.text = achievemenInfo;
		}
		//设置进度
		valueSlider.value = 0.01f * comleteValue;
	}
	
	//领取成就
	public void ReceiveAction()
	{
		if(achievementCallback && achievementCallback.GetComponent<AchievementUI>())
		{
			achievementCallback.GetComponent<AchievementUI>().ReceiveAchievementReward(achievementItemID);
		}
	}
}
