using System;
using System.IO;
using System.Linq;
using UnityEngine;

// Shared start of the job tests: a fresh engine, a fresh save folder, the phone's records cleared and the
// boot scene the host builds; and the steps several test files take the same way.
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

	// The game screen prefab as the real one holds it: dialogs hidden; labels, sprites and bars on its plain parts.
	public static GameUI GameScreen(GlobalUI ui)
	{
		GameUI g = ui.prefabGameUI.GetComponent<GameUI>();
		foreach (GameObject go in new[] { g.missionRoot, g.settlementRoot, g.clearRoot, g.failRoot, g.pauseRoot, g.relifeRoot, g.maskForGround, g.bossAttackWarning, g.achievementTips })
			go.SetActive(false);
		foreach (GameObject go in g.settlementCountList.Concat(new[] { g.expValue, g.goldValue, g.timeValue, g.killValue, g.missionTitle01, g.missionTitle02, g.missionTitle03 }))
			go.AddComponent<UILabel>();
		foreach (GameObject go in g.settlementRewardList)
			go.AddComponent<UISprite>();
		g.bossAttackWarning.AddComponent<BossWarning>();
		g.prefabGameStateTips = BootScene.Prefab<GameStateTips>("GameStateTips").gameObject;
		BootScene.Wire(g.relifeRoot.AddComponent<RelifeUI>()).reLifeCastLabel.AddComponent<UILabel>();
		g.speedBuff.AddComponent<UISlider>();
		g.armorBuff.AddComponent<UISlider>();
		Resources.Register("Prefabs/GameUI", g.gameObject);
		return g;
	}

	// A scene's main camera.
	public static GameObject MainCamera()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		return cam;
	}

	// A key held for one frame.
	public static void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		EngineLoop.Step();
		Input.SetKey(key, false);
	}

	// The newest toast dialog, or null.
	public static ToastItem LastToast()
	{
		Transform t = ToastTips.self.toastTipsRoot.transform;
		return t.childCount == 0 ? null : t.GetChild(t.childCount - 1).GetComponent<ToastItem>();
	}

	// Reads the save back into Global's statics, as the next start would.
	public static void Reload() { new GameObject("Restart").AddComponent<Global>(); }

	public static string SavePath() { return Path.Combine(Application.persistentDataPath, "GameSave.dat"); }
}
