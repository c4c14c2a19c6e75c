// Stand-in for the Unity engine's Application and AsyncOperation. There are no scene files: every scene is
// empty. LoadLevel/LoadLevelAsync load at the end of the current frame: every root object not kept by
// DontDestroyOnLoad is destroyed, loadedLevelName/loadedLevel are set, the AsyncOperation becomes done, and
// sceneLoaded(name) is raised so a test or the host can build what that scene would hold.
// Build indices (loadedLevel): the boot scene is 0; a scene gets, on its first load, the lowest index >= 2 not
// yet used (so 0 and 1 stay free for the non-battle scenes, which the game tells apart by loadedLevel < 2).
// platform (default WindowsPlayer) and persistentDataPath (default a folder under the temp directory) are settable.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string dataPath = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
		static Dictionary<string, int> levelIndex = new Dictionary<string, int>();
		public static string loadedLevelName { get; set; } = "";
		public static int loadedLevel { get; set; }
		public static event Action<string> sceneLoaded;

		// The folder is made on first use.
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; }
		}

		public static void LoadLevel(string name) { EngineLoop.loads.Add(new KeyValuePair<string, AsyncOperation>(name, null)); }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			EngineLoop.loads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}

		public static void Quit() { }

		internal static void Loaded(string name)
		{
			int index;
			if (!levelIndex.TryGetValue(name, out index))
			{
				for (index = 2; levelIndex.ContainsValue(index); index++) { }
				levelIndex[name] = index;
			}
			loadedLevelName = name;
			loadedLevel = index;
		}

		internal static void RaiseSceneLoaded(string name) { if (sceneLoaded != null) sceneLoaded(name); }

		// The boot scene, no handlers, the default platform; persistentDataPath is kept.
		internal static void Reset()
		{
			platform = RuntimePlatform.WindowsPlayer;
			levelIndex = new Dictionary<string, int>();
			loadedLevelName = "";
			loadedLevel = 0;
			sceneLoaded = null;
		}
	}

	public sealed class AsyncOperation
	{
		internal AsyncOperation() { }
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : 0f; } }
	}
}
