/*
 * Shows six diamond packs, each with its price and amount, and passes purchases through one
 * PayActionNN and PayCallbackNN pair per pack, both keyed to the same diamondNN amount. On
 * Android, a PayAction stores this page in Global.curPayPage and calls MM.Buy with that pack's
 * code. The matching PayCallback credits Global.currentDiamond, clears the first-purchase flag,
 * refreshes the label and saves. ClosePayUI destroys the page, then refreshes whichever other UI
 * is open and may resume the game.
 */
using UnityEngine;

public class PayUI : MonoBehaviour {

	public UILabel	diamondLabel;
	public UILabel	goldLabel;

	public GameObject sell01;
	public GameObject	goodsTips01;
	public UILabel	payLabel01;
	public UILabel moneyLabel01;

	public GameObject sell02;
	public GameObject	goodsTips02;
	public UILabel	payLabel02;
	public UILabel moneyLabel02;

	public GameObject sell03;
	public GameObject	goodsTips03;
	public UILabel	payLabel03;
	public UILabel moneyLabel03;

	public GameObject sell04;
	public GameObject	goodsTips04;
	public UILabel	payLabel04;
	public UILabel moneyLabel04;

	public GameObject sell05;
	public GameObject	goodsTips05;
	public UILabel	payLabel05;
	public UILabel moneyLabel05;

	public GameObject sell06;
	public GameObject	goodsTips06;
	public UILabel	payLabel06;
	public UILabel moneyLabel06;

	/// <summary>
	/// Pack amounts by slot, largest first, paired by suffix with the prices below: slot 01 gives
	/// 3750 diamonds for 30.
	/// </summary>
	int diamond01 = 3750;
	int	diamond02 = 2400;
	int	diamond03 = 1725;
	int	diamond04 = 1100;
	int	diamond05 = 525;
	int	diamond06 = 100;

	int money01 = 30;
	int	money02 = 20;
	int	money03 = 15;
	int	money04 = 10;
	int	money05 = 5;
	int	money06 = 1;

	void Start ()
	{
		Debuger.Log(GlobalUI.self.lastUI);
		GlobalUI.self.ShowSnowCamera(true);
		if (goldLabel)
		{
			goldLabel.text = Global.currentGold.ToString();
		}
		RefrushDiamond();

		// Each price label is the pack's price followed by a fixed suffix.
		moneyLabel01.text = money01.ToString()+" 元购买";
		moneyLabel02.text = money02.ToString()+" 元购买";
		moneyLabel03.text = money03.ToString()+" 元购买";
		moneyLabel04.text = money04.ToString()+" 元购买";
		moneyLabel05.text = money05.ToString()+" 元购买";
		moneyLabel06.text = money06.ToString()+" 元购买";

		// Amount labels read, for example, "X3750".
		payLabel01.text = "X"+diamond01.ToString();
		payLabel02.text = "X"+diamond02.ToString();
		payLabel03.text = "X"+diamond03.ToString();
		payLabel04.text = "X"+diamond04.ToString();
		payLabel05.text = "X"+diamond05.ToString();
		payLabel06.text = "X"+diamond06.ToString();
		
	}

	void Update ()
	{
	
	}

	void RefrushDiamond()
	{
		if (diamondLabel)
		{
			diamondLabel.text = Global.currentDiamond.ToString();
		}
	}
	
	/// <summary>
	/// Destroy takes effect at the end of the frame, so the refresh calls after it still run.
	/// </summary>
	void ClosePayUI()
	{
		Destroy(this.gameObject);
		GlobalUI.self.RefrushShopDiamonde();
		SaveData();
		GlobalUI.self.RefrushRelifeByPay();
		// Gameplay resumes only when the game UI is open, the player is not in the revive state,
		// and the achievement UI is not showing.
		if (GlobalUI.self.isAchievmentUI)
		{
			GlobalUI.self.RefrushAchievementUI();
		}
		else if (GlobalUI.self.IsGameUI() && !GlobalUI.self.IsRelifeState())
		{
			Global.isRun = true;
		}
		if (GlobalUI.self.IsEnchanceUI())
		{
			GlobalUI.self.RefrushEnchanceDiamond();
		}
		if (GlobalUI.self.IsDepotUI())
		{
			GlobalUI.self.RefrushDepotDiamond();
		}
		// Undoes the snow camera that Start turned on, but only when this page was opened from the
		// map or game UI.
		if (GlobalUI.self.lastUI == GlobalUI.MainUIState.MainUIS_MapUI || GlobalUI.self.lastUI == GlobalUI.MainUIState.MainUIS_GameUI)
		{
			GlobalUI.self.ShowSnowCamera(false);
		}
	}

	void PayAction01()
	{
		// Purchase requests are sent only on Android. On any other platform the button does
		// nothing.
		if (Application.platform == RuntimePlatform.Android)
		{
			Global.curPayPage = this.gameObject;
			Debug.Log("购买"+diamond01.ToString()+"钻石请求!");
			MM.Buy("PAYCODE_PLACEHOLDER_06");
		}
	}

	public void PayCallback01()
	{
		Debug.Log("UI显示"+diamond01.ToString()+"钻石成功充值.");
		Global.currentDiamond += diamond01;
		if (Global.firstBuy)
		{
			Global.firstBuy = false;
		}
		RefrushDiamond();
		Global.RechargeDiamond(diamond01);
		SaveData();
	}

	void PayAction02()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			Global.curPayPage = this.gameObject;
			Debug.Log("购买"+diamond02.ToString()+"钻石请求!");
			MM.Buy("PAYCODE_PLACEHOLDER_05");
		}
	}

	public void PayCallback02()
	{
		Debug.Log("UI显示"+diamond02.ToString()+"钻石成功充值.");
		Global.currentDiamond += diamond02;
		if (Global.firstBuy)
		{
			Global.firstBuy = false;
		}
		RefrushDiamond();
		Global.RechargeDiamond(diamond02);
		SaveData();
	}

	void PayAction03()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			Global.curPayPage = this.gameObject;
			Debug.Log("购买"+diamond03.ToString()+"钻石请求!");
			MM.Buy("PAYCODE_PLACEHOLDER_04");
		}
	}

	public void PayCallback03()
	{
		Debug.Log("UI显示"+diamond03.ToString()+"钻石成功充值.");
		Global.currentDiamond += diamond03;
		if (Global.firstBuy)
		{
			Global.firstBuy = false;
		}
		RefrushDiamond();
		Global.RechargeDiamond(diamond03);
		SaveData();
	}

	void PayAction04()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			Global.curPayPage = this.gameObject;
			Debug.Log("购买"+diamond04.ToString()+"钻石请求!");
			MM.Buy("PAYCODE_PLACEHOLDER_03");
		}
	}

	public void PayCallback04()
	{
		Debug.Log("UI显示"+diamond04.ToString()+"钻石成功充值.");
		Global.currentDiamond += diamond04;
		if (Global.firstBuy)
		{
			Global.firstBuy = false;
		}
		RefrushDiamond();
		Global.RechargeDiamond(diamond04);
		SaveData();
	}

	void PayAction05()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			Global.curPayPage = this.gameObject;
			Debug.Log("购买"+diamond05.ToString()+"钻石请求!");
			MM.Buy("PAYCODE_PLACEHOLDER_02");
		}
	}

	public void PayCallback05()
	{
		Debug.Log("UI显示"+diamond05.ToString()+"钻石成功充值.");
		Global.currentDiamond += diamond05;
		if (Global.firstBuy)
		{
			Global.firstBuy = false;
		}
		RefrushDiamond();
		Global.RechargeDiamond(diamond05);
		SaveData();
	}

	void PayAction06()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			Global.curPayPage = this.gameObject;
			Debug.Log("1元购买"+diamond06.ToString()+"钻石请求!");
			MM.Buy("PAYCODE_PLACEHOLDER_01");
		}
	}

	public void PayCallback06()
	{
		Debug.Log("UI显示"+diamond06.ToString()+"钻石成功充值.");
		Global.currentDiamond += diamond06;
		if (Global.firstBuy)
		{
			Global.firstBuy = false;
		}
		RefrushDiamond();
		Global.RechargeDiamond(diamond06);
		SaveData();
	}

	/// <summary>
	/// Saving is skipped when no GlobalData object with a Global component exists.
	/// </summary>
	void SaveData()
	{
		GameObject data = GameObject.Find("GlobalData");
		if (data && data.GetComponent<Global>())
		{
			data.GetComponent<Global>().SaveData();
		}
	}
}
