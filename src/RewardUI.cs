/*
 * Hosts the reward screen's tabbed pages and tip markers. Tab actions set rewardType and call
 * RefrushTapPage, which shows only the matching page from pageRootList. It then recomputes
 * Global.isOnlineReward from play time and the claimed flags, and updates the three tip markers.
 * Child pages call RefrushUI and RefrushRewardTips to keep currency labels and tips current.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardUI : MonoBehaviour {
	public UILabel goldLabel;
	public UILabel diamondLabel;
	public GameObject noGifts;

	public GameObject levelUpTips;
	public GameObject eventTips;
	public GameObject onlineTips;
	
	/// <summary>
	/// Pages are indexed by REWARD_TYPE value, so their order must match the enum.
	/// </summary>
	public List<GameObject> pageRootList = new List<GameObject>();
	//TabType
	public enum REWARD_TYPE {
		REWARDT_RECHARGE = 0,
		REWARDT_ONLINE,
		REWARDT_LEVELUP,
		REWARDT_EVENT,
		REWARDT_REDEEM,
	}
	/// <summary>
	/// Defaults to REWARDT_RECHARGE (0) unless SetRewardTabType runs before Start.
	/// </summary>
	private REWARD_TYPE rewardType;
	// Use this for initialization
	void Start () {
		GlobalUI.self.ShowSnowCamera (true);
		RefrushUI();
		RefrushTapPage();
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void SetRewardTabType (REWARD_TYPE type) {
		rewardType = type;
	}

	private void RefrushTapPage() {
		for (int i = 0; i < pageRootList.Count; i++) {
			pageRootList[i].SetActive(false);
		}
		int index = (int)rewardType;
		// An index past the end of the list leaves every page hidden.
		if (index < pageRootList.Count) {
			pageRootList[index].SetActive(true);
		}
		bool isReward = false;
		// These use the same 300, 900 and 1800 second thresholds as the online page. Any reached,
		// unclaimed tier sets the flag; a tier with no entry in the flag list is ignored.
		if ((Global.onlineLapsedTime + Time.realtimeSinceStartup) > 1800) {
			if (Global.onlineReceiveList.Count > 2 && !Global.onlineReceiveList[2])
				isReward = true;
		}
		if ((Global.onlineLapsedTime + Time.realtimeSinceStartup) > 900) {
			if (Global.onlineReceiveList.Count > 1 && !Global.onlineReceiveList[1])
				isReward = true;
		}
		if ((Global.onlineLapsedTime + Time.realtimeSinceStartup) > 300) {
			if (Global.onlineReceiveList.Count > 0 && !Global.onlineReceiveList[0])
				isReward = true;
		}
		Global.isOnlineReward = isReward;
		RefrushRewardTips ();
	}
	
	private void BackAction() {
		GlobalUI.self.ShowSnowCamera (false);
		GlobalUI.self.ShowGameUI();
		Global.isRun = true;
	}

	private void RechargeAction() {
		// Re-selecting the current tab returns early without refreshing.
		if (rewardType == REWARD_TYPE.REWARDT_RECHARGE)
			return;
		rewardType = REWARD_TYPE.REWARDT_RECHARGE;
		RefrushTapPage ();
		if (noGifts) {
			noGifts.SetActive(false);
		}
	}

	private void OnlineAction() {
		if (rewardType == REWARD_TYPE.REWARDT_ONLINE)
			return;
		rewardType = REWARD_TYPE.REWARDT_ONLINE;
		RefrushTapPage ();
		if (noGifts) {
			noGifts.SetActive(false);
		}
	}
	
	public void LevelUpAction() {
		if (rewardType == REWARD_TYPE.REWARDT_LEVELUP)
			return;
		rewardType = REWARD_TYPE.REWARDT_LEVELUP;
		RefrushTapPage ();
		if (noGifts) {
			noGifts.SetActive(false);
		}
	}
	
	private void EventAction() {
		if (rewardType == REWARD_TYPE.REWARDT_EVENT)
			return;
		rewardType = REWARD_TYPE.REWARDT_EVENT;
		RefrushTapPage ();
		if (noGifts) {
			// On the event tab, the no-gifts marker shows only when Global.isEventReward is false;
			// the other tabs hide it.
			noGifts.SetActive(!Global.isEventReward);
		}
	}
	
	private void RedeemAction() {
		GameSDK.SendToast ("暂未开放!敬请期待!");
	}

	public void RefrushUI () {
		if (goldLabel)
			goldLabel.text = Global.currentGold.ToString();
		if (diamondLabel)
			diamondLabel.text = Global.currentDiamond.ToString();
	}

	public void RefrushRewardTips () {
		if (levelUpTips)
			levelUpTips.SetActive (Global.isLevelUpReward);
		if (eventTips)
			eventTips.SetActive (Global.isEventReward);
		if (onlineTips)
			onlineTips.SetActive (Global.isOnlineReward);
	}

	/// <summary>
	/// Forwards the call to the LevelUpUI on the level-up page; pageRootList must hold at least
	/// three entries.
	/// </summary>
	public void ReceiveLevelUpReward(int level = 2) {
		int pageIndex = (int)REWARD_TYPE.REWARDT_LEVELUP;
		if (pageRootList[pageIndex] && pageRootList[pageIndex].GetComponent<LevelUpUI>()) {
			pageRootList[pageIndex].GetComponent<LevelUpUI>().ReceiveLevelUpReward (level, true);
		}
	}
}
