using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level side of the scene and prefab files: the player, enemy, convoy, tower and pickup prefabs, made
/// with the boot scene (the tutorial and the assemble screen use them too), and the level scene
/// (Level.SceneName) with its roots Level_01..Level_09, one per level of the Level table.
/// </summary>
public static partial class BootScene
{
	static GameObject effect, shockwave, goods, bloodBar, tower, track;
	static List<GameObject> tanks = new List<GameObject>();

	/// <summary>The level prefabs; effects and the art the tables name are blank.</summary>
	static void LevelPrefabs()
	{
		effect = Prefab<Transform>("Effect").gameObject;
		shockwave = Prefab<Shockwave>("Shockwave").gameObject;
		RoleState state = Prefab<RoleState>("BloodBar");
		state.gameObject.AddComponent<UISlider>();
		bloodBar = state.gameObject;
		Goods pickup = Prefab<Goods>("Goods");
		// Which Goods row a pickup is drawn from, by Type: 1 buffs, 2 shells and gold, 3 the rest.
		for (int type = 1; type <= 3; type++)
			pickup.typeProbabilityList.Add(new PROBABILITY_DATA { probabilityValue = 1, dataValue = type });
		goods = pickup.gameObject;
		tanks.Clear();
		for (int kind = 1; kind <= 6; kind++)
			tanks.Add(Tank("Tank0" + kind));
		TowerFire kindOfTower = Prefab<TowerFire>("Tower01", "TOWER");
		kindOfTower.gameObject.AddComponent<Collider>();
		Health(kindOfTower.gameObject);
		kindOfTower.prefabShellList.Add(Prefab<Bullet>("TowerShell").gameObject);
		tower = Asset(kindOfTower.gameObject);
		VIPMove car = Effects(Prefab<VIPMove>("Track01", "VIP"), "prefabFreezeSign");
		car.gameObject.AddComponent<Collider>();
		Health(car.gameObject);
		track = Asset(car.gameObject);

		FAccess_Data item = null, goodsData = null;
		FAccess_Loader.Handle().GetAccessData("Item", ref item);
		FAccess_Loader.Handle().GetAccessData("Goods", ref goodsData);
		for (int id = 110001; id <= 110100; id++)
			if (item.HasProperty(id))
				Resources.Register("Prefab/" + item.GetAccessPropValue<string>(id, "PrefabName"), new GameObject("Part"));
		for (int id = 130001; goodsData.HasProperty(id); id++)
			Resources.Register("Prefab/Goods/" + goodsData.GetAccessPropValue<string>(id, "PrefabName"), new GameObject("Look"));
	}

	/// <summary>The blank effect in each named effect field of a component.</summary>
	static T Effects<T>(T c, params string[] fields) where T : Component
	{
		foreach (string f in fields)
			c.GetType().GetField(f).SetValue(c, effect);
		return c;
	}

	/// <summary>Health with its health bar and effects.</summary>
	static HealthAI Health(GameObject go)
	{
		HealthAI hp = Effects(go.AddComponent<HealthAI>(), "explodeEffect01", "explodeEffect02", "prefabHealthEffect", "prefabArmorEffect",
			"prefabMagnetEffect", "prefabBoss01Armor");
		hp.shockwave = shockwave;
		hp.bloodBarPrefab = bloodBar;
		// The damaged look below half health: a blank texture for the body part's material.
		hp.chipTexture = new Texture();
		hp.chipObject = new GameObject("Body");
		hp.chipObject.transform.parent = go.transform;
		hp.chipObject.AddComponent<MeshRenderer>();
		return hp;
	}

	/// <summary>
	/// The player: movement with its ray points, health, both guns, the air strike, and the avatar that
	/// builds the tank from the worn parts' prefabs (Resources "Prefab/" + Item.PrefabName).
	/// </summary>
	static GameObject Player()
	{
		PlayerMove move = Effects(Prefab<PlayerMove>("Player", "CURPLAYER"), "prefabSpeedEffect");
		GameObject go = move.gameObject;
		Effects(go.AddComponent<RoleData>(), "prefabFrozenBuffEffect", "prefabLastBuffEffect", "prefabTransmitBuffEffect");
		go.AddComponent<Collider>();
		Health(go);
		PlayerFire fire = On<PlayerFire>(go);
		fire.prefabSubList.Add(Prefab<Bullet>("SubBullet").gameObject);
		fire.prefabMainList.Add(Prefab<Bullet>("MainBullet").gameObject);
		BombTriger strike = Prefab<BombTriger>("BombManager");
		Bomb plane = Effects(Prefab<Bomb>("BombPlane"), "prefabFire", "prefabExplode");
		TweenPosition flight = plane.gameObject.AddComponent<TweenPosition>();
		flight.eventReceiver = plane.gameObject;
		flight.callWhenFinished = "RemoveAction";
		strike.prefabBomb = plane.gameObject;
		go.AddComponent<PlayerBomb>().prefabBombManager = strike.gameObject;
		Effects(go.AddComponent<PlayerAvatar>(), "prefabCreateEffect");
		return Asset(go);
	}

	/// <summary>An enemy tank: it appears, moves on the grid, fires shells and drops goods.</summary>
	static GameObject Tank(string name)
	{
		MoveAI move = Effects(Prefab<MoveAI>(name, "ENEMY"), "prefabFreezeSign");
		GameObject go = move.gameObject;
		go.AddComponent<Collider>();
		// The track mesh whose UVs MoveAI scrolls while the tank drives.
		move.texturUVObject.AddComponent<MeshFilter>().sharedMesh = new Mesh { uv = new Vector2[4] };
		move.texturUVObject.AddComponent<MeshUVMove>().speedU = 1;
		Effects(go.AddComponent<RoleData>(), "prefabFrozenBuffEffect", "prefabLastBuffEffect", "prefabTransmitBuffEffect");
		Health(go).dropGoodsPrefab = goods;
		On<FireAI>(go).bulletNormalPrefab = Prefab<Bullet>("EnemyShell", "ENEMYBULLET").gameObject;
		Effects(On<RoleAvatar>(go), "prefabCreateEffect");
		return Asset(go);
	}

	/// <summary>The tower bag over the game screen and the tower kinds it builds (the Tower table's Res).</summary>
	static GameObject TowerBag()
	{
		PopTowerBagUI bag = Prefab<PopTowerBagUI>("PopTowerBagUI");
		bag.prefabTower = Prefab<TowerItem>("BagTowerItem").gameObject;
		bag.prefabTowerList.Add(tower);
		return bag.gameObject;
	}

	/// <summary>
	/// A level scene: the start point, the main camera that follows the player, the path grid, a box, and
	/// PrefabLevelEnemy with the enemy kinds and one inactive root per level, which LevelEnemy wakes by the
	/// level's ID. Each root holds a spawner and what its mission type (Mission table) looks up.
	/// </summary>
	static void LevelScene()
	{
		new GameObject("StartPoint").transform.position = new Vector3(1, 0, 2);
		Camera cam = MainCamera();
		cam.transform.position = new Vector3(0, 20, -10);
		cam.gameObject.AddComponent<CameraMove>();
		new GameObject("GridManager").AddComponent<GridManager>();
		foreach (string n in new[] { "GameUIBloodRoot", "BULLETROOT", "TowerCameraRoot" })
			new GameObject(n);
		// A box that breaks on its second hit and drops the equipment it holds.
		Health box = Effects(Make<Health>("Box", "BOX"), "prefabCrater");
		box.transform.position = new Vector3(3, 0, 3);
		box.gameObject.AddComponent<Collider>();
		box.prefabGoods = goods;
		box.dropList.AddRange(new[] { 110007, 110012 });

		LevelEnemy level = new GameObject("PrefabLevelEnemy").AddComponent<LevelEnemy>();
		foreach (GameObject tank in tanks)
			for (int star = 1; star <= 6; star++)
				level.listPrefabNPC.Add(tank);
		level.prefabLevelPortal = Prefab<Transform>("LevelPortal").gameObject;
		level.baseWinEffect = Prefab<Transform>("BaseWin").gameObject;
		level.baseExplodeEffect = Prefab<Transform>("BaseExplode").gameObject;
		level.baseFailEffect = Prefab<Transform>("BaseFail").gameObject;
		for (int i = 1; i <= Global.gameLevelMax; i++)
		{
			GameObject root = new GameObject("Level_" + i.ToString("00"));
			root.SetActive(false);
			Thing<TrigerNPC>(root, "Triger", "TRIGER", new Vector3(20, 0, 20));
			level.levelRootList.Add(root);
		}
		// Level 6 defends the headquarters, with a tower base beside it.
		HealthAI hq = Health(Thing<Collider>(level.levelRootList[5], "Headquarter", "HEADQUARTER", new Vector3(10, 0, 0)).gameObject);
		hq.ruins = new GameObject("Ruins");
		hq.ruins.SetActive(false);
		hq.ruins.transform.parent = level.levelRootList[5].transform;
		Thing<TowerBase>(level.levelRootList[5], "TowerBase", "Untagged", new Vector3(10, 0, 4));
		// Level 7 escorts a convoy of VIP cars along a path.
		EscortTeam team = Wire(Thing<EscortTeam>(level.levelRootList[6], "EscortTeam", "ESCORTTEAM", Vector3.zero));
		for (int i = 0; i < team.pathPointList.Count; i++)
			team.pathPointList[i].transform.position = new Vector3(0, 0, 2 * i);
		team.endPoint.position = new Vector3(0, 0, 4);
		team.endPointSign.AddComponent<TweenPosition>().enabled = false;
		team.prefabTrackList.Add(track);
		// The road strips ShowMovePath lays along the path: begin and end pieces and a scrolling middle one.
		team.prefabPathBegin = Prefab<Transform>("PathBegin").gameObject;
		team.prefabPathEnd = Prefab<Transform>("PathEnd").gameObject;
		PathMoveUV strip = Prefab<PathMoveUV>("PathMove");
		strip.moveObject.AddComponent<MeshRenderer>();
		team.prefabPathMove = Asset(strip.gameObject);
		// Level 8 destroys a building.
		Health(Thing<Collider>(level.levelRootList[7], "Fence", "FENCE", new Vector3(5, 0, 5)).gameObject);
		// Level 9 fights a boss: plain shots, a skill and a full attack that is announced.
		BossFire boss = Thing<BossFire>(level.levelRootList[8], "PrefabBoss01", "BOSS", new Vector3(0, 0, 8));
		boss.gameObject.AddComponent<Collider>();
		Health(boss.gameObject);
		boss.firePostion01 = boss.transform;
		boss.prefabNormalBullet = Prefab<Bullet>("BossShell").gameObject;
		boss.attackUnitList.Add(new ATTACK_UNIT { cooldownTime = 0.5f, fireSpanTime = 0.1f, fireCounter = 1 });
		boss.attackUnitList.Add(new ATTACK_UNIT { cooldownTime = 99 });
		boss.attackUnitList.Add(new ATTACK_UNIT { cooldownTime = 1, fillTime = 5, fireCounter = 1 });
	}

	/// <summary>A scene object under a level root.</summary>
	static T Thing<T>(GameObject root, string name, string tag, Vector3 position) where T : Component
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.parent = root.transform;
		go.transform.position = position;
		return go.AddComponent<T>();
	}
}
