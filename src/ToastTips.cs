/*
 * Builds the message text for each toast type and shows it either as a platform toast through
 * GameSDK.SendToast or as a ToastItem dialog instantiated from prefabToastTips under
 * toastTipsRoot. Other code reaches it through the static self, set in Start, so calls made before
 * Start runs find it null. Each dialog is set up by SetInfo and then SetCallbackObject, getting
 * whatever object was last passed to this class. Only the newest dialog is tracked, for
 * RemoveCurrentToast.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToastTips : MonoBehaviour 
{
    /// <summary>
    /// TOASTT_DIAMONDSUPPLE is shown only through the int overload of ShowToast; the string
    /// overload has no case for it and shows nothing.
    /// </summary>
    public enum TOAST_TYPE
    { 
	    TOASTT_DEFAULT,
	    TOASTT_GOLD,
	    TOASTT_DIAMOND,
	    TOASTT_POINT,
	    TOASTT_USEDIAMOND,
	    TOASTT_USEGOLD,
	    TOASTT_USEPOINT,
	    TOASTT_IDENTIFYFAIL,
	    TOASTT_IDENTIFY,
	    TOASTT_USEITEM,
	    TOASTT_LEVELLOW,
	    TOASTT_EQUIPITEM,
	    TOASTT_LOADLOW,
	    TOASTT_SELL,
	    TOASTT_ENHANCE01,
	    TOASTT_ENHANCE02,
	    TOASTT_ENHANCE03,
	    TOASTT_ENHANCE04,
	    TOASTT_ACHIEVEMENTKILL,
	    TOASTT_ACHIEVEMENTRECHARGE,
	    TOASTT_ACHIEVEMENTLEVEL,
	    TOASTT_ACHIEVEMENTENHANCE,
	    TOASTT_ACHIEVEMENTOTHER,
	    TOASTT_RECIEVE,
	    TOASTT_ALLRECIEVE,
	    TOASTT_ENHANCELOADLOW,
	    TOASTT_ENHANCELEVELMAX,
	    TOASTT_SIGNUSEDIAMOND,
		TOASTT_NOBUY,
        TOASTT_BUYGIFTSOK,
		TOASTT_BULLET,
		TOASTT_BOMB,
		TOASTT_GAMEDIAMOND,
        TOASTT_LEGAL,
        TOASTT_BUYSHOPITEM,
        TOASTT_DIAMONDSUPPLE,
    }

	public static		ToastTips	self;
	public	GameObject	prefabToastTips;
    public	GameObject	toastTipsRoot;
	private	GameObject	toastTipsItem;
	/// <summary>
	/// Reset on each call; true for informational types, which go to GameSDK.SendToast instead of a
	/// dialog.
	/// </summary>
	private	bool		isToastSDK = false;
    /// <summary>
    /// Set when a legal-activation dialog is shown and cleared by ToastItem.PopOver, so only one is
    /// up at a time.
    /// </summary>
    public  bool        isPopLegal = false;
    /// <summary>
    /// Passed to every dialog created afterwards until it is replaced.
    /// </summary>
    private GameObject  callbackObject = null;

    List<int> showToastList = new List<int>();
	
	string	showInfo = string.Empty;
	void	Start () 
	{
		self = this;
	}
	
	void	Update () 
	{}
	
	/// <summary>
	/// list fills the placeholders of each message, so a call needs as many strings as its case
	/// reads, e.g. TOASTT_EQUIPITEM reads three; fewer throws IndexOutOfRangeException. Types
	/// without a case leave showInfo empty, and nothing is shown.
	/// </summary>
	public	void	ShowToast(TOAST_TYPE type, params string[] list)
	{
		showInfo = string.Empty;
		isToastSDK = false;
		switch (type)
		{
		case	TOAST_TYPE.TOASTT_DEFAULT:
			break;
		case	TOAST_TYPE.TOASTT_GOLD:
			showInfo = "亲爱的,您的金币不足啦!不能进行本次消费!";
			break;
		case	TOAST_TYPE.TOASTT_DIAMOND:
			showInfo = "亲爱的,您的钻石不足啦!不能进行本次消费!";
			break;
		case	TOAST_TYPE.TOASTT_POINT:
			showInfo = "积分不足,无法完成本次兑换!您可以去完成成就获得积分!";
			break;
		case	TOAST_TYPE.TOASTT_USEDIAMOND:
			showInfo = "购买成功,本次消耗" + list[0] + "钻石,获得" + list[1] + ".";
			isToastSDK = true;
			break;
		case	TOAST_TYPE.TOASTT_USEGOLD:
			showInfo = "购买成功,本次消耗" + list[0] + "金币,获得" + list[1] + ".";
			isToastSDK = true;
			break;
		case	TOAST_TYPE.TOASTT_USEPOINT:
			showInfo = "兑换成功,本次消耗" + list[0] + "积分,获得" + list[1] + ".";
			isToastSDK = true;
			break;
		case	TOAST_TYPE.TOASTT_IDENTIFYFAIL:
			showInfo = "对不起,鉴定装置不足,无法完成本次鉴定!开启永久鉴定只需" + list[0] + "元.";
			break;
		case	TOAST_TYPE.TOASTT_IDENTIFY:
			showInfo = "恭喜您从鉴定装置内获得" + list[0] + ".";
			isToastSDK = true;
			break;
		case	TOAST_TYPE.TOASTT_USEITEM:
			showInfo = "您获得了";
			for (int i = 0;i < list.Length;++i)
			{
				showInfo += list[i];
			}
			showInfo += ".";
			isToastSDK = true;
			break;
		case	TOAST_TYPE.TOASTT_LEVELLOW:
			showInfo = "对不起,等级不足,无法装备,请去关卡内升级,或购买提升等级!";
			break;
		case	TOAST_TYPE.TOASTT_EQUIPITEM:
			showInfo = "更换" + list[0] + "成功" + list[1] + "提升" + list[2] + ".";
			isToastSDK = true;
			break;
		case	TOAST_TYPE.TOASTT_LOADLOW:
			showInfo = "对不起,载重不够,请您强化引擎载重属性!或更换更高级引擎设备!";
			break;
		case	TOAST_TYPE.TOASTT_SELL:
			showInfo = "卖出" + list[0] + "物品成功,获得金币" + list[1] + "!";
			isToastSDK = true;
			break;
		case	TOAST_TYPE.TOASTT_ENHANCE01:
			showInfo = "对不起您没有该类型强化装置,您可以花费" + list[0] + "钻石马上购买强化装置1" + list[1] + "个!";
			break;
		case	TOAST_TYPE.TOASTT_ENHANCE02:
			showInfo = "对不起您没有该类型强化装置,您可以花费" + list[0] + "钻石马上购买强化装置2" + list[1] + "个!";
			break;
		case	TOAST_TYPE.TOASTT_ENHANCE03:
			showInfo = "对不起您没有该类型强化装置,您可以花费" + list[0] + "钻石马上购买强化装置3" + list[1] + "个!";
			break;
		case	TOAST_TYPE.TOASTT_ENHANCE04:
			showInfo = "对不起您没有该类型强化装置,您可以花费" + list[0] + "钻石马上购买强化装置4" + list[1] + "个!";
			break;
		case	TOAST_TYPE.TOASTT_ACHIEVEMENTKILL:
			showInfo = "对不起您尚未达成该成就!您距离达成该成就还需杀敌" + list[0];
			break;
		case	TOAST_TYPE.TOASTT_ACHIEVEMENTRECHARGE:
			showInfo = "对不起您尚未达成该成就!您距离达成该成就还需充值" + list[0] + "您是否马上补足,完成成就";
			break;
		case	TOAST_TYPE.TOASTT_ACHIEVEMENTLEVEL:
			showInfo = "对不起您尚未达成该成就!您距离达成该成就还需升" + list[0] + "级";
			break;
		case	TOAST_TYPE.TOASTT_ACHIEVEMENTENHANCE:
			showInfo = "对不起您尚未达成该成就!";
			isToastSDK = true;
			break;
		case	TOAST_TYPE.TOASTT_ACHIEVEMENTOTHER:
			showInfo = "对不起您尚未达成该成就!";
			isToastSDK = true;
			break;
		case	TOAST_TYPE.TOASTT_RECIEVE:
			showInfo = "领取成功获得";
			for (int i = 0;i < list.Length;++i)
			{
				showInfo += list[i];
			}
			isToastSDK = true;
			break;
		case	TOAST_TYPE.TOASTT_ALLRECIEVE:
			showInfo = "领取成功,所有物品以放置到背包!";
			isToastSDK = true;
			break;
		case	TOAST_TYPE.TOASTT_ENHANCELOADLOW:
			showInfo = "对不起,载重不够,请您强化引擎载重属性!或更换更高级引擎设备!";
			break;
		case	TOAST_TYPE.TOASTT_ENHANCELEVELMAX:
			showInfo = "该装备已强化到最高级别!";
			isToastSDK = true;
			break;
		case	TOAST_TYPE.TOASTT_SIGNUSEDIAMOND:
			showInfo = "您确定花费" + list[0] + "钻石来补签么?";
			break;
		case	TOAST_TYPE.TOASTT_NOBUY:
			showInfo = "您已经购买过了,无需再次购买!";
			break;
		case	TOAST_TYPE.TOASTT_BUYGIFTSOK:
			showInfo = "购买物品成功,您现在要马上进入背包查看购买物品么?";
			break;
		case	TOAST_TYPE.TOASTT_BULLET:
			showInfo = "对不起您没有主炮了,您可以花费" + list[0] + "钻石马上购买主炮" + list[1] + "个!";
			break;
		case	TOAST_TYPE.TOASTT_BOMB:
			showInfo = "对不起您没有紧急支援了,您可以花费" + list[0] + "钻石马上购买紧急支援" + list[1] + "个!";
			break;
		case	TOAST_TYPE.TOASTT_GAMEDIAMOND:
			showInfo = "亲爱的,您的钻石不足啦!不能进行本次消费!";
			break;
        case   TOAST_TYPE.TOASTT_LEGAL:
            showInfo = "亲爱的,以后的关卡需要正版激活!";
            // A second legal toast while one is open returns before anything is shown.
            if (isPopLegal)
            {
                return;
            }
            isPopLegal = true;
            break;
        case TOAST_TYPE.TOASTT_BUYSHOPITEM:
            showInfo = "你是否要购买" + list[0] + "?";
            break;
		}
		
		// SDK types bypass the prefab; a dialog needs a non-empty message and both the prefab and
		// the root.
		if (isToastSDK)
		{
			GameSDK.SendToast(showInfo);
		}
		else if ((string.Empty != showInfo) && (null != prefabToastTips) && (null != toastTipsRoot))
		{
			// Replaces the tracked item; an earlier dialog stays open, but RemoveCurrentToast can
			// no longer reach it.
			toastTipsItem = NGUITools.AddChild(toastTipsRoot, prefabToastTips);
			toastTipsItem.GetComponent<ToastItem>().SetInfo(type, showInfo);
			toastTipsItem.GetComponent<ToastItem>().SetCallbackObject(callbackObject);
		}
	}

    /// <summary>
    /// Diamond-shortfall dialog: always uses the prefab, never the SDK path, and ignores
    /// isPopLegal. The ToastItem picks the pack from lackDiamond; with 0 or less it sets nothing,
    /// so the dialog keeps its default type and empty label.
    /// </summary>
    public void ShowToast(TOAST_TYPE type, int lackDiamond)
    {
        showInfo = "你的钻石不足，还缺少[ff0000]" + lackDiamond.ToString() + "个钻石[ffffff]，请购买！";
        
        if ((null != prefabToastTips) && (null != toastTipsRoot))
        {
            toastTipsItem = NGUITools.AddChild(toastTipsRoot, prefabToastTips);
            toastTipsItem.GetComponent<ToastItem>().SetInfo(type, lackDiamond, showInfo);
            toastTipsItem.GetComponent<ToastItem>().SetCallbackObject(callbackObject);
        }
    }
	
	public	void	SetCallbackObject(GameObject go)
	{
		callbackObject = go;
	}

    /// <summary>
    /// Destroys only the most recent dialog created by either ShowToast overload.
    /// </summary>
    public void RemoveCurrentToast()
    {
        if (null != toastTipsItem)
        {
            Destroy(toastTipsItem);
        }
    }
}
