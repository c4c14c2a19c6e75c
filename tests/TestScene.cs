using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// Shared start of the job tests: a fresh engine, a fresh save folder, the phone's records and the game's reward
// marks cleared and the boot scene the host builds; and the steps several test files take the same way.
public static class TestScene
{
	public static GlobalUI Boot(bool firstGame = false)
	{
		EngineLoop.Reset();
		string dir = Path.Combine(Path.GetTempPath(), "game_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Application.persistentDataPath = dir;
		AndroidDevice.answerPaid = false;
		AndroidDevice.toasts.Clear();
		AndroidDevice.calls.Clear();
		UnityEngine.Random.seed = 1;
		Global.isLevelUpReward = Global.isAchievementReward = false;
		GlobalUI ui = BootScene.Build();
		Global.firstGame = firstGame;
		EngineLoop.Step();
		return ui;
	}

	// The screen of that kind GlobalUI shows, or null.
	public static T Shown<T>() where T : Component
	{
		return GlobalUI.self.rootUI.GetComponentInChildren<T>();
	}

	// The world map over MapScene_Login, played to the end of its intro.
	public static MapUI OpenMap(int unlockLevel)
	{
		Global.unlockLevel = unlockLevel;
		Global.lastSelectLevelID = 0;
		GlobalUI.self.ShowMapUI();
		EngineLoop.Run(2.5f);
		return Shown<MapUI>();
	}

	// A level as its start button loads it: chosen on the map and started from the level popup (levels
	// after 5 begin behind the activation, as LegalUI.LegalCallback starts them); the load screen left with
	// Space. The tutorials are done unless guide is set (the level-up, achievement and exchange ones stay as saved).
	// Returns the game screen with its mission popup.
	public static GameUI StartLevel(int levelID, bool guide = false)
	{
		Global.gameGuide = Global.missionGuide = Global.buffGuide = Global.equipGuide = Global.limitTimeGuide = guide;
		Global.shopGuide = Global.enhanceGuide = guide;
		if (levelID <= 150005)
		{
			MapUI map = OpenMap(Math.Max(Global.unlockLevel, levelID % 1000));
			map.SelectLevelAction(levelID % 1000, null);
			map.levelInfoRoot.SendMessage("StartGameCallback");
		}
		else
		{
			Global.currentSelectLevelID = levelID;
			GlobalUI.self.ShowLoadUI();
			GlobalUI.self.ShowGameUI();
			Global.ResetGameData();
		}
		EngineLoop.Run(5);
		Press(KeyCode.Space);
		return Game();
	}

	// StartLevel, then the mission popup's start button and the opening close-up of the kinds that have one:
	// the game runs.
	public static GameUI PlayLevel(int levelID)
	{
		GameUI game = StartLevel(levelID);
		game.SendMessage("MissionEnter");
		for (int i = 0; i < 900 && !Global.isRun; i++)
			EngineLoop.Step();
		return game;
	}

	// The object find gives, once frames have made one.
	public static GameObject Await(Func<GameObject> find)
	{
		GameObject go;
		while (!(go = find()))
			EngineLoop.Step();
		return go;
	}

	// Every live object of that name, oldest first (Find gives the first, so each is renamed while counted).
	public static GameObject[] All(string name)
	{
		List<GameObject> found = new List<GameObject>();
		for (GameObject go = GameObject.Find(name); go; go = GameObject.Find(name))
		{
			go.name = "#";
			found.Add(go);
		}
		foreach (GameObject go in found)
			go.name = name;
		return found.ToArray();
	}

	// A pickup of the level's Goods prefab, as a kill or a box drops it: instantiated, then told its item,
	// if any, before it starts.
	public static Goods Drop(Vector3 pos, int itemID = 0, int count = 0)
	{
		GameObject prefab = GameObject.FindGameObjectWithTag("BOX").GetComponent<Health>().prefabGoods;
		Goods goods = ((GameObject)UnityEngine.Object.Instantiate(prefab, pos, Quaternion.identity)).GetComponent<Goods>();
		goods.SetEquipID(itemID, count);
		return goods;
	}

	// The depot as the game screen's button opens it, during level 1 (it shows the player's tank).
	public static DepotUI OpenDepot()
	{
		PlayLevel(150001).ShowDepotUI();
		EngineLoop.Step();
		return Shown<DepotUI>();
	}

	public static GameUI Game()
	{
		GameObject go = GameObject.FindGameObjectWithTag("GAMEUI");
		return go ? go.GetComponent<GameUI>() : null;
	}

	// A key held for one frame.
	public static void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		EngineLoop.Step();
		Input.SetKey(key, false);
	}

	// A tap: the mouse button down for a frame, then up.
	public static void Click()
	{
		Input.SetMouseButton(0, true);
		EngineLoop.Step();
		Input.SetMouseButton(0, false);
		EngineLoop.Step();
	}

	// The newest toast dialog, or null.
	public static ToastItem LastToast()
	{
		Transform t = ToastTips.self.toastTipsRoot.transform;
		return t.childCount == 0 ? null : t.GetChild(t.childCount - 1).GetComponent<ToastItem>();
	}

	// The next start of the program on this phone: the engine anew, the same save folder.
	public static GlobalUI Restart()
	{
		string dir = Application.persistentDataPath;
		EngineLoop.Reset();
		Application.persistentDataPath = dir;
		GlobalUI ui = BootScene.Build();
		EngineLoop.Step();
		return ui;
	}

	public static string SavePath() { return Path.Combine(Application.persistentDataPath, "GameSave.dat"); }
}
