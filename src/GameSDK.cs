/*
 * Static bridge that calls the Android activity's "order" method with an item ID and forwards
 * toast requests to MM. It looks up the Unity player's current activity on Start, and again on the
 * first Buy; on other platforms Buy does nothing.
 */
using UnityEngine;

public class GameSDK : MonoBehaviour {
	//------分层计费所需------
	//------变量定义------
	private static AndroidJavaClass unityClass;
	private static AndroidJavaObject currActivity;
	private static bool init = false;
	
	// Use this for initialization
	void Start () {
		if (Application.platform == RuntimePlatform.Android)
		{
			unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			currActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//初始化
	static void Init () 
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");	
			currActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}
	
	static public void Buy(string ID) {
		if(Application.platform == RuntimePlatform.Android)
		{
			// The flag is set before Init, so the lookup runs once per process even if Start has
			// already done it.
			if(!init){
				init = true;
				Init();
			}
			currActivity.Call("order", ID);
		}
	}

	static public void SendToast(string info)
	{
		MM.SendToast(info);
	}
}
