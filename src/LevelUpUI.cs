using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Level-up page of RewardUI. Row i rewards level i + 2 and is marked in
/// Global.levelUpReceiveList[i]; a row can be claimed once the player has reached its level.
/// </summary>
public class LevelUpUI : MonoBehaviour {
	public GameObject rewardUIRoot;
	public List<GameObject> receiveButtonList = new List<GameObject>();
	public List<GameObject> receiveSignList = new List<GameObject>();
	
	void Start() {
		SetLevelUpReward();
	}
	
	void SetLevelUpReward() {
		for (int i = 0; i < receiveButtonList.Count; i++) {
			bool isReceive = i < Global.levelUpReceiveList.Count && Global.levelUpReceiveList[i];
			receiveButtonList[i].SetActive(!isReceive && Global.currentLevel >= i + 2);
			receiveSignList[i].SetActive(isReceive);
		}
		// Same rule as GameUI: a level reached but never listed, or a listed one not yet claimed.
		Global.isLevelUpReward = Global.currentLevel - 1 > Global.levelUpReceiveList.Count || Global.levelUpReceiveList.Contains(false);
		if (rewardUIRoot) {
			rewardUIRoot.GetComponent<RewardUI>().RefrushRewardTips();
		}
	}
	
	/// <summary>
	/// Receive button of a row; NGUI passes the button.
	/// </summary>
	void ReceiveAction(GameObject button) {
		ReceiveLevelUpReward(receiveButtonList.IndexOf(button) + 2, false);
	}
	
	/// <summary>
	/// The guide claims level 2 before the player has reached it.
	/// </summary>
	public void ReceiveLevelUpReward(int level, bool isGuide) {
		int index = level - 2;
		if (index < 0 || (!isGuide && Global.currentLevel < level)) {
			return;
		}
		while (Global.levelUpReceiveList.Count <= index) {
			Global.levelUpReceiveList.Add(false);
		}
		if (Global.levelUpReceiveList[index]) {
			return;
		}
		Global.levelUpReceiveList[index] = true;
		int gold = level * 500;
		int diamond = level * 5;
		Global.currentGold += gold;
		Global.currentDiamond += diamond;
		AchievementTips.self.AchievementComplete(AchievementTips.COMPLETE_TYPE.COMPLETET_GOLD);
		GameObject globalData = GameObject.Find("GlobalData");
		if (globalData && globalData.GetComponent<Global>()) {
			globalData.GetComponent<Global>().SaveData();
		}
		ToastTips.self.ShowToast(ToastTips.TOAST_TYPE.TOASTT_RECIEVE, "金币X" + gold.ToString(), "钻石X" + diamond.ToString());
		SetLevelUpReward();
		if (rewardUIRoot) {
			rewardUIRoot.GetComponent<RewardUI>().RefrushUI();
		}
	}
}
