// Stand-in for the Unity engine's Physics, LayerMask, immediate-mode GUI, RenderSettings, RuntimePlatform and
// AnimationCurve. There is no physics engine: every ray misses (Raycast is false, RaycastAll is empty), so
// OnTrigger*/collision messages never come from here. The immediate GUI draws nothing and its buttons are
// never pressed.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get { return null; } }
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return new RaycastHit[0]; }
	}

	public struct LayerMask
	{
		// The project's user layers (the numbers are this stand-in's choice; layer 9 is used by number in code).
		public static int NameToLayer(string layerName)
		{
			switch (layerName)
			{
				case "PlayerBullet": return 10;
				case "NPCBullet": return 11;
				default: return -1;
			}
		}
	}

	public enum RuntimePlatform { WindowsPlayer = 2, WindowsEditor = 7, Android = 11 }

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; }
	}

	public class GUIStyle { }

	public static class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
		public static void Label(Rect position, string text) { }
	}

	public static class GUILayout
	{
		public static string TextArea(string text) { return text; }
		public static void Space(float pixels) { }
	}

	// Linear between its two keys, clamped outside them.
	public class AnimationCurve
	{
		float t0, v0, t1, v1;

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve { t0 = timeStart, v0 = valueStart, t1 = timeEnd, v1 = valueEnd };
		}

		public float Evaluate(float time) { return t1 <= t0 ? v0 : Mathf.Lerp(v0, v1, (time - t0) / (t1 - t0)); }
	}
}
