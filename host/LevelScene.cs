using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level side of the scene and prefab files: the player, enemy, convoy, tower and pickup prefabs, made
/// with the boot scene (the tutorial and the assemble screen use them too), and the level scene
/// (Level.SceneName) with its roots Level_01..Level_10: scene Level01 holds levels 150001-150010, scene
/// Level02 levels 150011-150016 (LevelEnemy picks the root by the ID's last digit).
/// </summary>
public static partial class BootScene
{
	static GameObject effect, shockwave, goods, bloodBar, tower, track;
	static List<GameObject> tanks = new List<GameObject>();

	/// <summary>The level prefabs; effects, sounds and the art the tables name are blank.</summary>
	static void LevelPrefabs()
	{
		effect = Prefab<Transform>("Effect").gameObject;
		shockwave = Prefab<Shockwave>("Shockwave").gameObject;
		RoleState state = Prefab<RoleState>("BloodBar");
		state.gameObject.AddComponent<UISlider>();
		bloodBar = state.gameObject;
		Goods pickup = Prefab<Goods>("Goods");
		pickup.goodsEffect = new AudioClip();
		// Which Goods row a pickup is drawn from, by Type: 1 buffs, 2 shells and gold, 3 the rest.
		for (int type = 1; type <= 3; type++)
			pickup.typeProbabilityList.Add(new PROBABILITY_DATA { probabilityValue = 1, dataValue = type });
		goods = pickup.gameObject;
		tanks.Clear();
		for (int kind = 1; kind <= 6; kind++)
			tanks.Add(kind == 4 ? ChasingBomb("Tank04") : Tank("Tank0" + kind));
		TankKinds();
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
		hp.explodeEffect = new AudioClip();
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
		for (int i = 1; i <= 10; i++)
		{
			GameObject root = new GameObject("Level_" + i.ToString("00"));
			root.SetActive(false);
			Thing<TrigerNPC>(root, "Triger", "TRIGER", new Vector3(20, 0, 20));
			level.levelRootList.Add(root);
		}
		if (Application.loadedLevelName == "Level02")
		{
			SecondScene(level.levelRootList);
			return;
		}
		// Level 6 defends the headquarters, with a tower base beside it.
		Headquarter(level.levelRootList[5]);
		Thing<TowerBase>(level.levelRootList[5], "TowerBase", "Untagged", new Vector3(10, 0, 4));
		// Level 7 escorts a convoy of VIP cars along a path.
		Convoy(level.levelRootList[6]);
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
		BossBullets(boss, 1);
		// Level 10 rescues a convoy: the wall is broken open, then the cars are escorted past a turret.
		RescueLevel(level.levelRootList[9]);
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

	/// <summary>
	/// The chasing bomb (kind 4, and boss 2's bombs): TrackMove in place of MoveAI, exploding near the player.
	/// It has no gun; its FireAI stays off, there only because LevelEnemy sets every kind's FireAI.
	/// </summary>
	static GameObject ChasingBomb(string name)
	{
		TrackMove bomb = Effects(Prefab<TrackMove>(name, "ENEMY"), "prefabFreezeSign", "prefabExplodeEffect");
		bomb.countdownEffect = new AudioClip();
		GameObject go = bomb.gameObject;
		go.AddComponent<Collider>();
		Effects(go.AddComponent<RoleData>(), "prefabFrozenBuffEffect", "prefabLastBuffEffect", "prefabTransmitBuffEffect");
		Health(go).dropGoodsPrefab = goods;
		go.AddComponent<FireAI>().enabled = false;
		Effects(On<RoleAvatar>(go), "prefabCreateEffect");
		return Asset(go);
	}

	/// <summary>
	/// What sets the kinds apart: kind 2 the scatter gun, kind 3 the poison cloud it leaves at death, kind 5
	/// the oil blast, kind 6 a scatter gun on a turning top.
	/// </summary>
	static void TankKinds()
	{
		GameObject spread = Prefab<Bullet>("ScatterShell", "ENEMYBULLET").gameObject;
		On<FireScatterAI>(tanks[1]).prefabBullet = spread;
		tanks[2].GetComponent<HealthAI>().prefabPoisonEffect = Prefab<BossFullPoison04>("PoisonCloud").gameObject;
		tanks[4].GetComponent<HealthAI>().prefabOilEffect = Prefab<OilExplode>("OilExplode").gameObject;
		FireScatterAI turning = On<FireScatterAI>(tanks[5]);
		turning.prefabBullet = spread;
		turning.isRoate = true;
		foreach (GameObject tank in tanks)
			Asset(tank);
	}

	/// <summary>
	/// A boss of the Level02 scene, as PrefabBoss01: plain shots, a skill and an announced full attack, each
	/// with the bullets its BossFire attack instantiates (BossBullets).
	/// </summary>
	static BossFire Boss(GameObject root, int n)
	{
		BossFire boss = Thing<BossFire>(root, "PrefabBoss0" + n, "BOSS", new Vector3(0, 0, 8));
		boss.gameObject.AddComponent<Collider>();
		Health(boss.gameObject);
		boss.firePostion01 = boss.transform;
		boss.firePostionList.AddRange(new[] { boss.transform, boss.transform });
		boss.prefabNormalBullet = Prefab<Bullet>("BossShell").gameObject;
		boss.attackUnitList.Add(new ATTACK_UNIT { cooldownTime = 0.5f, fireSpanTime = 0.1f, fireCounter = 1 });
		boss.attackUnitList.Add(new ATTACK_UNIT { cooldownTime = 1, fillTime = 0.5f, fireSpanTime = 0.2f, fireCounter = 3 });
		boss.attackUnitList.Add(new ATTACK_UNIT { cooldownTime = 2, fillTime = 1, fireCounter = 1 });
		BossBullets(boss, n);
		return boss;
	}

	/// <summary>The skill and full attack bullets of boss n (BossFire.Boss0nAttack02/03); effects are blank.</summary>
	static void BossBullets(BossFire boss, int n)
	{
		boss.fullOriginRoot = boss.gameObject;
		switch (n)
		{
			case 1:
				boss.fullBullet01 = Effects(Prefab<BossFullMissle01>("BossMissile01"), "prefabMissile", "prefabExplodeEffect").gameObject;
				boss.fullBullet01.GetComponent<BossFullMissle01>().prefabMissileSign = Prefab<Transform>("MissileSign").gameObject;
				boss.fullBullet01.GetComponent<BossFullMissle01>().explodeEffect = new AudioClip();
				break;
			case 2:
				boss.skillBullet01 = ChasingBomb("BossTrackBomb02");
				boss.fullBullet01 = Effects(Prefab<BossFullMissle03>("BossMissile03"), "prefabExplodeEffect").gameObject;
				break;
			case 3:
				boss.skillBullet01 = Prefab<Bullet>("BossSpread03").gameObject;
				boss.fullBullet01 = Effects(Prefab<BossFullPoison04>("BossPoison04"), "prefabPoisonCloud").gameObject;
				break;
			case 4:
				boss.skillBullet01 = Effects(Prefab<Boss02Skill01>("BossSkill04"), "prefabAlertRectEffect", "prefabCastEffect").gameObject;
				BossFullBomb02 bomb = Effects(Prefab<BossFullBomb02>("BossBomb04"), "prefabBomb", "prefabExplodeEffect");
				bomb.prefabBombSign = Prefab<Transform>("BombSign").gameObject;
				bomb.explodeEffect = new AudioClip();
				boss.fullBullet01 = bomb.gameObject;
				break;
			case 5:
				boss.skillBullet01 = Prefab<Bullet>("BossLighting05").gameObject;
				boss.fullBullet01 = Effects(Prefab<BossFullPulse05>("BossPulse05"), "prefabPulse", "prefabExplodeEffect").gameObject;
				boss.fullBullet01.GetComponent<BossFullPulse05>().prefabMissileSign = Prefab<Transform>("PulseSign").gameObject;
				break;
		}
	}

	/// <summary>A headquarters to defend, with the ruins it leaves.</summary>
	static void Headquarter(GameObject root)
	{
		HealthAI hq = Health(Thing<Collider>(root, "Headquarter", "HEADQUARTER", new Vector3(10, 0, 0)).gameObject);
		hq.ruins = new GameObject("Ruins");
		hq.ruins.SetActive(false);
		hq.ruins.transform.parent = root.transform;
	}

	/// <summary>A convoy of VIP cars on its path, with the road strips ShowMovePath lays along it: begin and end
	/// pieces and a scrolling middle one.</summary>
	static void Convoy(GameObject root)
	{
		EscortTeam team = Wire(Thing<EscortTeam>(root, "EscortTeam", "ESCORTTEAM", Vector3.zero));
		for (int i = 0; i < team.pathPointList.Count; i++)
			team.pathPointList[i].transform.position = new Vector3(0, 0, 2 * i);
		team.endPoint.position = new Vector3(0, 0, 4);
		team.endPointSign.AddComponent<TweenPosition>().enabled = false;
		team.prefabTrackList.Add(track);
		team.prefabPathBegin = Prefab<Transform>("PathBegin").gameObject;
		team.prefabPathEnd = Prefab<Transform>("PathEnd").gameObject;
		PathMoveUV strip = Prefab<PathMoveUV>("PathMove");
		strip.moveObject.AddComponent<MeshRenderer>();
		team.prefabPathMove = Asset(strip.gameObject);
	}

	/// <summary>
	/// Level 10 (type 3): the wall (FENCE) that holds the convoy back, the convoy on its path, and a LockFire
	/// turret beside the path that shoots the cars or the player.
	/// </summary>
	static void RescueLevel(GameObject root)
	{
		Health(Thing<Collider>(root, "Wall", "FENCE", new Vector3(0, 0, -3)).gameObject);
		Convoy(root);
		LockFire turret = Wire(Thing<LockFire>(root, "LockFire", "Untagged", new Vector3(4, 0, 4)));
		turret.prefabBullet = Prefab<Bullet>("TurretShell").gameObject;
		turret.damageValue = 20;
	}

	/// <summary>
	/// The Level02 scene's roots: 11 boss 2; 12 (type 5) a building to destroy and the headquarters, under a
	/// radar that calls bombers (RadarBomb, EnemyBomber); 13 boss 3; 14 (type 11) the headquarters held
	/// against the clock, an area that sends tanks once the player enters it (AreaCheck, AreaTrigger,
	/// RoleCreate) and a gun that fires on the tanks' way in (TimeFire); 15 boss 4 with its bombing run
	/// (BossBomb); 16 boss 5 and burning ground at the tanks' gate (BulletBlaze).
	/// </summary>
	static void SecondScene(List<GameObject> roots)
	{
		Boss(roots[0], 2);

		Headquarter(roots[1]);
		Health(Thing<Collider>(roots[1], "Fence", "FENCE", new Vector3(5, 0, 5)).gameObject);
		RadarBomb radar = Thing<RadarBomb>(roots[1], "Radar", "Untagged", new Vector3(-4, 0, 4));
		radar.prefabEnemyBomber = Effects(Prefab<EnemyBomber>("EnemyBomber"), "prefabEnemyBomber", "prefabFire", "prefabExplode",
			"prefabBombTarget").gameObject;

		Boss(roots[2], 3);

		Headquarter(roots[3]);
		AreaTrigger area = Wire(Thing<AreaTrigger>(roots[3], "AreaTrigger", "Untagged", new Vector3(-10, 0, 10)), 1);
		area.enemyPoint[0].transform.position = new Vector3(-12, 0, 12);
		area.prefabNPC = Effects(Prefab<RoleCreate>("RoleCreate"), "createEffect").gameObject;
		area.prefabNPCP = tanks[0];
		AreaCheck check = Thing<AreaCheck>(roots[3], "AreaCheck", "Untagged", new Vector3(-6, 0, 6));
		check.gameObject.AddComponent<Collider>();
		check.areaTrigger = area.gameObject;
		TimeFire gun = Thing<TimeFire>(roots[3], "TimeFire", "Untagged", new Vector3(10, 0, 10));
		gun.transform.forward = Vector3.Normalize(new Vector3(1, 0, 1));
		gun.prefabBullet = Prefab<Bullet>("TimeFireShell").gameObject;

		Boss(roots[4], 4);
		BossBomb bombing = Effects(Thing<BossBomb>(roots[4], "BossBomb", "Untagged", new Vector3(0, 0, 12)), "prefabFire", "prefabExplode",
			"prefabBombTarget");
		bombing.prefabBomb = Prefab<Transform>("BossBomber").gameObject;
		Asset(bombing.prefabBomb).AddComponent<TweenPosition>();
		bombing.damageValue = 50;

		Boss(roots[5], 5);
		Effects(Thing<BulletBlaze>(roots[5], "Blaze", "Untagged", new Vector3(21.25f, 0, 21.25f)), "prefabBlazeEffect");
	}
}
