// Stand-in for the Unity engine's Java bridge (AndroidJavaClass, AndroidJavaObject). Behind it, AndroidDevice
// plays the phone's activity and its pay SDK. A pay request answers "unpaid" ("1|<code>") to the named object
// and method unless a test has set answerPaid; every call is recorded in AndroidDevice.calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class AndroidDevice
	{
		public static bool answerPaid = false;
		public static string packageName = "com.example.game";
		public static int versionCode = 1;
		public static List<string> toasts = new List<string>();
		// Each call as "method(arg, arg, ...)".
		public static List<string> calls = new List<string>();

		internal static object Call(string method, object[] args)
		{
			calls.Add(method + "(" + string.Join(", ", args) + ")");
			switch (method)
			{
				case "showPaySDK":
					// args: object name, method name, "", price in fen, pay code
					GameObject.Find((string)args[0]).SendMessage((string)args[1], (answerPaid ? "0|" : "1|") + args[4]);
					return 0;
				case "getGamePackageName": return packageName;
				case "getVserionCode": return versionCode;
				case "pushToast":
					Console.WriteLine("Toast: " + args[0]);
					toasts.Add((string)args[0]);
					return 0;
				case "exitGame": case "showMore": case "order": return 0;
				default: throw new Exception("AndroidDevice: no Java method " + method);
			}
		}
	}

	public class AndroidJavaObject
	{
		public T Call<T>(string methodName, params object[] args) { return (T)AndroidDevice.Call(methodName, args); }
		public void Call(string methodName, params object[] args) { AndroidDevice.Call(methodName, args); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		string className;
		public AndroidJavaClass(string className) { this.className = className; }

		public T GetStatic<T>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)new AndroidJavaObject();
			throw new Exception("AndroidDevice: no static field " + className + "." + fieldName);
		}
	}
}
