// Stand-in for the Unity engine's Component, Behaviour, MonoBehaviour and Coroutine. The engine calls the
// message methods (Awake, Start, Update, FixedUpdate, OnDestroy) by name, private ones too (see EngineLoop).
// A coroutine runs at once up to its first yield, then resumes once per frame after Update: a yielded
// IEnumerator runs nested, a yielded AsyncOperation is waited for until isDone, anything else waits one frame.
// A coroutine ends with its MonoBehaviour's destruction or when its GameObject is deactivated.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }

		internal void Register()
		{
			EngineLoop.components.Add(this);
			Defaults(this, 0);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(this, routine);
			if (co.Resume()) EngineLoop.coroutines.Add(co);
			return co;
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal int frame;
		Stack<IEnumerator> stack = new Stack<IEnumerator>();
		AsyncOperation wait;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			frame = Time.frameCount;
			stack.Push(routine);
		}

		// Runs to the next yield that waits; false once the routine has ended.
		internal bool Resume()
		{
			if (wait != null && !wait.isDone) return true;
			wait = null;
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				if (!top.MoveNext()) { stack.Pop(); continue; }
				if (top.Current is IEnumerator) { stack.Push((IEnumerator)top.Current); continue; }
				wait = top.Current as AsyncOperation;
				return true;
			}
			return false;
		}
	}
}
