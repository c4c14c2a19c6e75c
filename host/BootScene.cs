using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Stands in for the engine's scene and prefab files, which are not in this repository: builds the boot
/// scene (jobs.md 1.1) and every prefab its inspector fields hold, with the parts the screens read, and the
/// objects each loaded scene holds (LevelScene.cs). Plain blank parts, no art.
/// </summary>
public static partial class BootScene
{
	/// <summary>
	/// Fills the empty public fields of a component the way a scene or prefab holds them: a GameObject
	/// field gets a child object of that name (a "...Label" part carries a UILabel, a "...Bar" part a
	/// UISlider, a "...Sprite" part a UISprite, a texture-scrolling part a MeshRenderer), a component
	/// field a child carrying that component, an empty list or array of them listSize children. Fields
	/// holding prefabs stay empty.
	/// </summary>
	static T Wire<T>(T c, int listSize = 3, int depth = 2) where T : Component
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
		else if (name.EndsWith("Label"))
			go.AddComponent<UILabel>();
		else if (name.EndsWith("Bar"))
			go.AddComponent<UISlider>();
		else if (name.EndsWith("Sprite"))
			go.AddComponent<UISprite>();
		else if (name.StartsWith("texturUV"))
			go.AddComponent<MeshRenderer>();
		go.SetActive(true);
		return part;
	}

	/// <summary>A wired component on a new object, made a prefab (an asset Instantiate copies).</summary>
	public static T Prefab<T>(string name, string tag = null, int listSize = 3) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (tag != null)
			go.tag = tag;
		T c = Wire(go.AddComponent<T>(), listSize);
		Asset(go);
		go.SetActive(true);
		return c;
	}

	/// <summary>Keeps a prefab an asset once parts are added to it (they are live objects otherwise).</summary>
	static GameObject Asset(GameObject prefab)
	{
		Resources.Register("Prefabs/" + prefab.name, prefab);
		return prefab;
	}

	/// <summary>A list cell: a prefab that drags its scroll view.</summary>
	static GameObject Cell<T>(string name) where T : Component
	{
		T c = Prefab<T>(name);
		c.gameObject.AddComponent<UIDragScrollView>();
		return Asset(c.gameObject);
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

	/// <summary>A wired component added to an existing part.</summary>
	static T On<T>(GameObject part, int listSize = 3) where T : Component
	{
		return Wire(part.AddComponent<T>(), listSize);
	}

	static void Add<T>(IEnumerable<GameObject> parts) where T : Component
	{
		foreach (GameObject go in parts)
			go.AddComponent<T>();
	}

	/// <summary>Scroll views: a clipping panel that its cells drag.</summary>
	static void Scroll(params GameObject[] parts)
	{
		foreach (GameObject go in parts)
		{
			go.AddComponent<UIPanel>();
			go.AddComponent<UIScrollView>();
		}
	}

	static void Hide(params GameObject[] parts)
	{
		foreach (GameObject go in parts)
			go.SetActive(false);
	}

	/// <summary>Parts named prefix + "0".."count-1", each carrying T, in place of a wired list.</summary>
	static void Numbered<T>(Component owner, List<GameObject> list, int count, string prefix = "") where T : Component
	{
		foreach (GameObject go in list)
			NGUITools.Destroy(go);
		list.Clear();
		for (int i = 0; i < count; i++)
		{
			T part = Prefab<T>(prefix + i);
			part.transform.parent = owner.transform;
			list.Add(part.gameObject);
		}
	}

	/// <summary>
	/// The boot scene: GlobalData with Global, PaySDK and GameSDK; the UI root with GlobalUI, ToastTips,
	/// Sound and AchievementTips; the UI camera. Both roots are kept across scenes by HoldByScene. The
	/// start runs as the phone the game is built for (Android).
	/// </summary>
	public static GlobalUI Build()
	{
		Application.platform = RuntimePlatform.Android;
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
		LevelPrefabs();
		Screens(ui);
		Controls(ui);
		ui.prefabPlayer = Player();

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

	/// <summary>GlobalUI's screen and pop-up prefabs with their cells, popups and sub-pages.</summary>
	static void Screens(GlobalUI ui)
	{
		CGUI cg = Prefab<CGUI>("CGUI");
		Hide(cg.closeGateRoot, cg.loadRoot);
		Hide(cg.loadPointList.ToArray());
		ui.prefabCGUI = cg.gameObject;
		ui.prefabMainUI = Prefab<MainUI>("MainUI").gameObject;
		ui.prefabLoadUI = Prefab<LoadUI>("LoadUI").gameObject;
		ui.prefabPayUI = Prefab<PayUI>("PayUI").gameObject;
		ui.prefabLegalUI = Prefab<LegalUI>("LegalUI").gameObject;
		ui.prefabMoveLabel = Prefab<LabelMove>("MoveLabel").gameObject;
		ui.prefabMoveLabel.AddComponent<UILabel>();
		ui.prefabGameTips = Prefab<UILabel>("GameTips").gameObject;
		ui.prefabTortalTips = Prefab<Transform>("TortalTips").gameObject;

		MapUI map = Prefab<MapUI>("MapUI");
		map.prefabChapterSign = Prefab<UISprite>("ChapterSign").gameObject;
		map.prefabFreeLevel = Prefab<LevelItem>("MapLevel").gameObject;
		map.prefabUnlockLevelArrow = Prefab<Transform>("UnlockLevelArrow").gameObject;
		Numbered<LevelStar>(map, map.levelStarList, 10, "LevelStar");
		LevelInfo info = On<LevelInfo>(map.levelInfoRoot);
		Add<UISprite>(info.difficultStarList);
		info.prefabRecommendItem = Prefab<RecommendProp>("RecommendProp").gameObject;
		Hide(map.levelInfoRoot, map.gameShopButton);
		ui.prefabMapUI = Asset(map.gameObject);

		ShopUI shop = Prefab<ShopUI>("ShopUI");
		shop.prefabShopItem = Cell<ShopItem>("ShopItem");
		Scroll(shop.scrollRoot);
		ui.prefabShopUI = shop.gameObject;

		DepotUI depot = Prefab<DepotUI>("DepotUI");
		depot.testPrefabItem = Blink(Cell<BagEquip>("Bag"));
		Scroll(depot.testItemRoot);
		Numbered<UseEquip>(depot, depot.useEquipList, 5, "Worn");
		foreach (GameObject b in new[] { depot.identifyButton, depot.useButton })
		{
			b.AddComponent<UIImageButton>();
			b.AddComponent<UISprite>();
			b.AddComponent<UILabel>();
		}
		On<SetsTips>(depot.setsTipsUI);
		Hide(depot.setsTipsUI);
		depot.prefabUseRrop = Prefab<UseProp>("UseProp").gameObject;
		depot.prafabPlayerAvator = Prefab<AvatorCamera>("PlayerAvator").gameObject;
		foreach (CHEST_TYPE t in Enum.GetValues(typeof(CHEST_TYPE)))
			depot.chestTypeRandomList.Add(new CHEST_DATA { chestType = t, randomValue = 1 });
		ui.prefabDepotUI = Asset(depot.gameObject);

		EnhanceUI enhance = Prefab<EnhanceUI>("EnhanceUI");
		Numbered<EnhanceItem>(enhance, enhance.enhanceItemList, 4);
		EnhanceEffect effect = Prefab<EnhanceEffect>("EnhanceEffect");
		Add<UISprite>(effect.valueList);
		Hide(effect.enhanceSuss, effect.enhanceFail);
		Hide(effect.typeList.ToArray());
		Hide(effect.valueList.ToArray());
		enhance.prefabEnchanceEffect = effect.gameObject;
		ui.prefabEnhanceUI = Asset(enhance.gameObject);

		ExchangeUI exchange = Prefab<ExchangeUI>("ExchangeUI");
		exchange.prefabExchangeItem = Cell<ExchangeItem>("ExchangeItem");
		Scroll(exchange.scrollRoot);
		ui.prefabExchangeUI = exchange.gameObject;

		AssembleUI assemble = Prefab<AssembleUI>("AssembleUI");
		assemble.prefabTower = Cell<TowerItem>("TowerItem");
		assemble.prefabEquip = Blink(Cell<BagEquip>("AssembleBag"));
		Scroll(assemble.towerListRoot, assemble.equipListRoot);
		Add<EnhanceItem>(new[] { assemble.selectMainGunObject, assemble.selectSubGunObject, assemble.selectArmorObject });
		Add<UILabel>(new[] { assemble.towerAttack, assemble.towerNextAttack, assemble.towerHealth, assemble.towerNextHealth, assemble.towerRange,
			assemble.towerNextRange, assemble.towerFireRate, assemble.towerNextFireRate, assemble.towerLevelCast,
			assemble.equipName, assemble.equipWeight, assemble.equipAttack, assemble.equipHealth });
		assemble.prefabTowerCamera = Prefab<Camera>("TowerCamera").gameObject;
		assemble.prefabTowerList.Add(tower);
		ui.prefabAssembleUI = Asset(assemble.gameObject);

		// Pages: recharge, online, level-up, event (the weekly sign-in), redeem.
		RewardUI reward = Prefab<RewardUI>("RewardUI", null, 5);
		On<RechargeUI>(reward.pageRootList[0]).rewardUIRoot = reward.gameObject;
		OnlineUI online = On<OnlineUI>(reward.pageRootList[1]);
		online.rewardUIRoot = reward.gameObject;
		Add<UILabel>(online.coundownList);
		On<LevelUpUI>(reward.pageRootList[2]).rewardUIRoot = reward.gameObject;
		On<LoginReward>(reward.pageRootList[3]).prefabLoginItem = Prefab<WeekLoginReward>("LoginItem").gameObject;
		ui.prefabRewardUI = Asset(reward.gameObject);

		// Tabs: level, kills, enhance, recharge, other (the Achievement table's Types 1-5).
		AchievementUI achievement = Prefab<AchievementUI>("AchievementUI", null, 5);
		achievement.prefabAchievementReward = Cell<AchievementItem>("AchievementItem");
		Scroll(achievement.scrollRoot);
		ui.prefabAchievementUI = achievement.gameObject;

		GuideSets guide = Prefab<GuideSets>("GuideSets");
		guide.prefabGuideTarget = Prefab<Transform>("GuideTarget").gameObject;
		guide.prefabGoods = goods;
		guide.prefabGuideEnemy = tanks[0];
		ui.prefabGuideSets = guide.gameObject;

		ui.prefabGameUI = GameScreen().gameObject;
	}

	/// <summary>The game screen: dialogs hidden; labels, sprites and bars on its plain parts; its pop-ups.</summary>
	static GameUI GameScreen()
	{
		GameUI g = Prefab<GameUI>("GameUI", "GAMEUI");
		g.levelUpEffect = new AudioClip();
		Hide(g.missionRoot, g.settlementRoot, g.clearRoot, g.failRoot, g.pauseRoot, g.relifeRoot, g.maskForGround,
			g.bossAttackWarning, g.achievementTips, g.superGiftsRoot, g.gameShopButton, g.gameRewardButton, g.gameAchievementButton);
		Add<UILabel>(g.settlementCountList);
		Add<UILabel>(new[] { g.expValue, g.goldValue, g.timeValue, g.killValue, g.dropDiamondCount, g.missionTitle01, g.missionTitle02, g.missionTitle03 });
		Add<UISprite>(g.settlementRewardList);
		Add<UISlider>(new[] { g.speedBuff, g.armorBuff, g.timeBuff, g.magnetBuff });
		On<BossWarning>(g.bossAttackWarning);
		g.prefabGameStateTips = StateTips();
		g.prefabGameTips = Prefab<TipsLabelMove>("HudTips").gameObject;
		g.prefabGameTips.AddComponent<UILabel>();
		On<RelifeUI>(g.relifeRoot).prefabCountdownSecond = Prefab<UISprite>("CountdownSecond").gameObject;
		StartLoginReward gift = On<StartLoginReward>(g.superGiftsRoot);
		Hide(gift.moveRoot, gift.popRoot);	// shown once paid and once the box has dropped
		g.prefabTowerBagUI = TowerBag();
		Asset(g.gameObject);
		return g;
	}

	/// <summary>A bag cell whose selection frames blink: selectSpriteA are alpha tweens on its selectSprite.</summary>
	static GameObject Blink(GameObject cell)
	{
		BagEquip bag = cell.GetComponent<BagEquip>();
		foreach (TweenAlpha t in bag.selectSpriteA)
			NGUITools.Destroy(t.gameObject);
		bag.selectSpriteA = Array.ConvertAll(bag.selectSprite, s => s.gameObject.AddComponent<TweenAlpha>());
		foreach (TweenAlpha t in bag.selectSpriteA)
		{
			t.to = 0;
			t.duration = 0.5f;
			t.enabled = false;
		}
		return Asset(cell);
	}

	/// <summary>
	/// The in-level state tip: its label pops in by a TweenScale whose end calls PopCallback; the closing
	/// TweenScale on the tip, started by GameStateTips, calls OverCallback at its end.
	/// </summary>
	static GameObject StateTips()
	{
		GameStateTips tips = Prefab<GameStateTips>("GameStateTips");
		TweenScale close = tips.gameObject.AddComponent<TweenScale>();
		close.to = Vector3.zero;
		close.enabled = false;
		close.eventReceiver = tips.gameObject;
		close.callWhenFinished = "OverCallback";
		TweenScale pop = tips.tipsInfo.gameObject.AddComponent<TweenScale>();
		pop.from = Vector3.zero;
		pop.eventReceiver = tips.gameObject;
		pop.callWhenFinished = "PopCallback";
		return Asset(tips.gameObject);
	}

	/// <summary>The in-level controls ShowJoystick creates: the stick and the three fire buttons.</summary>
	static void Controls(GlobalUI ui)
	{
		ui.prefabJoystick = Prefab<Joystick>("Joystick", "JOYSTICK").gameObject;
		ui.prefabMainGun = FireButton("MainGunButton");
		ui.prefabNormalGun = FireButton("NormalGunButton");
		ui.prefabBombs = FireButton("BombsButton");
	}

	static GameObject FireButton(string name)
	{
		GameObject go = Prefab<GUITexture>(name).gameObject;
		go.AddComponent<Button>();
		Asset(go);
		return go;
	}

	/// <summary>The objects a scene holds that the code looks up by name, tag or Camera.main (jobs.md 1.3).</summary>
	static void SceneLoaded(string scene)
	{
		switch (scene)
		{
			case "CG":
				new GameObject("CGManager").tag = "CGManager";
				new GameObject("ShowCGUIGate").AddComponent<ShowCGUIGate>();
				break;
			case "MapScene_Login":
				MapScene();
				break;
			case "EmptyScene":
				break;
			default:
				LevelScene();
				break;
		}
	}

	/// <summary>
	/// The world map: the cameras, the scene root, the chapter bar, the cleared-level sign, the chapter
	/// points, and the Cylinder holding one marker per level (Level001..), whose last three characters are
	/// the level number.
	/// </summary>
	static void MapScene()
	{
		foreach (string n in new[] { "Scene", "LevelRoot", "CameraRoot", "UI_LevelNameBar", "LevelNameBarRoot", "MapBG", "LeveStarPoint01", "LeveStarPoint02", "LoginCamera", "MapCamera" })
			new GameObject(n);
		MainCamera().transform.parent = GameObject.Find("CameraRoot").transform;	// pages turn by moving the root
		Make<ClearLevelSign>("ClearLevelSign");
		new GameObject("MapSceneNew").AddComponent<MapSceneUI>();
		GameObject cylinder = new GameObject("Cylinder");
		for (int i = 1; i <= Global.gameLevelMax; i++)
		{
			GameObject level = new GameObject("Level" + i.ToString("000"));
			level.transform.parent = cylinder.transform;
			level.transform.localPosition = new Vector3(i * 4, 0, 10);
		}
	}

	static Camera MainCamera()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		return cam.AddComponent<Camera>();
	}
}
