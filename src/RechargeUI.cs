/*
 * Shows four diamond packs with their prices and handles purchase requests and their completion.
 * On Android, a PayAction stores this object in Global.curPayPage and passes a per-pack code to
 * MM.Buy; on other platforms it does nothing. The matching public PayCallback then adds the pack's
 * diamonds, clears Global.firstBuy, updates the label, passes the amount to Global.RechargeDiamond
 * and saves.
 */
using UnityEngine;
public class RechargeUI : MonoBehaviour {

	public GameObject rewardUIRoot;
	public UILabel diamondLabel;
	//Sell01
	public GameObject sell01;
	public GameObject goodsTips01;
	public UILabel payLabel01;
	public UILabel moneyLabel01;

	//Sell02
	public GameObject sell02;
	public GameObject goodsTips02;
	public UILabel payLabel02;
	public UILabel moneyLabel02;

	//Sell03
	public GameObject sell03;
	public GameObject goodsTips03;
	public UILabel payLabel03;
	public UILabel moneyLabel03;

	//Sell04
	public GameObject sell04;
	public GameObject goodsTips04;
	public UILabel payLabel04;
	public UILabel moneyLabel04;

	/// <summary>
	/// Diamonds per pack, paired by number with the prices below; for example, pack 01 gives 3750
	/// for 30.
	/// </summary>
	private int diamond01 = 3750;
	private int diamond02 = 1725;
	private int diamond03 = 1100;
	private int diamond04 = 525;

	/// <summary>
	/// Prices appear on the buy labels as the number followed by 元购买.
	/// </summary>
	private int money01 = 30;
	private int money02 = 15;
	private int money03 = 10;
	private int money04 = 5;

	// Use this for initialization
	void Start () {
		// Labels are filled once from these fields, so changing a pack means editing both its
		// diamond and its money value.
		moneyLabel01.text = money01.ToString () + " 元购买";
		moneyLabel02.text = money02.ToString () + " 元购买";
		moneyLabel03.text = money03.ToString () + " 元购买";
		moneyLabel04.text = money04.ToString () + " 元购买";

		payLabel01.text = "X" + diamond01.ToString ();
		payLabel02.text = "X" + diamond02.ToString ();
		payLabel03.text = "X" + diamond03.ToString ();
		payLabel04.text = "X" + diamond04.ToString ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void RefrushDiamond () {
		if (diamondLabel)
			diamondLabel.text = Global.currentDiamond.ToString ();
	}

	private void PayAction01 () {
		// Purchases are only requested on Android; on any other platform the button has no effect.
		if (Application.platform == RuntimePlatform.Android) {
			Global.curPayPage = this.gameObject;
			Debug.Log("购买" + diamond01.ToString() + "钻石请求!");
			MM.Buy("PAYCODE_PLACEHOLDER_01");
		}
	}

	//RadyPay 01
	public void PayCallback01 () {
		// This is the completion step for pack 01. Diamonds are added and the label refreshed, and
		// the save runs last so the stored data includes the new total.
		Debug.Log("UI显示" + diamond01.ToString() + "钻石成功充值.");
		Global.currentDiamond += diamond01;
		// Any pack's callback clears this flag, so it stays false after the first completed
		// purchase.
		if (Global.firstBuy)
			Global.firstBuy = false;
		RefrushDiamond();
		Global.RechargeDiamond (diamond01);
		SaveData ();
	}

	private void PayAction02 () {
		if (Application.platform == RuntimePlatform.Android) {
			Global.curPayPage = this.gameObject;
			Debug.Log("购买" + diamond02.ToString() + "钻石请求!");
			MM.Buy("PAYCODE_PLACEHOLDER_02");
		}
	}

	//RadyPay 02
	public void PayCallback02 () {
		// Same steps as pack 01, for 1725 diamonds.
		Debug.Log("UI显示" + diamond02.ToString() + "钻石成功充值.");
		Global.currentDiamond += diamond02;
		if (Global.firstBuy)
			Global.firstBuy = false;
		RefrushDiamond();
		Global.RechargeDiamond (diamond02);
		SaveData ();
	}

	private void PayAction03 () {
		if (Application.platform == RuntimePlatform.Android) {
			Global.curPayPage = this.gameObject;
			Debug.Log("购买" + diamond03.ToString() + "钻石请求!");
			MM.Buy("PAYCODE_PLACEHOLDER_03");
		}
	}

	//RadyPay 03
	public void PayCallback03 () {
		// Same steps as pack 01, for 1100 diamonds.
		Debug.Log("UI显示" + diamond03.ToString() + "钻石成功充值.");
		Global.currentDiamond += diamond03;
		if (Global.firstBuy)
			Global.firstBuy = false;
		RefrushDiamond();
		Global.RechargeDiamond (diamond03);
		SaveData ();
	}

	private void PayAction04 () {
		if (Application.platform == RuntimePlatform.Android) {
			Global.curPayPage = this.gameObject;
			Debug.Log("购买" + diamond04.ToString() + "钻石请求!");
			MM.Buy("PAYCODE_PLACEHOLDER_04");
		}
	}

	//RadyPay 04
	public void PayCallback04 () {
		// Same steps as pack 01, for 525 diamonds.
		Debug.Log("UI显示" + diamond04.ToString() + "钻石成功充值.");
		Global.currentDiamond += diamond04;
		if (Global.firstBuy)
			Global.firstBuy = false;
		RefrushDiamond();
		Global.RechargeDiamond (diamond04);
		SaveData ();
	}
	
	/// <summary>
	/// Every callback uses this shared save; it does nothing without the GlobalData object and its
	/// Global component.
	/// </summary>
	private void SaveData () {
		GameObject Obj = GameObject.Find ("GlobalData");
		if (Obj && Obj.GetComponent<Global> ())
			Obj.GetComponent<Global> ().SaveData ();
	}
}
