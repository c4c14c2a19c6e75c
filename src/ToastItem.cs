/*
 * Drives one pop-up dialog created by ToastTips: SetInfo fills the label, records the toast type
 * and shows up to three buttons, and the button callbacks then act on that stored type. Diamond
 * purchases (enhance items, bullets, bombs) are checked and applied here against Global, and a
 * shortfall opens a new diamond top-up dialog through ToastTips.self. Paid purchases go through
 * MM.Buy after recording this object in Global.curPayPage, and the matching Buy...Callback method
 * applies the result and closes the dialog. Prices for the diamond items are read from the Shop
 * table in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToastItem : MonoBehaviour 
{
	public UILabel					infoLabel;
	public GameObject               button01;
    public GameObject               button02;
    public GameObject               button03;
    public UILabel					button01Label;
	public UILabel					button02Label;
    public UILabel                  button03Label;

    /// <summary>
    /// Fly-out tween for the dialog; SetButtonAction removes it as soon as any button is shown.
    /// </summary>
    public TweenPosition flyOut;

	/// <summary>
	/// Type given to SetInfo, which every button callback switches on; if SetInfo never sets it, it
	/// stays TOASTT_DEFAULT (enum value 0) and Button01Callback does nothing.
	/// </summary>
	private ToastTips.TOAST_TYPE	curToastType;
    /// <summary>
    /// Diamond costs of the four enhance items in Start's order, so index 0 serves TOASTT_ENHANCE01
    /// and index 3 serves TOASTT_ENHANCE04; stays empty if the Shop data is not found.
    /// </summary>
    private List<int>               enhanceCastList = new List<int>();
    /// <summary>
    /// Bullet and bomb prices and pack sizes from the Shop table; all four stay 0 if that table is
    /// not found.
    /// </summary>
    private int                     bulletCast = 0;
    private int                     bulletCount = 0;
    private int                     bombCast = 0;
    private int                     bombCount = 0;

    /// <summary>
    /// Pack chosen by the int SetInfo and read later by BuyDiamond and BuyDimaondCallback, so the
    /// pack bought and credited is the one offered in the label.
    /// </summary>
    private int                     payDiamondCount = 0;
    private int                     payRMB = 0;
    private string                  payCode = string.Empty;
    /// <summary>
    /// Object handed over by ToastTips; only the sign-in and shop-item confirmations look for a
    /// component on it.
    /// </summary>
    private GameObject              callbackObject = null;


    /// <summary>
    /// Three parallel tables read at the same index: price, diamonds in the pack, purchase code.
    /// Diamond amounts ascend, so the first entry that covers a shortfall is the smallest pack that
    /// does.
    /// </summary>
    int[] payRMBAryy = new int[]{1,5,10,15,20,30};
    int[] payDataArry = new int[]{100,525,1100,1725,2400,3750};
    string[] payCodeArry = new string[]{"<PAYCODE_01>", "<PAYCODE_02>", "<PAYCODE_03>", "<PAYCODE_04>", "<PAYCODE_05>", "<PAYCODE_06>"};
	
	/// <summary>
	/// Reads prices once at startup: shop entries 140010 to 140013 fill enhanceCastList in order,
	/// 140005 is the bullet offer and 140004 the bomb offer.
	/// </summary>
	void Start () 
	{
        FAccess_Data shopData = null;
        if (FAccess_Loader.Handle().GetAccessData("Shop", ref shopData) && null != shopData)
        {
            for (int i = 0; i < 4;++i)
            {
                int castID = shopData.GetAccessPropValue<int>(140010 + i, "Buy");
                enhanceCastList.Add(castID);
            }
            bulletCast = shopData.GetAccessPropValue<int>(140005, "Buy");
            bulletCount = shopData.GetAccessPropValue<int>(140005, "Count");
            bombCast = shopData.GetAccessPropValue<int>(140004, "Buy");
            bombCount = shopData.GetAccessPropValue<int>(140004, "Count");
        }
	}

	void Update () 
	{}

	/// <summary>
	/// Unity's Destroy takes effect at the end of the frame, so the check below still runs;
	/// clearing isPopLegal lets ToastTips show the next legal-activation toast, which it skips
	/// while the flag is set.
	/// </summary>
	public	void	PopOver()
	{
		Destroy(this.gameObject);
        if (ToastTips.TOAST_TYPE.TOASTT_LEGAL == curToastType)
        {
            ToastTips.self.isPopLegal = false;
        }
    }
	
	/// <summary>
	/// Labels are passed in left, middle, right order, and an empty string leaves that button
	/// untouched. Types that get no labels here, or have no case at all such as TOASTT_NOBUY, show
	/// no buttons and keep the fly-out tween.
	/// </summary>
	public	void	SetInfo(ToastTips.TOAST_TYPE toastType = ToastTips.TOAST_TYPE.TOASTT_DEFAULT , string showInfo = "")
	{
		infoLabel.text = showInfo;
		curToastType = toastType;
		switch (toastType)
		{
		case	ToastTips.TOAST_TYPE.TOASTT_DEFAULT:
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_GOLD:
            SetButtonAction("马上充值", string.Empty, "忍痛离开");
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_DIAMOND:
            SetButtonAction("马上充值", string.Empty, "忍痛离开");
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_POINT:
            // Only the middle button is shown; Button02Callback just closes for this type instead
            // of opening the shop.
            SetButtonAction(string.Empty, "确定", string.Empty);
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_USEDIAMOND:
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_USEGOLD:
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_USEPOINT:
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_IDENTIFYFAIL:
			SetButtonAction("马上开启", "商城购买", "忍痛离开");
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_IDENTIFY:
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_USEITEM:
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_LEVELLOW:
            SetButtonAction("去购买", string.Empty, "取消");
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_EQUIPITEM:
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_LOADLOW:
			SetButtonAction("马上强化", string.Empty,"取消");
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_SELL:
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_ENHANCE01:
			SetButtonAction("马上购买", string.Empty, "取消");
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_ENHANCE02:
			SetButtonAction("马上购买", string.Empty, "取消");
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_ENHANCE03:
			SetButtonAction("马上购买", string.Empty, "取消");
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_ENHANCE04:
			SetButtonAction("马上购买", string.Empty, "取消");
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_ACHIEVEMENTKILL:
			SetButtonAction("进入关卡", string.Empty,"取消");
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_ACHIEVEMENTRECHARGE:
			SetButtonAction("马上补足", string.Empty,"取消");
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_ACHIEVEMENTLEVEL:
			SetButtonAction("进入关卡", string.Empty,"取消");
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_ACHIEVEMENTENHANCE:
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_ACHIEVEMENTOTHER:
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_RECIEVE:
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_ALLRECIEVE:
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_ENHANCELOADLOW:
            SetButtonAction(string.Empty, "确定", string.Empty);
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_ENHANCELEVELMAX:
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_SIGNUSEDIAMOND:
			SetButtonAction("补签", string.Empty,"取消");
			break;
		case	ToastTips.TOAST_TYPE.TOASTT_BUYGIFTSOK:
			SetButtonAction("进入背包", string.Empty, "取消");
			break;
        case ToastTips.TOAST_TYPE.TOASTT_BULLET:
            SetButtonAction("马上购买", string.Empty, "取消");
            break;
        case ToastTips.TOAST_TYPE.TOASTT_BOMB:
            SetButtonAction("马上购买", string.Empty, "取消");
            break;
        case ToastTips.TOAST_TYPE.TOASTT_GAMEDIAMOND:
            SetButtonAction("马上充值", string.Empty, "忍痛离开");
            break;
        case ToastTips.TOAST_TYPE.TOASTT_LEGAL:
            SetButtonAction("马上激活", string.Empty, "忍痛离开");
            break;
        case ToastTips.TOAST_TYPE.TOASTT_BUYSHOPITEM:
            SetButtonAction("确定购买", string.Empty, "取消");
            break;
		}
	}

    /// <summary>
    /// Top-up dialog for a diamond shortfall. Example: lackDiamond 600 skips 100 and 525 and stops
    /// at 1100, so the label offers 1100 diamonds for 10 and payCode takes index 2. With
    /// lackDiamond 0 or less nothing is set at all, not even the type or the label.
    /// </summary>
    public void SetInfo(ToastTips.TOAST_TYPE toastType = ToastTips.TOAST_TYPE.TOASTT_DEFAULT, int lackDiamond = 0, string showInfo = "")
    {
        if (lackDiamond > 0)
        {
            infoLabel.text = showInfo;
            int count = payDataArry.Length;
            for (int i = 0; i < count;++i)
            {
                if (lackDiamond <= payDataArry[i])
                {
                    payDiamondCount = payDataArry[i];
                    payCode = payCodeArry[i];
                    payRMB = payRMBAryy[i];
                    break;
                }
            }

            // No pack covers the shortfall (say 5000), so the largest, 3750 for 30, is used; this
            // relies on payDiamondCount still holding its initial 0.
            if (0 == payDiamondCount)
            {
                payDiamondCount = payDataArry[count - 1];
                payCode = payCodeArry[count - 1];
                payRMB = payRMBAryy[count - 1];
            }
            curToastType = toastType;
            infoLabel.text = showInfo + "\n\n你可以花费[00ff00]" + payRMB.ToString() + "元[ffffff]购买[ff0000]" + payDiamondCount.ToString() + "个钻石。";
            SetButtonAction("马上购买", string.Empty, "取消");
        }
    }
	
	/// <summary>
	/// Labels and shows each button whose text is non-empty and whose label is assigned; the
	/// GameObject is activated only if it is assigned too. Buttons are never hidden here, so their
	/// starting visibility comes from the prefab.
	/// </summary>
	private	void	SetButtonAction(string buttonInfo01, string buttonInfo02, string buttonInfo03)
	{
		bool isRun = false;
		if (null != button01Label && !string.Empty.Equals(buttonInfo01))
		{
            if (null != button01)
            {
                button01.SetActive(true);
            }
            button01Label.text = buttonInfo01;
			isRun = true;
		}
		
		if (null != button02Label && !string.Empty.Equals(buttonInfo02))
		{
            if (null != button02)
            {
                button02.SetActive(true);
            }
            button02Label.text = buttonInfo02;
			isRun = true;
		}

        if (null != button03Label && !string.Empty.Equals(buttonInfo03))
        {
            if (null != button03)
            {
                button03.SetActive(true);
            }
            button03Label.text = buttonInfo03;
            isRun = true;
        }

        // A dialog with any button loses its TweenPosition component, so the fly-out animation no
        // longer runs on it; a button-less toast keeps it.
        if (isRun && null != flyOut)
		{
            Destroy(flyOut);
        }
	}
	
	/// <summary>
	/// Left-button action. Most cases close the dialog with PopOver; TOASTT_IDENTIFYFAIL and
	/// TOASTT_DIAMONDSUPPLE leave it open until their purchase callback closes it.
	/// </summary>
	void	Button01Callback()
	{
		switch (curToastType)
		{
		case ToastTips.TOAST_TYPE.TOASTT_DEFAULT:
			break;
		case ToastTips.TOAST_TYPE.TOASTT_GOLD:
			GlobalUI.self.ShowShopUI(false);
            PopOver();
			break;
		case ToastTips.TOAST_TYPE.TOASTT_DIAMOND:
			GlobalUI.self.PopPayUI(false);
            PopOver();
			break;
		case ToastTips.TOAST_TYPE.TOASTT_POINT:
			break;
		case ToastTips.TOAST_TYPE.TOASTT_USEDIAMOND:
			break;
		case ToastTips.TOAST_TYPE.TOASTT_USEGOLD:
			break;
		case ToastTips.TOAST_TYPE.TOASTT_USEPOINT:
			break;
		case ToastTips.TOAST_TYPE.TOASTT_IDENTIFYFAIL:
			BuyIdentifyForever();
			break;
		case ToastTips.TOAST_TYPE.TOASTT_IDENTIFY:
			break;
		case ToastTips.TOAST_TYPE.TOASTT_USEITEM:
			break;
		case ToastTips.TOAST_TYPE.TOASTT_LEVELLOW:
			PopOver();
			GlobalUI.self.ShowShopUI(false);
			break;
		case ToastTips.TOAST_TYPE.TOASTT_EQUIPITEM:
			break;
		case ToastTips.TOAST_TYPE.TOASTT_LOADLOW:
			Global.currentSelectIndex = -1;
			Global.currentSelectUseIndex = 3;
			GlobalUI.self.ShowEnhanceUI();
			PopOver();
			break;
		case ToastTips.TOAST_TYPE.TOASTT_SELL:
			break;
		case ToastTips.TOAST_TYPE.TOASTT_ENHANCE01:
			// Reads the cost loaded in Start; with the Shop data missing the list is empty and
			// this index throws ArgumentOutOfRangeException.
			BuyEnhance(1, enhanceCastList[0]);
			PopOver();
			break;
		case ToastTips.TOAST_TYPE.TOASTT_ENHANCE02:
			BuyEnhance(2, enhanceCastList[1]);
			PopOver();
			break;
		case ToastTips.TOAST_TYPE.TOASTT_ENHANCE03:
			BuyEnhance(3, enhanceCastList[2]);
			PopOver();
			break;
		case ToastTips.TOAST_TYPE.TOASTT_ENHANCE04:
			BuyEnhance(4, enhanceCastList[3]);
			PopOver();
			break;
		case ToastTips.TOAST_TYPE.TOASTT_ACHIEVEMENTKILL:
			PopOver();
			GlobalUI.self.ShowGameUI();
			Global.isRun = true;
			break;
		case ToastTips.TOAST_TYPE.TOASTT_ACHIEVEMENTRECHARGE:
			PopOver();
			GlobalUI.self.PopPayUI(true);
			break;
		case ToastTips.TOAST_TYPE.TOASTT_ACHIEVEMENTLEVEL:
			PopOver();
			GlobalUI.self.ShowGameUI();
			Global.isRun = true;
			break;
		case ToastTips.TOAST_TYPE.TOASTT_ACHIEVEMENTENHANCE:
			PopOver();
			break;
		case ToastTips.TOAST_TYPE.TOASTT_ACHIEVEMENTOTHER:
			break;
		case ToastTips.TOAST_TYPE.TOASTT_RECIEVE:
			break;
		case ToastTips.TOAST_TYPE.TOASTT_ALLRECIEVE:
			break;
		case ToastTips.TOAST_TYPE.TOASTT_SIGNUSEDIAMOND:
			if ( (null != callbackObject) && (null != callbackObject.GetComponent<LoginReward>()) )
			{
				callbackObject.GetComponent<LoginReward>().AdditionSignCallback();
			}
			PopOver();
			break;
		case ToastTips.TOAST_TYPE.TOASTT_BUYGIFTSOK:
			GlobalUI.self.ShowDepotUI();
			PopOver();
			break;
        case ToastTips.TOAST_TYPE.TOASTT_BULLET:
            BuyBullet();
            PopOver();
            break;
        case ToastTips.TOAST_TYPE.TOASTT_BOMB:
            BuyBomb();
            PopOver();
            break;
        case ToastTips.TOAST_TYPE.TOASTT_GAMEDIAMOND:
            GlobalUI.self.PopPayUI(false);
            PopOver();
            break;
        case ToastTips.TOAST_TYPE.TOASTT_LEGAL:
            MM.Buy("<PAYCODE_LEGAL>");
            PopOver();
            break;
        case ToastTips.TOAST_TYPE.TOASTT_BUYSHOPITEM:
            if ( (null != callbackObject) && (null != callbackObject.GetComponent<ShopUI>()) )
            {
                callbackObject.GetComponent<ShopUI>().BuyItemCallback();
            }
            PopOver();
            break;
        case ToastTips.TOAST_TYPE.TOASTT_DIAMONDSUPPLE:
            // No PopOver here: the dialog stays open until BuyDimaondCallback credits the pack and
            // closes it.
            BuyDiamond();
            break;
		}
	}
	
	/// <summary>
	/// Middle button: closes first, then opens the shop, except for the two types that use this
	/// button as their only, plain confirmation.
	/// </summary>
	void	Button02Callback()
	{
		PopOver();
        if ((ToastTips.TOAST_TYPE.TOASTT_ENHANCELOADLOW == curToastType) || (ToastTips.TOAST_TYPE.TOASTT_POINT == curToastType))
        {
            return;
        }
		GlobalUI.self.ShowShopUI(false);
	}
    /// <summary>
    /// Right button: always closes; for the bullet, bomb and in-game diamond prompts it sets
    /// Global.isRun and clears Global.isPopToast, and for the top-up dialog it sets isRun only
    /// while the game screen is up.
    /// </summary>
    void Button03Callback()
    {
        PopOver();
        switch (curToastType)
		{
		case ToastTips.TOAST_TYPE.TOASTT_BULLET:
            Global.isRun = true;
            Global.isPopToast = false;
			break;
        case ToastTips.TOAST_TYPE.TOASTT_BOMB:
            Global.isRun = true;
            Global.isPopToast = false;
			break;
        case ToastTips.TOAST_TYPE.TOASTT_DIAMONDSUPPLE:
            if (GlobalUI.self.IsGameUI())
            {
                Global.isRun = true;
            }
            Global.isPopToast = false;
			break;
        case ToastTips.TOAST_TYPE.TOASTT_GAMEDIAMOND:
                
                Global.isRun = true;
                Global.isPopToast = false;
                break;
		}
    }
	
	/// <summary>
	/// Each case makes the same check: with too few diamonds it opens the top-up dialog for the
	/// shortfall and returns. Example: cost 50 with 30 held asks for 20, which offers the
	/// 100-diamond pack. A type outside 1 to 4 skips the check.
	/// </summary>
	private	void	BuyEnhance(int type, int castDimond)
	{
		switch (type)
		{
		case 1:
			if (Global.currentDiamond < castDimond)
			{ 
				ToastTips.self.ShowToast(ToastTips.TOAST_TYPE.TOASTT_DIAMONDSUPPLE, castDimond - Global.currentDiamond);
				return;                    
			}
			break;
		case 2:
			if (Global.currentDiamond < castDimond)
			{
				ToastTips.self.ShowToast(ToastTips.TOAST_TYPE.TOASTT_DIAMONDSUPPLE, castDimond - Global.currentDiamond);
				return;
			}
			break;
		case 3:
			if (Global.currentDiamond < castDimond)
			{
				ToastTips.self.ShowToast(ToastTips.TOAST_TYPE.TOASTT_DIAMONDSUPPLE, castDimond - Global.currentDiamond);
				return;
			}
			break;
		case 4:
			if (Global.currentDiamond < castDimond)
			{
				ToastTips.self.ShowToast(ToastTips.TOAST_TYPE.TOASTT_DIAMONDSUPPLE, castDimond - Global.currentDiamond);
				return;
			}
			break;
		}
		// The spend is taken and recorded before the item is added; the item ID is 100005 + type,
		// giving 100006 to 100009.
		Global.currentDiamond -= castDimond;
        Global.AddSpendDiamond(castDimond);
		
		Global.SAVE_ITEM saveItem = new Global.SAVE_ITEM();
		saveItem.count = 1;
		saveItem.enchantlvl = 0;
		saveItem.itemID = 100005 + type;
		Global.AddItemToBag(saveItem);
		
		GlobalUI.self.ToastBuyEnhanceCallback();
		GlobalUI.self.RefrushEnchanceDiamond();
		
		// Saves through the Global component on the GlobalData object, skipped if that object or
		// component is absent.
		GameObject globalDataManager = GameObject.Find("GlobalData");
		if ((null != globalDataManager) && (null != globalDataManager.GetComponent<Global>()))
		{
			globalDataManager.GetComponent<Global>().SaveData();
		}
	}
    /// <summary>
    /// Same check as BuyEnhance; on success it also sets isRun and clears isPopToast, while on a
    /// shortfall those flags are left to the top-up dialog's buttons.
    /// </summary>
    private void BuyBullet()
    {
        if (Global.currentDiamond < bulletCast)
        {
            ToastTips.self.ShowToast(ToastTips.TOAST_TYPE.TOASTT_DIAMONDSUPPLE, bulletCast - Global.currentDiamond);
            return;
        }
        Global.currentDiamond -= bulletCast;
        Global.AddSpendDiamond(bulletCast);
        Global.currentBullet += bulletCount;
        Global.isRun = true;
        Global.isPopToast = false;
    }
    /// <summary>
    /// Bomb counterpart of BuyBullet, using bombCast and bombCount.
    /// </summary>
    private void BuyBomb()
    {
        if (Global.currentDiamond < bombCast)
        {
            ToastTips.self.ShowToast(ToastTips.TOAST_TYPE.TOASTT_DIAMONDSUPPLE, bombCast - Global.currentDiamond);
            return;
        }
        Global.currentDiamond -= bombCast;
        Global.AddSpendDiamond(bombCast);
        Global.currentBomb += bombCount;
        Global.isRun = true;
        Global.isPopToast = false;
    }

	public	void	SetCallbackObject(GameObject go)
	{
		callbackObject = go;
	}

    /// <summary>
    /// Records this object as Global.curPayPage before the MM.Buy request; the dialog is closed by
    /// BuyIdentifyCallback, not here.
    /// </summary>
    private void BuyIdentifyForever()
    {
        Global.curPayPage = gameObject;
        MM.Buy("<PAYCODE_IDENTIFY>");

    }
    /// <summary>
    /// Grants the purchase by setting Global.currentFreeIdentify to 1, then notifies, refreshes the
    /// bag, saves and closes; buyCode is not read.
    /// </summary>
    public void BuyIdentifyCallback(string buyCode)
    {
        Global.currentFreeIdentify = 1;
        GameSDK.SendToast("已经成功购买永久鉴定装置!");
        GlobalUI.self.RefrushDepotBag();
        GameObject globalDataManager = GameObject.Find("GlobalData");
        if ((null != globalDataManager) && (null != globalDataManager.GetComponent<Global>()))
        {
            globalDataManager.GetComponent<Global>().SaveData();
        }
        PopOver();
    }

    private void BuyDiamond()
    {
        Global.curPayPage = gameObject;
        MM.Buy(payCode);
    }

    /// <summary>
    /// Credits payDiamondCount, the pack chosen in SetInfo, refreshes the diamond displays, adds to
    /// the recharge total, resumes play only on the game screen, saves and closes; buyCode is not
    /// read.
    /// </summary>
    public void BuyDimaondCallback(string buyCode)
    {
        Global.currentDiamond += payDiamondCount;
        GameSDK.SendToast("已经成功购买" + payDiamondCount.ToString() + "钻石!");
        GlobalUI.self.RefrushMapUI();
        GlobalUI.self.RefrushEnchanceDiamond();
        GlobalUI.self.RefrushShopDiamonde();
        Global.RechargeDiamond(payDiamondCount);
        if (GlobalUI.self.IsGameUI())
        {
            Global.isRun = true;
        }
        GameObject globalDataManager = GameObject.Find("GlobalData");
        if ((null != globalDataManager) && (null != globalDataManager.GetComponent<Global>()))
        {
            globalDataManager.GetComponent<Global>().SaveData();
        }
        PopOver();
    }

}
