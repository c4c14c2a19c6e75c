using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays the part of the engine's scene files, which are not in this repository: builds the boot scene
/// (jobs.md 1.1) and the prefabs its inspector fields hold, and the objects a loaded scene holds.
/// </summary>
public static class BootScene
{
	/// <summary>
	/// Fills the empty public fields of a component the way a scene or prefab holds them: a GameObject
	/// field gets a child object of that name, a component field a child carrying that component, an
	/// empty list or array of them listSize children. Fields holding prefabs stay empty.
	/// </summary>
	public static T Wire<T>(T c, int listSize = 3, int depth = 2) where T : Component
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.Name.ToLower().Contains("prefab") || f.Name.ToLower().Contains("prafab"))
				continue;
			object value = f.GetValue(c);
			Type type = f.FieldType;
			if (value == null && IsPart(type))
				f.SetValue(c, Part(c, type, f.Name, depth));
			else if (type.IsArray && IsPart(type.GetElementType()) && (value == null || ((Array)value).Length == 0))
			{
				Array a = Array.CreateInstance(type.GetElementType(), listSize);
				for (int i = 0; i < listSize; i++)
					a.SetValue(Part(c, type.GetElementType(), f.Name + i, depth), i);
				f.SetValue(c, a);
			}
			else if (value is IList list && list.Count == 0 && type.IsGenericType && IsPart(type.GetGenericArguments()[0]))
				for (int i = 0; i < listSize; i++)
					list.Add(Part(c, type.GetGenericArguments()[0], f.Name + i, depth));
		}
		return c;
	}

	static bool IsPart(Type t)
	{
		return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
	}

	static object Part(Component owner, Type type, string name, int depth)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.transform.parent = owner.transform;
		object part = go;
		if (type == typeof(Transform))
			part = go.transform;
		else if (type != typeof(GameObject))
		{
			Component c = (Component)typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(type).Invoke(go, null);
			if (depth > 0 && c is MonoBehaviour && !(c is UIRect))
				Wire(c, 3, depth - 1);
			part = c;
		}
		go.SetActive(true);
		return part;
	}

	/// <summary>A wired component on a new object, made a prefab (an asset Instantiate copies).</summary>
	public static T Prefab<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		T c = Wire(go.AddComponent<T>());
		Resources.Register("Prefabs/" + name, go);
		go.SetActive(true);
		return c;
	}

	/// <summary>A wired component on a new live object of the current scene.</summary>
	public static T Make<T>(string name, string tag = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (tag != null)
			go.tag = tag;
		T c = Wire(go.AddComponent<T>());
		go.SetActive(true);
		return c;
	}

	/// <summary>
	/// The boot scene: GlobalData with Global, PaySDK and GameSDK; the UI root with GlobalUI, ToastTips,
	/// Sound and AchievementTips; the UI camera. Both roots are kept across scenes by HoldByScene.
	/// </summary>
	public static GlobalUI Build()
	{
		Application.sceneLoaded += SceneLoaded;
		GameObject data = new GameObject("GlobalData");
		data.AddComponent<Global>();
		data.AddComponent<PaySDK>();
		data.AddComponent<GameSDK>();
		data.AddComponent<HoldByScene>();

		GameObject root = new GameObject("UI Root");
		root.SetActive(false);
		root.AddComponent<HoldByScene>();
		GlobalUI ui = Wire(root.AddComponent<GlobalUI>());
		ui.exchangeUI.SetActive(false);
		UnityEngine.Object.Destroy(ui.guideSets);	// set only while a guide runs
		ui.guideSets = null;
		SnowCamera snow = ui.snowCamera.AddComponent<SnowCamera>();
		snow.obj = new GameObject[] { new GameObject("Snow") };
		snow.obj[0].SetActive(false);
		snow.obj[0].transform.parent = snow.transform;
		ui.prefabCGUI = Prefab<CGUI>("CGUI").gameObject;
		ui.prefabMainUI = Prefab<Transform>("MainUI").gameObject;
		ui.prefabMapUI = Prefab<MapUI>("MapUI").gameObject;
		ui.prefabShopUI = Prefab<ShopUI>("ShopUI").gameObject;
		ui.prefabDepotUI = Prefab<DepotUI>("DepotUI").gameObject;
		ui.prefabGameUI = Prefab<GameUI>("GameUI").gameObject;
		ui.prefabGameUI.tag = "GAMEUI";
		ui.prefabEnhanceUI = Prefab<EnhanceUI>("EnhanceUI").gameObject;
		ui.prefabLoadUI = Prefab<LoadUI>("LoadUI").gameObject;
		ui.prefabPayUI = Prefab<PayUI>("PayUI").gameObject;
		ui.prefabAssembleUI = Prefab<AssembleUI>("AssembleUI").gameObject;
		ui.prefabExchangeUI = Prefab<ExchangeUI>("ExchangeUI").gameObject;
		ui.prefabRewardUI = Prefab<RewardUI>("RewardUI").gameObject;
		ui.prefabAchievementUI = Prefab<AchievementUI>("AchievementUI").gameObject;
		ui.prefabLegalUI = Prefab<LegalUI>("LegalUI").gameObject;
		ui.prefabGuideSets = Prefab<GuideSets>("GuideSets").gameObject;

		ToastTips toast = Wire(root.AddComponent<ToastTips>());
		toast.prefabToastTips = Prefab<ToastItem>("ToastItem").gameObject;
		Sound sound = root.AddComponent<Sound>();
		root.AddComponent<AudioSource>();
		for (int i = 0; i < 4; i++)
			sound.musicList.Add(new AudioClip());
		AchievementTips tips = Wire(root.AddComponent<AchievementTips>());
		tips.prefabAchievementShow = Prefab<AchievementShow>("AchievementShow").gameObject;

		GameObject uiCamera = new GameObject("UICamera");
		uiCamera.tag = "UICAMERA";
		uiCamera.AddComponent<Camera>();
		uiCamera.transform.parent = root.transform;
		root.SetActive(true);
		return ui;
	}

	/// <summary>The objects a scene holds that the code looks up by name or tag (jobs.md 1.3).</summary>
	static void SceneLoaded(string scene)
	{
		if (scene == "CG")
		{
			new GameObject("CGManager").tag = "CGManager";
			new GameObject("ShowCGUIGate").AddComponent<ShowCGUIGate>();
		}
	}
}
