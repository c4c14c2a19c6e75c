using System;
using System.IO;
using UnityEngine;

// Shared start of the job tests: a fresh engine, a fresh save folder and the boot scene the host builds.
public static class TestScene
{
	public static GlobalUI Boot(bool firstGame = false)
	{
		EngineLoop.Reset();
		string dir = Path.Combine(Path.GetTempPath(), "game_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Application.persistentDataPath = dir;
		AndroidDevice.answerPaid = false;
		UnityEngine.Random.seed = 1;
		GlobalUI ui = BootScene.Build();
		Global.firstGame = firstGame;
		EngineLoop.Step();
		return ui;
	}

	public static T Child<T>(Component root) where T : Component
	{
		return root.GetComponentInChildren<T>();
	}
}
