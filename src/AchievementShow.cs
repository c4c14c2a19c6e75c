/*
 * Reveals an achievement popup in stages and removes it when done. SetItemInfo stores the callback
 * object and ID and sets the icon and name sprites. The stage callbacks then switch on the holo
 * effect and name, the picture root and the foreground, and PicCallback hides the holo and starts
 * the move tweens. ShowCallback destroys the popup and reports its ID to AchievementTips, so
 * SetItemInfo must run before it for the report to happen.
 */
using UnityEngine;

public class AchievementShow: MonoBehaviour
{
	private GameObject showCallback = null;						//callback
	
	public GameObject moveRoot = null;							//move root
	public GameObject picRoot;									//pic root
	
	public GameObject HoloRoot;									//Holo fx
	public GameObject flashTips;								//tips of flash pic 
	public GameObject iconSprite;								//achievement icon sprite
	public GameObject nameSprite;								//achievement name sprite
	public GameObject showFG;									//BG FG root
	bool 			isClick = false;							//is press
	int 			showAchievementID = 0;						//achievement id
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	//设置图标状态
	public void IconSealCallback()
	{
		if(HoloRoot)
		{
			HoloRoot.SetActive(true);
		}
		
		if(nameSprite)
		{
			nameSprite.SetActive(true);
		}
	}
	
	//设置名称王描述等
	public void NameSealCallback()
	{
		if(picRoot)
		{
			picRoot.SetActive(true);
		}
	}
	
	//设置背景
	public void PicBGCallback()
	{
		if(showFG)
		{
			showFG.SetActive(true);
		}
	}
	
	//设置剩余图片
	public void PicCallback()
	{
		if(HoloRoot)
		{
			HoloRoot.SetActive(false);
		}
		
		if(moveRoot && moveRoot.GetComponent<TweenPosition>())
		{
			// Enabling the three tweens together starts the move, scale and rotation of the popup
			// at once.
			moveRoot.GetComponent<TweenPosition>().enabled = true;
			moveRoot.GetComponent<TweenScale>().enabled = true;
			moveRoot.GetComponent<TweenRotation>().enabled = true;
		}
	}
	
	//点击事件
	void TouchCallback()
	{
	}
	
	//成就显示完毕
	public void ShowCallback()
	{
		// Unity defers Destroy to the end of the frame, so the report below still runs.
		Destroy(gameObject);
		if(showCallback && showCallback.GetComponent<AchievementTips>())
		{
			showCallback.GetComponent<AchievementTips>().AchievementShowOver(showAchievementID);
		}
	}
	
	//设置相关属性
	public void SetItemInfo(GameObject callback, int achievementID, string achievementIcon="", string achievementName="")
	{
		showCallback = callback;
		showAchievementID = achievementID;
		
		if(iconSprite && iconSprite.GetComponent<UISprite>())
		{
			iconSprite.GetComponent<UISprite>().spriteName = achievementIcon;
		}
		
		if(nameSprite && nameSprite.GetComponent<UISprite>())
		{
			nameSprite.GetComponent<UISprite>().spriteName = achievementName;
		}
	}
}
