/*
 * Static wrapper around Java methods on the Unity player's current activity: payment, package
 * name, version code, toasts, exit prompt and more-games screen. Each call runs Init once on first
 * use and then calls the named Java method. On other platforms the Java call is skipped, and the
 * method returns an empty string or -1. Buy stores the product ID in productType so that PaySDK
 * can tell which item the payment result is for. Buy sets the price by finding the ID in
 * chargeCodeName.
 */
using System;
using UnityEngine;

public class MM : MonoBehaviour
{
	private static AndroidJavaClass unityClass;
	private static AndroidJavaObject currActivity;
	public static string productType;

	private static bool init = false;

	/// <summary>
	/// Parallel to MMPayCodeRmb: entry i here matches entry i there, so both arrays must keep the
	/// same length and order.
	/// </summary>
	public static string[] chargeCodeName = new string[]{
		"30000889837801", "30000889837802", "30000889837803", "30000889837804", "30000889837805", "30000889837806",
		"30000889837807", "30000889837808", "30000889837809", "30000889837810", "30000889837811", "30000889837812",
		"30000889837813"
	};

	private static int[] MMPayCodeRmb = new int[]{
		100, 500, 1000, 1500, 2000, 3000, 2000, 2000, 1500, 1000, 200, 100, 600
	};

	private static string appid = "YOUR_APP_ID";
	
	private static void Init()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");	
			currActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}
	
	public static void Buy(string productID) 
	{
		// PaySDK.paycode turns this UI off again when the payment result comes back.
		GlobalUI.self.SetExchangeUI(true);
		if(Application.platform == RuntimePlatform.Android)
		{
			if(!init){
				init = true;
				Init();
			}

			// productType is shared static state: a second Buy before the first result arrives
			// replaces it.
			productType = productID;
			int result = currActivity.Call<int>("showPaySDK","GlobalData", "paycode", "", getBuyRmb(productID), productID);
		}
	}


	public static string getGamePackageName() {
		string pkgname = "";
		if(Application.platform == RuntimePlatform.Android)
		{
			if(!init){
				init = true;
				Init();
			}

			pkgname = currActivity.Call<string>("getGamePackageName");
		}

		return pkgname;
	}
	
	public static int getAPKVersionCode() {
		int vcode = -1;
		if(Application.platform == RuntimePlatform.Android)
		{
			if(!init){
				init = true;
				Init();
			}

			vcode = currActivity.Call<int>("getVserionCode");
		}
		return vcode;
	}
	
	public static int getBuyRmb(string key){
		// Linear search by index. For example, key "30000889837803" matches index 2 and returns
		// 1000. An unknown key returns 0.
		for(int i = 0; i < chargeCodeName.Length; i++){
			if( chargeCodeName[i].Equals(key) ){
				return MMPayCodeRmb[i];
			}
		}
		return 0;
	}

	static public int SendToast(string info)
	{
		int result = -1;
		if(Application.platform == RuntimePlatform.Android)
		{
			
			if(!init){
				init = true;
				Init();
			}
			result = currActivity.Call<int>("pushToast",info);
		}
		return result;
	}

	public static int ExitAlert(string info){
		int _result = -1;
		if(Application.platform == RuntimePlatform.Android)
		{
			if(!init){
				init = true;
				Init();
			}
			_result = currActivity.Call<int>("exitGame",info);
		}
		return _result;
	}

	public static int MoreGame(string info){
		int _result = -1;
		
		if(Application.platform == RuntimePlatform.Android)
		{
			if(!init){
				init = true;
				Init();
			}
			_result = currActivity.Call<int>("showMore",info);
		}
		return _result;
	}
}
