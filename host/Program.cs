using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does the engine's part and no more. Builds the boot scene, then steps frames for a few
/// seconds of game time, playing the intro's gate animation event when the gate is shown.
/// Usage: Host [--data DIR] [--seconds N]
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string data = Path.GetFullPath("save");
		float seconds = 6f;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--data") data = Path.GetFullPath(args[i + 1]);
			if (args[i] == "--seconds") seconds = float.Parse(args[i + 1]);
		}
		Directory.CreateDirectory(data);
		Application.persistentDataPath = data;
		Debug.Log("save folder: " + data);

		GlobalUI ui = BootScene.Build();
		Debug.Log(Global.firstGame ? "first start: intro" : "save read: main menu");
		for (float t = 0; t < seconds; t += 1f / 30f)
		{
			EngineLoop.Step();
			// The gate's close animation ends in an animation event on the intro screen.
			CGUI cg = ui.rootUI.GetComponentInChildren<CGUI>();
			if (cg && cg.closeGateRoot.activeSelf && Application.loadedLevelName == "CG")
				cg.SendMessage("CateCloseCallback");
		}
		Debug.Log("scene: " + Application.loadedLevelName + ", screen: " + GlobalUI.self.lastUI
			+ ", gold " + Global.currentGold + ", diamonds " + Global.currentDiamond + ", level " + Global.currentLevel);
		GameObject.Find("GlobalData").GetComponent<Global>().SaveData();
		return EngineLoop.errors.Count == 0 ? 0 : 1;
	}
}
