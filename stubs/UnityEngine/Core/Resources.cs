// Stand-in for the Unity engine's Resources and TextAsset. Load(path) gives the object a test or the host
// registered under that path, else a TextAsset of the file rootPath/path.<any extension> (rootPath: the
// Resources folder of the program's directory, where the build copies src/Resources), else null.
// Register also makes a GameObject an asset, like a prefab: it is not started, updated, found by Find or
// destroyed by a scene load; Instantiate it to use it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static string rootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		internal static Dictionary<string, Object> registered = new Dictionary<string, Object>();

		public static void Register(string path, Object obj)
		{
			registered[path] = obj;
			Component c = obj as Component;
			MarkAsset(c != null ? c.gameObject : obj as GameObject);
		}

		static void MarkAsset(GameObject go)
		{
			if (go == null) return;
			go.asset = true;
			foreach (Transform child in go.transform) MarkAsset(child.gameObject);
		}

		public static Object Load(string path)
		{
			Object obj;
			if (registered.TryGetValue(path, out obj)) return obj;
			string full = Path.Combine(rootPath, path), dir = Path.GetDirectoryName(full);
			if (Directory.Exists(dir))
				foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
					return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			return null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	public class TextAsset : Object
	{
		byte[] bytes;
		internal TextAsset(byte[] bytes) { this.bytes = bytes; }
		// UTF-8, a byte order mark skipped.
		public string text { get { return new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true).ReadToEnd(); } }
	}
}
