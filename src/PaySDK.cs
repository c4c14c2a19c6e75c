/*
 * Handles the payment result string passed to paycode, which has the form status|detail, where
 * status "0" means success. On success it takes the product ID that MM.Buy stored in
 * MM.productType. It then calls the matching callback on the UI component attached to
 * Global.curPayPage. On failure it only logs. In both cases it closes the exchange UI that MM.Buy
 * opened.
 */
using UnityEngine;
using System;

public class PaySDK : MonoBehaviour {

	//------计费结果回调所需------
	public static GameObject buyObj = null;
	private static String type;
	private string duihuanType;

	public static string smstype = "1";

	//-------支付结果回调---
	private void paycode(String code) {
		print("paycode" + code);
		// A failure string must contain a '|', because codes[1] is read in the failure branch.
		String[] codes = code.Split('|');
		if(codes[0].Equals("0")){
			Debug.Log("支付结果： 成功.道具名称："+MM.productType);
			paySuccess(MM.productType);
		}else{
			Debug.Log("支付结果：失败|"+codes[1]+".道具名称："+MM.productType);
			
		}
		// Runs on success and on failure, so the overlay opened by MM.Buy is closed either way.
		GlobalUI.self.SetExchangeUI(false);
	}

	private void paySuccess(String productType)
	{
		// The IDs are distinct, so at most one of these independent ifs runs. The product ID picks
		// the callback, and the component found on the current page picks which object receives
		// it. If Global.curPayPage is null or has none of the listed components, only the log line
		// happens.
		if (productType.Equals ("30000889837801")) {
			Debug.Log("成功回调充值100钻石："+MM.productType);
            // For the first two products the order is PayUI, then ToastItem; RechargeUI is not
            // tried.
            if ((Global.curPayPage) && (Global.curPayPage.GetComponent<PayUI>()))
            {
                // The numbering runs in reverse: ...01 calls PayCallback06, ...02 calls
                // PayCallback05, down to ...06 calling PayCallback01.
                Global.curPayPage.GetComponent<PayUI>().PayCallback06();
            }
            else if ((Global.curPayPage) && (Global.curPayPage.GetComponent<ToastItem>()))
            {
                Global.curPayPage.GetComponent<ToastItem>().BuyDimaondCallback(MM.productType);
            }
		}
		if (productType.Equals ("30000889837802")) {
			Debug.Log("成功回调充值525钻石："+MM.productType);
            if ((Global.curPayPage) && (Global.curPayPage.GetComponent<PayUI>()))
			{
				Global.curPayPage.GetComponent<PayUI>().PayCallback05();	
			}
            else if ((Global.curPayPage) && (Global.curPayPage.GetComponent<ToastItem>()))
            {
                Global.curPayPage.GetComponent<ToastItem>().BuyDimaondCallback(MM.productType);
            }
		}
		if (productType.Equals ("30000889837803")) {
			Debug.Log("成功回调充值1100钻石："+MM.productType);
			// Products ...03 to ...06 try PayUI, then RechargeUI, then ToastItem, in that order.
			if (Global.curPayPage && Global.curPayPage.GetComponent<PayUI>()) {
				Global.curPayPage.GetComponent<PayUI>().PayCallback04();	
			}  
			else if (Global.curPayPage && Global.curPayPage.GetComponent<RechargeUI>()) {
				Global.curPayPage.GetComponent<RechargeUI>().PayCallback04();	
			}
            else if ((Global.curPayPage) && (Global.curPayPage.GetComponent<ToastItem>()))
            {
                Global.curPayPage.GetComponent<ToastItem>().BuyDimaondCallback(MM.productType);
            }
		}
		if (productType.Equals ("30000889837804")) {
			Debug.Log("成功回调充值1725钻石："+MM.productType);
			if (Global.curPayPage && Global.curPayPage.GetComponent<PayUI>()) {
				Global.curPayPage.GetComponent<PayUI>().PayCallback03();	
			} 
			else if (Global.curPayPage && Global.curPayPage.GetComponent<RechargeUI>()) {
				Global.curPayPage.GetComponent<RechargeUI>().PayCallback03();	
			}  
            else if ((Global.curPayPage) && (Global.curPayPage.GetComponent<ToastItem>()))
            {
                Global.curPayPage.GetComponent<ToastItem>().BuyDimaondCallback(MM.productType);
            }
		}
		if (productType.Equals ("30000889837805")) {
			Debug.Log("成功回调充值2400钻石："+MM.productType);
			if (Global.curPayPage && Global.curPayPage.GetComponent<PayUI>()) {
				Global.curPayPage.GetComponent<PayUI>().PayCallback02();	
			} 
			else if (Global.curPayPage && Global.curPayPage.GetComponent<RechargeUI>()) {
				Global.curPayPage.GetComponent<RechargeUI>().PayCallback02();	
			} 
            else if ((Global.curPayPage) && (Global.curPayPage.GetComponent<ToastItem>()))
            {
                Global.curPayPage.GetComponent<ToastItem>().BuyDimaondCallback(MM.productType);
            }
		}
		if (productType.Equals ("30000889837806")) {
			Debug.Log("成功回调充值3750钻石："+MM.productType);
			if (Global.curPayPage && Global.curPayPage.GetComponent<PayUI>()) {
				Global.curPayPage.GetComponent<PayUI>().PayCallback01();
			} 
			else if (Global.curPayPage && Global.curPayPage.GetComponent<RechargeUI>()) {
				Global.curPayPage.GetComponent<RechargeUI>().PayCallback01();	
			} 
            else if ((Global.curPayPage) && (Global.curPayPage.GetComponent<ToastItem>()))
            {
                Global.curPayPage.GetComponent<ToastItem>().BuyDimaondCallback(MM.productType);
            }	
		}
		if (productType.Equals ("30000889837807")) {
			Debug.Log("成功回调购买强化套装包："+MM.productType);
			// Products ...07 to ...11 all go to ShopUI.BuyGiftsCallback with the product ID, which
			// is how the shop knows which pack was bought.
			if (Global.curPayPage && Global.curPayPage.GetComponent<ShopUI>()) {
				Global.curPayPage.GetComponent<ShopUI>().BuyGiftsCallback(MM.productType);	
			}
		}
		if (productType.Equals ("30000889837808")) {
			Debug.Log("成功回调购买永久鉴定装置："+MM.productType);
			if (Global.curPayPage && Global.curPayPage.GetComponent<ShopUI>()) {
				Global.curPayPage.GetComponent<ShopUI>().BuyGiftsCallback(MM.productType);	
			}
			else if (Global.curPayPage && Global.curPayPage.GetComponent<ToastItem>()) {
				Global.curPayPage.GetComponent<ToastItem>().BuyIdentifyCallback(MM.productType);
			}
		}
		if (productType.Equals ("30000889837809")) {
			Debug.Log("成功回调购买超值道具包："+MM.productType);
			if (Global.curPayPage && Global.curPayPage.GetComponent<ShopUI>()) {
				Global.curPayPage.GetComponent<ShopUI>().BuyGiftsCallback(MM.productType);	
			}
		}
		if (productType.Equals ("30000889837810")) {
			Debug.Log("成功回调购买极品装备包："+MM.productType);
			if (Global.curPayPage && Global.curPayPage.GetComponent<ShopUI>()) {
				Global.curPayPage.GetComponent<ShopUI>().BuyGiftsCallback(MM.productType);	
			}
		}
		if (productType.Equals ("30000889837811")) {
			Debug.Log("成功回调购买超值鉴定仪器包："+MM.productType);
			if (Global.curPayPage && Global.curPayPage.GetComponent<ShopUI>()) {
				Global.curPayPage.GetComponent<ShopUI>().BuyGiftsCallback(MM.productType);	
			}
		}
		if (productType.Equals ("30000889837812")) {
			Debug.Log("成功回调购买豪华见面礼包："+MM.productType);
			// ...12 is handled only by StartLoginReward; if the current page lacks that component,
			// no reward callback runs.
			if (Global.curPayPage && Global.curPayPage.GetComponent<StartLoginReward>()) {
				Debug.Log("准备回调豪华见面礼包购买界面："+MM.productType);
				Global.curPayPage.GetComponent<StartLoginReward>().ReceiveRewardCallback(MM.productType);	
			}
		}
		//30000889837813 正版激活
		if (productType.Equals ("30000889837813")) {
			Debug.Log("成功回调购买正版激活："+MM.productType);
			// ...13 is handled only by LegalUI.
			if (Global.curPayPage && Global.curPayPage.GetComponent<LegalUI>()) {
				Global.curPayPage.GetComponent<LegalUI>().LegalCallback(MM.productType);	
			}
		}
	}
	
}
