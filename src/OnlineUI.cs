/*
 * Runs a daily online-time reward panel with three tiers that unlock at 300, 900 and 1800 seconds
 * of play. Play time is always computed as Global.onlineLapsedTime plus Time.realtimeSinceStartup,
 * and Global.onlineReceiveList holds one claimed flag per tier. Start resets the tiers once a full
 * day has passed. Update ticks the countdown labels and re-runs SetOnlineReward once as each
 * threshold is crossed. The Receive methods grant a tier, save, then call SetOnlineReward again,
 * so the buttons, signs and the parent RewardUI tip match the flags.
 */
using UnityEngine;
using System.Collections.Generic;
public class OnlineUI : MonoBehaviour {

	public GameObject rewardUIRoot;
	public UILabel onlineLapsedTimeLabel;
	
	/// <summary>
	/// These are parallel lists indexed by tier: the claim button, the already-received sign and
	/// the countdown label for tiers 0 to 2.
	/// </summary>
	public List<GameObject> receiveButton = new List<GameObject>();
	public List<GameObject> receiveSignList = new List<GameObject>();
	/// <summary>
	/// Update reads entries 0, 1 and 2 every frame, so this list needs at least three items, each
	/// with a UILabel.
	/// </summary>
	public List<GameObject> coundownList = new List<GameObject>();
	/// <summary>
	/// Each flag is set once its tier's threshold has triggered a refresh, so SetOnlineReward runs
	/// once per crossing rather than every frame.
	/// </summary>
	private bool refrush01 = false;
	private bool refrush02 = false;
	private bool refrush03 = false;
	
	
	// Use this for initialization
	void Start () {
		System.DateTime now = System.DateTime.Now.Date;
		System.TimeSpan nowTimeSpan = System.DateTime.Now - now;
		// TimeSpan.Days counts whole days, so a reset needs 24 full hours since the stored time.
		// For example, a stored day D at 00:00 and a start on D+1 at 08:00 give 1 day 8 h, which
		// resets.
		System.TimeSpan targetTimeSpan = System.DateTime.Now - Global.lastOnlineRewardTime;
		if (targetTimeSpan.Days >= 1) {
			// Storing the date rather than the current time anchors the next reset to midnight.
			Global.lastOnlineRewardTime = System.DateTime.Now.Date;
			// Rebuild exactly three unclaimed flags, one per tier, and restart the accumulated
			// time at zero.
			Global.onlineReceiveList.Clear();
			Global.onlineReceiveList.Add(false);
			Global.onlineReceiveList.Add(false);
			Global.onlineReceiveList.Add(false);
			Global.onlineLapsedTime = 0f;     	   		 
			// The reset is saved only when the GlobalData object and its Global component both
			// exist.
			GameObject globalData = GameObject.Find ("GlobalData");
			if (globalData && globalData.GetComponent<Global> ())
				globalData.GetComponent<Global> ().SaveData ();	
		}
		SetOnlineReward ();
	}
	
	// Update is called once per frame
	void Update () {
		// This truncates play seconds to an int, and ToString gives hh:mm:ss, so 754.9 s shows as
		// 00:12:34.
		System.TimeSpan lapsedTimeSpan = new System.TimeSpan(0, 0, (int)(Global.onlineLapsedTime + Time.realtimeSinceStartup));
		// The highest threshold is tested first, and the else-if allows at most one refresh per
		// frame. A session starting at 1000 s refreshes for 900 on the first frame and for 300 on
		// the next.
		if ((Global.onlineLapsedTime + Time.realtimeSinceStartup) > 1800 && !refrush03) {
			SetOnlineReward();
			refrush03 = true;
		}
		else if ((Global.onlineLapsedTime + Time.realtimeSinceStartup) > 900 && !refrush02) {
			SetOnlineReward();
			refrush02 = true;
		}
		else if ((Global.onlineLapsedTime + Time.realtimeSinceStartup) > 300 && !refrush01) {
			SetOnlineReward();
			refrush01 = true;
		}
		if (onlineLapsedTimeLabel)
			onlineLapsedTimeLabel.text = lapsedTimeSpan.ToString();
		// Countdown labels are written only while visible; SetOnlineReward hides them once a tier
		// is claimable or claimed.
		if (coundownList[0].activeSelf) {
			coundownList[0].GetComponent<UILabel>().text = lapsedTimeSpan.ToString() + "/00:05:00";
		}
		if (coundownList[1].activeSelf) {
			coundownList[1].GetComponent<UILabel>().text = lapsedTimeSpan.ToString() + "/00:15:00";
		}
		if (coundownList[2].activeSelf) {
			coundownList[2].GetComponent<UILabel>().text = lapsedTimeSpan.ToString() + "/00:30:00";
		}
	}
	
	/// <summary>
	/// Sets the online reward.
	/// </summary>
	private void SetOnlineReward () {
		// This is true if any tier is reached but not yet claimed; it becomes
		// Global.isOnlineReward, which drives the tab tip.
		bool isReward = false;
		for (int i = 0; i < receiveButton.Count; i++) {
			// Buttons beyond the flag count are left untouched.
			if (i < Global.onlineReceiveList.Count) {
				if (!Global.onlineReceiveList[i]) {
					if (i == 0 && (Global.onlineLapsedTime + Time.realtimeSinceStartup) > 300) {
						receiveButton[i].SetActive(true);
						coundownList[i].SetActive(false);
						isReward = true;
					}
					else if (i == 1 && (Global.onlineLapsedTime + Time.realtimeSinceStartup) > 900) {
						receiveButton[i].SetActive(true);
						coundownList[i].SetActive(false);
						isReward = true;
					}
					else if (i == 2 && (Global.onlineLapsedTime + Time.realtimeSinceStartup) > 1800) {
						receiveButton[i].SetActive(true);
						coundownList[i].SetActive(false);
						isReward = true;
					}
					else {
						// The tier is unclaimed but not yet reached, so hide the button and leave
						// the countdown showing.
						receiveButton[i].SetActive(false);
					}	
				}
				else {
					// The tier is already claimed, so show the received sign in place of the
					// button and countdown.
					receiveButton[i].SetActive(false);
					receiveSignList[i].SetActive(true);
					coundownList[i].SetActive(false);
				}
			}
		}
		Global.isOnlineReward = isReward;
		if (rewardUIRoot) {
			rewardUIRoot.GetComponent<RewardUI>().RefrushRewardTips();
		}
	}
	
	/// <summary>
	/// Receive01
	/// </summary>
	private void Receive01 () {
		// The threshold is checked again so a click cannot grant the tier early.
		if (Global.onlineReceiveList.Count > 0 && (Global.onlineLapsedTime + Time.realtimeSinceStartup) > 300) {
			Global.currentGold += 1000;
			Global.onlineReceiveList[0] = true;
			GameObject globalData = GameObject.Find ("GlobalData");
			if (globalData && globalData.GetComponent<Global> ())
				globalData.GetComponent<Global> ().SaveData ();
			AchievementTips.self.AchievementComplete(AchievementTips.COMPLETE_TYPE.COMPLETET_GOLD);
			ToastTips.self.ShowToast(ToastTips.TOAST_TYPE.TOASTT_RECIEVE, new string[]{"金币X1000"});
			// Re-run so the claimed tier switches to its received sign and the tip is
			// recalculated.
			SetOnlineReward();
		}
		// Currency labels refresh even when nothing was granted.
		if (rewardUIRoot) {
			rewardUIRoot.GetComponent<RewardUI>().RefrushUI();
		}
	}
	
	/// <summary>
	/// Receive02
	/// </summary>
	private void Receive02 () {
		// Tier two grants 10 diamonds and 100 points after 900 seconds.
		if (Global.onlineReceiveList.Count > 1 && (Global.onlineLapsedTime + Time.realtimeSinceStartup) > 900) {
			Global.currentDiamond += 10;
			Global.currentPoints += 100;
			Global.onlineReceiveList[1] = true;
			GameObject globalData = GameObject.Find ("GlobalData");
			if (globalData && globalData.GetComponent<Global> ())
				globalData.GetComponent<Global> ().SaveData ();
			ToastTips.self.ShowToast(ToastTips.TOAST_TYPE.TOASTT_RECIEVE, new string[]{"钻石X10", "积分X100"});
			SetOnlineReward();
		}
		if (rewardUIRoot) {
			rewardUIRoot.GetComponent<RewardUI>().RefrushUI();
		}
	}
	
	/// <summary>
	/// Receive03
	/// </summary>
	private void Receive03 () {
		// Tier three grants 50 diamonds, 1000 gold and 100 points after 1800 seconds.
		if (Global.onlineReceiveList.Count > 2 && (Global.onlineLapsedTime + Time.realtimeSinceStartup) > 1800) {
			Global.currentDiamond += 50;
			Global.currentGold += 1000;
			Global.currentPoints += 100;
			Global.onlineReceiveList[2] = true;
			GameObject globalData = GameObject.Find ("GlobalData");
			if (globalData && globalData.GetComponent<Global> ())
				globalData.GetComponent<Global> ().SaveData ();
			AchievementTips.self.AchievementComplete(AchievementTips.COMPLETE_TYPE.COMPLETET_GOLD);
			ToastTips.self.ShowToast(ToastTips.TOAST_TYPE.TOASTT_RECIEVE, new string[]{"钻石X50", "金币X1000", "积分X100"});
			SetOnlineReward();
		}
		if (rewardUIRoot) {
			rewardUIRoot.GetComponent<RewardUI>().RefrushUI();
		}
	}
}
