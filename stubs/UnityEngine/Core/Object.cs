// Stand-in for the Unity engine's UnityEngine.Object: the name, Unity's "fake null" (a destroyed object compares
// equal to null and converts to false), Instantiate and the deferred Destroy.
// Instantiate copies a GameObject's whole hierarchy. Each component is built anew (its field initialisers run)
// and then gets the fields Unity would serialize: public fields of the game's classes, every field of the
// stand-ins' classes, never [NonSerialized] ones, and only of these kinds: values, strings, Objects, arrays,
// List<T> and [Serializable] classes. Arrays, lists and [Serializable] objects are copied, not shared;
// references to objects or components inside the copied hierarchy point to their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string mName = "";
		internal bool destroyed;

		public string name
		{
			get { Component c = this as Component; return c != null && c.go != null ? c.go.name : mName; }
			set { Component c = this as Component; if (c != null && c.go != null) c.go.name = value; else mName = value; }
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : (object)a == (object)b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		// Destroyed at the end of the frame (of the frame in which t seconds of game time have passed).
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) EngineLoop.Doom(obj, Time.time + t); }

		public static void DontDestroyOnLoad(Object target)
		{
			Component c = target as Component;
			GameObject go = c != null ? c.gameObject : target as GameObject;
			if (go != null) go.keep = true;
		}

		// The copy keeps the original's world pose; it is a root object.
		public static Object Instantiate(Object original)
		{
			Component c = original as Component;
			Transform t = c != null ? c.transform : ((GameObject)original).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Component c = original as Component;
			GameObject src = c != null ? c.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject go = CloneTree(src, map);
			go.name = src.name + "(Clone)";
			go.transform.localPosition = position;
			go.transform.localRotation = rotation;
			foreach (KeyValuePair<Object, Object> p in map)
			{
				Component from = p.Key as Component, to = p.Value as Component;
				if (from == null || from is Transform) continue;
				if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
				CopyFields(from, to, map);
				to.Register();
			}
			go.AwakeTree();
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelfField = src.activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
				if (!(c is Transform)) map[c] = go.Attach(c.GetType());
			foreach (Transform child in src.transform.children)
				CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
				f.SetValue(to, Copy(f.GetValue(from), map));
		}

		static object Copy(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (o != null) { Object c; return map.TryGetValue(o, out c) ? c : o; }
			Array a = v as Array;
			if (a != null)
			{
				a = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Copy(a.GetValue(i), map), i);
				return a;
			}
			if (v != null && IsList(v.GetType()))
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) l.Add(Copy(e, map));
				return l;
			}
			if (v != null && IsCustom(v.GetType()))
			{
				object c = Activator.CreateInstance(v.GetType(), true);
				CopyFields(v, c, map);
				return c;
			}
			return v;
		}

		// What Unity's serializer does when a component is made: null public arrays, lists and strings become
		// empty, null [Serializable] objects are created (and filled the same way).
		internal static void Defaults(object o, int depth)
		{
			foreach (FieldInfo f in Fields(o.GetType()))
			{
				if (!f.IsPublic) continue;
				Type t = f.FieldType;
				object v = f.GetValue(o);
				if (v == null)
				{
					if (t == typeof(string)) v = "";
					else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
					else if (IsList(t) || IsCustom(t) && depth < 7) v = Activator.CreateInstance(t, true);
					f.SetValue(o, v);
				}
				if (v != null && IsCustom(t) && depth < 7) Defaults(v, depth + 1);
			}
		}

		static Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] result;
			if (fieldCache.TryGetValue(type, out result)) return result;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || t.Assembly == typeof(Object).Assembly) && Serialized(f.FieldType))
						list.Add(f);
			return fieldCache[type] = list.ToArray();
		}

		static bool Serialized(Type t)
		{
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray && t.GetArrayRank() == 1 || IsList(t) || IsCustom(t);
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static bool IsCustom(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
				&& t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}
	}
}
