// Stand-in for the Unity engine's player loop and Time. There is no clock: a test or the host calls
// EngineLoop.Step(deltaTime) for each frame. A frame: time advances; Start for each enabled component on an
// active object that has not started; FixedUpdate; Update; coroutines; then, at the end of the frame, the
// pending Destroy calls and scene loads (Application). Components run in the order they were made.
// Awake runs when a component is added or instantiated (or when its object first becomes active).
// An exception thrown by a message method called from the loop is written to the console and kept in
// EngineLoop.errors, and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static List<Component> components = new List<Component>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<string, AsyncOperation>> loads = new List<KeyValuePair<string, AsyncOperation>>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		// Exceptions caught in frames since the last Reset.
		public static List<Exception> errors = new List<Exception>();

		public static void Step(float deltaTime = 1f / 30f)
		{
			Time.Advance(deltaTime);
			foreach (Component c in components.ToArray())
				if (!c.started && Runs(c))
				{
					c.started = true;
					Safe(c, delegate
					{
						IEnumerator routine = Call(c, "Start") as IEnumerator;
						if (routine != null) ((MonoBehaviour)c).StartCoroutine(routine);
					});
				}
			foreach (string message in new[] { "FixedUpdate", "Update" })
				foreach (Component c in components.ToArray())
					if (c.started && Runs(c)) Safe(c, delegate { Call(c, message); });
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) coroutines.Remove(co);
				else if (co.frame != Time.frameCount) Safe(co.owner, delegate { if (!co.Resume()) coroutines.Remove(co); }, delegate { coroutines.Remove(co); });
			}
			EndOfFrame();
		}

		public static void Run(float seconds, float deltaTime = 1f / 30f)
		{
			for (int n = (int)Math.Ceiling(seconds / deltaTime - 1e-4); n > 0; n--) Step(deltaTime);
		}

		// Destroys every object (DontDestroyOnLoad ones and assets too) and resets Time, Input, Application and
		// Resources; sceneLoaded handlers and Resources registrations are dropped.
		public static void Reset()
		{
			foreach (GameObject go in GameObject.all.ToArray())
				if (go.transform.parent == null) Kill(go);
			GameObject.all.Clear();
			components.Clear();
			coroutines.Clear();
			loads.Clear();
			doomed.Clear();
			errors.Clear();
			Time.Reset();
			Input.ResetState();
			Application.Reset();
			Resources.registered.Clear();
		}

		static bool Runs(Component c)
		{
			Behaviour b = c as Behaviour;
			return !c.destroyed && !c.go.asset && c.go.activeInHierarchy && (b == null || b.enabled);
		}

		internal static void Doom(Object obj, float when) { doomed.Add(new KeyValuePair<Object, float>(obj, when)); }

		static void EndOfFrame()
		{
			for (int i = 0; i < doomed.Count; i++)
				if (doomed[i].Value <= Time.time)
				{
					Object o = doomed[i].Key;
					doomed.RemoveAt(i--);
					Kill(o);
				}
			KeyValuePair<string, AsyncOperation>[] now = loads.ToArray();
			loads.Clear();
			foreach (KeyValuePair<string, AsyncOperation> load in now)
			{
				foreach (GameObject go in GameObject.all.ToArray())
					if (!go.destroyed && go.transform.parent == null && !go.keep && !go.asset) Kill(go);
				Application.Loaded(load.Key);
				if (load.Value != null) load.Value.isDone = true;
				Safe(null, delegate { Application.RaiseSceneLoaded(load.Key); });
			}
			GameObject.all.RemoveAll(go => go.destroyed);
			components.RemoveAll(c => c.destroyed);
			Input.EndFrame();
		}

		// Destroys at once: a GameObject with its components and children, or one component.
		static void Kill(Object o)
		{
			if (!o) return;
			GameObject go = o as GameObject;
			Component c = o as Component;
			if (go != null)
			{
				foreach (Component k in go.components.ToArray()) Kill(k);
				foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
				if (go.transform.parent) go.transform.parent.children.Remove(go.transform);
				go.transform.destroyed = true;
			}
			else if (c is Transform) return;
			else if (c != null)
			{
				if (c.awoken) Safe(c, delegate { Call(c, "OnDestroy"); });
				c.go.components.Remove(c);
			}
			o.destroyed = true;
		}

		static void Safe(Object context, Action action, Action onError = null)
		{
			try { action(); }
			catch (Exception e)
			{
				errors.Add(e);
				Console.Error.WriteLine("Exception in " + context + ": " + e);
				if (onError != null) onError();
			}
		}

		// Calls a parameterless message method if the component's class has one.
		internal static object Call(Component c, string name)
		{
			MethodInfo m = Method(c.GetType(), name, 0);
			return m == null ? null : m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		// The most derived instance method of that name with argc parameters, public or not.
		internal static MethodInfo Method(Type type, string name, int argc)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name, argc), out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argc) { found = m; break; }
			return methods[(type, name, argc)] = found;
		}
	}

	public static class Time
	{
		static float unscaled = 1f / 30f;

		// The last frame's step times timeScale (before the first frame: one default step).
		public static float deltaTime { get { return unscaled * timeScale; } }
		public static float timeScale { get; set; } = 1f;
		// Simulated: the sum of the unscaled steps, not the wall clock.
		public static float realtimeSinceStartup { get; private set; }
		internal static float time;
		internal static int frameCount;

		internal static void Advance(float dt)
		{
			unscaled = dt;
			time += deltaTime;
			realtimeSinceStartup += dt;
			frameCount++;
		}

		internal static void Reset()
		{
			unscaled = 1f / 30f;
			timeScale = 1f;
			realtimeSinceStartup = time = 0f;
			frameCount = 0;
		}
	}
}
