using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level side of the scene and prefab files: the player, enemy, boss, convoy and tower prefabs, and the
/// level scene (Level.SceneName) with its roots Level_01..Level_09, one per level of the Level table.
/// </summary>
public static partial class BootScene
{
	/// <summary>
	/// The player: movement with its ray points, health, both guns, the air strike, and the avatar that
	/// builds the tank from the worn parts' prefabs (Resources "Prefab/" + Item.PrefabName).
	/// </summary>
	static GameObject Player()
	{
		PlayerMove move = Prefab<PlayerMove>("Player", "CURPLAYER");
		GameObject go = move.gameObject;
		go.AddComponent<RoleData>();
		go.AddComponent<Collider>();
		go.AddComponent<HealthAI>().prefabArmorEffect = Prefab<Transform>("ArmorEffect").gameObject;
		PlayerFire fire = On<PlayerFire>(go);
		fire.prefabSubList.Add(Prefab<Bullet>("SubBullet").gameObject);
		fire.prefabMainList.Add(Prefab<Bullet>("MainBullet").gameObject);
		BombTriger strike = Prefab<BombTriger>("BombManager");
		Bomb plane = Prefab<Bomb>("BombPlane");
		TweenPosition flight = plane.gameObject.AddComponent<TweenPosition>();
		flight.eventReceiver = plane.gameObject;
		flight.callWhenFinished = "RemoveAction";
		strike.prefabBomb = plane.gameObject;
		go.AddComponent<PlayerBomb>().prefabBombManager = strike.gameObject;
		go.AddComponent<PlayerAvatar>().prefabCreateEffect = Prefab<Transform>("CreateEffect").gameObject;
		// The art the tables name: tank parts and the pickups' looks.
		FAccess_Data item = null, goods = null;
		FAccess_Loader.Handle().GetAccessData("Item", ref item);
		FAccess_Loader.Handle().GetAccessData("Goods", ref goods);
		for (int id = 110001; id <= 110100; id++)
			if (item.HasProperty(id))
				Resources.Register("Prefab/" + item.GetAccessPropValue<string>(id, "PrefabName"), new GameObject("Part"));
		for (int id = 130001; goods.HasProperty(id); id++)
			Resources.Register("Prefab/Goods/" + goods.GetAccessPropValue<string>(id, "PrefabName"), new GameObject("Look"));
		return Asset(go);
	}

	/// <summary>A pickup: which Goods row it is drawn from, by Type (1 buffs, 2 shells and gold, 3 the rest).</summary>
	static GameObject Goods()
	{
		Goods goods = Prefab<Goods>("Goods");
		for (int type = 1; type <= 3; type++)
			goods.typeProbabilityList.Add(new PROBABILITY_DATA { probabilityValue = 1, dataValue = type });
		return goods.gameObject;
	}

	/// <summary>An enemy tank: it appears, moves on the grid, fires shells and drops goods.</summary>
	static GameObject Tank(string name, GameObject goods)
	{
		MoveAI move = Prefab<MoveAI>(name, "ENEMY");
		GameObject go = move.gameObject;
		go.AddComponent<Collider>();
		go.AddComponent<RoleData>();
		go.AddComponent<HealthAI>().dropGoodsPrefab = goods;
		On<FireAI>(go).bulletNormalPrefab = Prefab<Bullet>("EnemyShell", "ENEMYBULLET").gameObject;
		On<RoleAvatar>(go);
		return Asset(go);
	}

	/// <summary>The tower bag over the game screen and the tower kinds it builds (the Tower table's Res).</summary>
	static GameObject TowerBag()
	{
		PopTowerBagUI bag = Prefab<PopTowerBagUI>("PopTowerBagUI");
		bag.prefabTower = Prefab<TowerItem>("BagTowerItem").gameObject;
		TowerFire kind = Prefab<TowerFire>("Tower01", "TOWER");
		kind.gameObject.AddComponent<Collider>();
		kind.gameObject.AddComponent<HealthAI>();
		kind.prefabShellList.Add(Prefab<Bullet>("TowerShell").gameObject);
		bag.prefabTowerList.Add(Asset(kind.gameObject));
		return bag.gameObject;
	}

	/// <summary>
	/// A level scene: the start point, the main camera that follows the player, and PrefabLevelEnemy with
	/// the enemy kinds and one inactive root per level, which LevelEnemy wakes by the level's ID. Each root
	/// holds a spawner and what its mission type (Mission table) looks up.
	/// </summary>
	static void LevelScene()
	{
		new GameObject("StartPoint").transform.position = new Vector3(1, 0, 2);
		Camera cam = MainCamera();
		cam.transform.position = new Vector3(0, 20, -10);
		cam.gameObject.AddComponent<CameraMove>();
		new GameObject("GridManager").AddComponent<GridManager>();

		LevelEnemy level = new GameObject("PrefabLevelEnemy").AddComponent<LevelEnemy>();
		GameObject goods = Goods();
		for (int kind = 1; kind <= 6; kind++)
		{
			GameObject tank = Tank("Tank0" + kind, goods);
			for (int star = 1; star <= 6; star++)
				level.listPrefabNPC.Add(tank);
		}
		level.prefabLevelPortal = Prefab<Transform>("LevelPortal").gameObject;
		level.baseWinEffect = Prefab<Transform>("BaseWin").gameObject;
		level.baseExplodeEffect = Prefab<Transform>("BaseExplode").gameObject;
		level.baseFailEffect = Prefab<Transform>("BaseFail").gameObject;
		// A box that breaks on its second hit and drops the equipment it holds.
		Health box = Make<Health>("Box", "BOX");
		box.transform.position = new Vector3(3, 0, 3);
		box.gameObject.AddComponent<Collider>();
		box.prefabGoods = goods;
		box.dropList.AddRange(new[] { 110007, 110012 });
		for (int i = 1; i <= Global.gameLevelMax; i++)
		{
			GameObject root = new GameObject("Level_" + i.ToString("00"));
			root.SetActive(false);
			Thing<TrigerNPC>(root, "Triger", "TRIGER", new Vector3(20, 0, 20));
			level.levelRootList.Add(root);
		}
		// Level 6 defends the headquarters, with a tower base beside it.
		HealthAI hq = Thing<HealthAI>(level.levelRootList[5], "Headquarter", "HEADQUARTER", new Vector3(10, 0, 0));
		hq.gameObject.AddComponent<Collider>();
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
		VIPMove car = Prefab<VIPMove>("Track01", "VIP");
		car.gameObject.AddComponent<Collider>();
		car.gameObject.AddComponent<HealthAI>();
		team.prefabTrackList.Add(Asset(car.gameObject));
		// Level 8 destroys a building.
		Thing<Collider>(level.levelRootList[7], "Fence", "FENCE", new Vector3(5, 0, 5)).gameObject.AddComponent<HealthAI>();
		// Level 9 fights a boss: plain shots, a skill and a full attack that is announced.
		BossFire boss = Thing<BossFire>(level.levelRootList[8], "PrefabBoss01", "BOSS", new Vector3(0, 0, 8));
		boss.gameObject.AddComponent<Collider>();
		boss.gameObject.AddComponent<HealthAI>();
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
