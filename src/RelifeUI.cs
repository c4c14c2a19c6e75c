/*
 * Drives the revive prompt. Reset replays the moveRoot drop tween and holds the countdown until
 * DropOver ends the drop. Update then lowers showCountdown once every countdownStepTime seconds,
 * showing a "Time" sprite with the number. When the count goes below zero, the prompt hides and
 * level settlement opens as a failure. RelifeAction either spends the current diamond price to
 * revive or pauses the countdown for the pay UI, and RefrushByPay restarts it.
 */
using UnityEngine;

public class RelifeUI : MonoBehaviour {
	public GameObject moveRoot;
	
	public GameObject prefabCountdownSecond;
	private GameObject countdownSecond = null;
	public GameObject countdownRoot;
	private int showCountdown = 0;
	public float countdownStepTime = 2f;
	private float lapsedTime = 0;
	
	private GameObject callbackObject = null;
	
	public GameObject reLifeCastLabel;
	private int relifeCastDiamond = 200;
	/// <summary>
	/// Price by Global.reLifeCastDiamondIndex; every revive past the last entry costs 200.
	/// </summary>
	private int[] reLifeCastArry = new int[] {50, 100, 150, 200};
	
	public int countdownLength = 5;
	
	private bool isCountdown = true;
	
	private Vector3 playerRelifePos = new Vector3(0, 0, 0);
	
	private bool isDropDown = true;
	
	void Start() {
	}
	
	void Update() {
		if(!isCountdown) {
			return;
		}
		
		if(isDropDown) {
			return;
		}
		
		// With countdownLength 5 and a step of 2 s, DropOver shows 5. Steps at 2, 4, ... 10 s show
		// 4 down to 0, and at 12 s the count hits -1 and settlement opens.
		lapsedTime += Time.deltaTime;
		if(lapsedTime > countdownStepTime) {
			lapsedTime = 0;
			showCountdown--;
			if(showCountdown < 0) {
				gameObject.SetActive(false);
				Global.missionComplete = false;
				GlobalUI.self.ShowLevelSettlement();
			} else {
				SetCountdownSecond();
			}
		}
	}
	
	public void SetInfo(GameObject callback, Vector3 relifePos) {
		this.callbackObject = callback;
		this.playerRelifePos = relifePos;
		if(reLifeCastLabel && reLifeCastLabel.GetComponent<UILabel>()) {
			// Clamps the index to the last price instead of reading past the array.
			if(Global.reLifeCastDiamondIndex >= reLifeCastArry.Length) {
				relifeCastDiamond = reLifeCastArry[reLifeCastArry.Length - 1];
			} else {
				relifeCastDiamond = reLifeCastArry[Global.reLifeCastDiamondIndex];
			}
			reLifeCastLabel.GetComponent<UILabel>().text = relifeCastDiamond.ToString();
		}
	}
	
	public void Reset() {
		lapsedTime = 0;
		showCountdown = countdownLength;
		isCountdown = true;
		isDropDown = true;
		if(moveRoot && moveRoot.GetComponent<TweenPosition>()) {
			moveRoot.GetComponent<TweenPosition>().ResetToBeginning();
			moveRoot.GetComponent<TweenPosition>().Play();
		}
		if(countdownSecond) {
			Destroy(countdownSecond);
		}
	}
	
	void SetCountdownSecond() {
		if(countdownSecond) {
			Destroy(countdownSecond);
		}
		if(countdownRoot && prefabCountdownSecond) {
			countdownSecond = NGUITools.AddChild(countdownRoot, prefabCountdownSecond);
			if(countdownSecond.GetComponent<UISprite>()) {
				countdownSecond.GetComponent<UISprite>().spriteName = "Time" + showCountdown.ToString();
			}
		}
	}
	
	/// <summary>
	/// Short of diamonds, it stops the countdown and opens the pay UI. Otherwise it raises the
	/// price index, takes the diamonds and sets lives to 5, then saves before spawning the player
	/// at the stored position.
	/// </summary>
	void RelifeAction() {
		if(Global.currentDiamond < relifeCastDiamond) {
			isCountdown = false;
			GlobalUI.self.PopPayUI(false);
			return;
		}
		Global.reLifeCastDiamondIndex += 1;
		Global.currentDiamond -= relifeCastDiamond;
        Global.currentLife = 5;
		
		SaveData();
		
		GlobalUI.self.CreateNewPlayer(playerRelifePos, true, true);
		gameObject.SetActive(false);
	}
	
	public void DropOver() {
		isDropDown = false;
		SetCountdownSecond();
	}
	
	/// <summary>
	/// Leaves isDropDown unchanged; a full restart of the countdown also needs the drop to be over.
	/// </summary>
	public void RefrushByPay() {
		lapsedTime = 0;
		showCountdown = countdownLength;
		isCountdown = true;
		SetCountdownSecond();
	}
	
	void SaveData() {
		GameObject globalObj = GameObject.Find("GlobalData");
		if(globalObj && globalObj.GetComponent<Global>()) {
			globalObj.GetComponent<Global>().SaveData();
		}
	}
}
