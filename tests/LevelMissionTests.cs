using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// J18-J23, J26, J27, J43, J54, J57: mission endings, settlement and what follows, bosses, props, towers.
public class LevelMissionTests
{
	// The boot scene with the game screen prefab as the real one holds it; no tutorial pending.
	static GlobalUI Boot()
	{
		GlobalUI ui = TestScene.Boot();
		Global.gameGuide = Global.missionGuide = Global.limitTimeGuide = Global.equipGuide = Global.buffGuide = false;
		TestScene.GameScreen(ui);
		return ui;
	}

	static GameObject Thing(string name, string tag, Vector3 pos)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.position = pos;
		return go;
	}

	static GameUI Game()
	{
		return GameObject.FindGameObjectWithTag("GAMEUI").GetComponent<GameUI>();
	}

	// Plays a level as the map starts it: LoadUI and GameUI; the level scene loads with its main camera,
	// PrefabLevelEnemy and what `scene` adds; Space leaves the load screen; the mission's start button;
	// the opening close-up of the mission kinds that have one.
	static GameUI Play(int levelID, Action scene = null)
	{
		Global.currentSelectLevelID = levelID;
		Application.sceneLoaded += name =>
		{
			TestScene.MainCamera().transform.position = new Vector3(0, 20, -10);
			LevelEnemy level = new GameObject("PrefabLevelEnemy").AddComponent<LevelEnemy>();
			level.prefabLevelPortal = BootScene.Prefab<Transform>("LevelPortal").gameObject;
			level.baseWinEffect = BootScene.Prefab<Transform>("BaseWin").gameObject;
			level.baseFailEffect = BootScene.Prefab<Transform>("BaseFail").gameObject;
			if (scene != null)
				scene();
		};
		GlobalUI.self.ShowLoadUI();
		GlobalUI.self.ShowGameUI();
		Global.ResetGameData();
		EngineLoop.Run(5);
		TestScene.Press(KeyCode.Space);
		Game().SendMessage("MissionEnter");
		for (int i = 0; i < 900 && !Global.isRun; i++)
			EngineLoop.Step();
		Assert.True(Global.isRun);
		EngineLoop.Run(0.1f);
		return Game();
	}

	[Fact]
	public void J18_MissionsEndOnKillsSurvivalAndTimeout()
	{
		Boot();
		GameUI game = Play(150001);
		Assert.Equal("[ffff00]敌人数量:[ff0000]6", game.mission01State.text);
		Global.destoryEnemeyCount = 6;
		EngineLoop.Step();
		Assert.True(Global.missionComplete);
		Assert.True(game.clearRoot.activeSelf);
		Assert.True(Global.isIron);
		Assert.Null(GameObject.Find("PrefabLevelEnemy"));

		// Survival: the level clock runs while the game does; 90 s pass.
		Boot();
		game = Play(150005);
		EngineLoop.Run(80, 0.5f);
		Assert.Equal("[ff0000]0:10", game.gameCountDownLabel.text);
		Assert.False(game.settlementRoot.activeSelf);
		EngineLoop.Run(11, 0.5f);
		Assert.True(Global.missionComplete);
		Assert.True(game.clearRoot.activeSelf);

		// Timed kill: 180 s run out with enemies left.
		Boot();
		game = Play(150004);
		EngineLoop.Run(181, 0.5f);
		Assert.False(Global.missionComplete);
		Assert.True(game.failRoot.activeSelf);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void J19_LostHeadquartersFailsAfterTheCloseUp()
	{
		Boot();
		HealthAI hq = null;
		GameUI game = Play(150006, () =>
		{
			hq = Thing("Headquarter", "HEADQUARTER", new Vector3(10, 0, 0)).AddComponent<HealthAI>();
			hq.ruins = new GameObject("Ruins");
			hq.ruins.SetActive(false);
		});
		Assert.Equal(500, hq.currentHealthMax);
		Assert.Contains("基地血量：[ff0000]500", game.mission01State.text);

		hq.ChangeHealth(1000);
		Assert.Equal("Untagged", hq.tag);
		EngineLoop.Run(0.1f);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.False(game.settlementRoot.activeSelf);
		EngineLoop.Run(4);
		Assert.True(hq.ruins.activeSelf);
		Assert.False(Global.missionComplete);
		Assert.True(game.failRoot.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void J20_ConvoyReachesTheEndAndWins()
	{
		Boot();
		EscortTeam team = null;
		GameUI game = Play(150007, () => team = Convoy());
		EngineLoop.Run(1.5f);
		GameObject unit = GameObject.FindGameObjectWithTag("VIP");
		Assert.Equal(100, unit.GetComponent<HealthAI>().currentHealth);
		Assert.InRange(unit.transform.position.z, 0.1f, 2f);
		EngineLoop.Run(4);
		Assert.False(unit);
		Assert.Equal(1, team.GetEscapeCount());
		EngineLoop.Run(4);
		Assert.True(Global.missionComplete);
		Assert.True(game.clearRoot.activeSelf);
		Assert.Empty(EngineLoop.errors);
	}

	// An escort team of one convoy type: a VIP car on a 4-unit path along z.
	static EscortTeam Convoy()
	{
		EscortTeam team = BootScene.Make<EscortTeam>("EscortTeam", "ESCORTTEAM");
		for (int i = 0; i < 3; i++)
			team.pathPointList[i].transform.position = new Vector3(0, 0, 2 * i);
		team.endPoint.position = new Vector3(0, 0, 4);
		team.endPointSign.AddComponent<TweenPosition>().enabled = false;
		VIPMove car = BootScene.Prefab<VIPMove>("Track01");
		car.texturUVObject = null;
		car.tag = "VIP";
		car.gameObject.AddComponent<HealthAI>();
		team.prefabTrackList.Add(car.gameObject);
		return team;
	}

	[Fact]
	public void J21_DestroyedBuildingWins()
	{
		Boot();
		HealthAI fence = null;
		GameUI game = Play(150008, () => fence = Thing("Fence", "FENCE", new Vector3(5, 0, 5)).AddComponent<HealthAI>());
		Assert.Equal("[ffff00]建筑防御度：[ff0000]500", game.mission01State.text);
		fence.ChangeHealth(1000);
		EngineLoop.Step();
		Assert.True(Global.missionComplete);
		Assert.True(game.clearRoot.activeSelf);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void J22_BossAttacksAndItsDeathWins()
	{
		Boot();
		BossFire boss = null;
		GameUI game = Play(150009, () =>
		{
			boss = Thing("PrefabBoss01", "BOSS", new Vector3(0, 0, 8)).AddComponent<BossFire>();
			boss.gameObject.AddComponent<HealthAI>();
			boss.firePostion01 = boss.transform;
			boss.prefabNormalBullet = BootScene.Prefab<Bullet>("BossShell").gameObject;
			boss.attackUnitList.Add(new ATTACK_UNIT { cooldownTime = 0.5f, fireSpanTime = 0.1f, fireCounter = 1 });
			boss.attackUnitList.Add(new ATTACK_UNIT { cooldownTime = 99 });
			boss.attackUnitList.Add(new ATTACK_UNIT { cooldownTime = 1, fillTime = 5, fireCounter = 1 });
		});
		HealthAI health = boss.GetComponent<HealthAI>();
		Assert.Equal(1000, health.currentHealthMax);
		Assert.Equal(10, boss.fireDamage01);
		int kills = Global.killBossTotalCount;
		EngineLoop.Run(1.5f);
		Assert.NotNull(GameObject.Find("BossShell(Clone)"));
		Assert.True(game.bossAttackWarning.activeSelf);
		Assert.Equal("[ffff00]BOSS生命值：[ff0000]1000/1000", game.mission01State.text);

		health.ChangeHealth(5000);
		Assert.Equal(kills + 1, Global.killBossTotalCount);
		EngineLoop.Run(4);
		Assert.False(boss);
		Assert.True(Global.missionComplete);
		Assert.True(game.clearRoot.activeSelf);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void J23_BoxBreaksOnTheSecondHitAndDropsGoods()
	{
		Boot();
		Global.isRun = true;
		Health box = Thing("Box", "BOX", new Vector3(3, 0, 3)).AddComponent<Health>();
		box.prefabGoods = BootScene.Prefab<Goods>("Goods").gameObject;
		box.dropList.Add(110007);
		box.dropList.Add(110012);
		EngineLoop.Step();
		box.ChangeHealth(1);
		EngineLoop.Step();
		Assert.True(box);
		box.ChangeHealth(1);
		EngineLoop.Step();
		Assert.False(box);
		GameObject goods = GameObject.Find("GuideGoods02");
		Assert.NotNull(GameObject.Find("GuideGoods01"));

		// Picked up, the second drop is the item its ID names.
		Thing("Player", "CURPLAYER", goods.transform.position);
		EngineLoop.Step();
		Assert.Contains(Global.currentItemList, item => item.itemID == 110012);
		Assert.Empty(EngineLoop.errors);
	}

	// A settlement as the game screen of that level shows it at the end of a mission.
	static GameUI Settle(int levelID, bool won, int deaths)
	{
		Global.currentSelectLevelID = levelID;
		GlobalUI.self.ShowGameUI();
		EngineLoop.Step();
		Global.missionComplete = won;
		Global.deadByLevel = deaths;
		GlobalUI.self.ShowLevelSettlement();
		return Game();
	}

	static bool[] Stars(GameUI game)
	{
		return game.starList.Select(star => star.activeSelf).ToArray();
	}

	static string SaveFile()
	{
		return File.ReadAllText(TestScene.SavePath());
	}

	[Fact]
	public void J26_SettlementGivesStarsRewardsAndUnlocks()
	{
		Boot();
		string saved = SaveFile();
		int gold = Global.currentGold, points = Global.currentPoints;
		Global.getGoldCount = 35;
		GameUI game = Settle(150001, true, 1);
		Assert.False(Global.isRun);
		Assert.True(game.clearRoot.activeSelf);
		Assert.Equal(new[] { true, true, false }, Stars(game));
		Assert.Equal(2, Global.unlockLevel);
		Assert.Equal(2, Global.levelStarData[0]);
		Assert.Equal(gold + 200, Global.currentGold);
		Assert.Equal(points + 10, Global.currentPoints);
		Assert.Equal("35", game.goldValue.GetComponent<UILabel>().text);
		Assert.Equal("IconPoints", game.settlementRewardList[1].GetComponent<UISprite>().spriteName);
		Assert.Equal("10", game.settlementCountList[1].GetComponent<UILabel>().text);
		Assert.NotEqual(saved, SaveFile());
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void SettlementRules_StarRecordsRewardKindsAndFailure()
	{
		Boot();
		Settle(150001, true, 1);
		string saved = SaveFile();
		int gold = Global.currentGold;

		// A replay that does not beat the star record keeps the frontier; its gold is given but not saved.
		GameUI game = Settle(150001, true, 1);
		Assert.Equal(2, Global.levelStarData[0]);
		Assert.Equal(2, Global.unlockLevel);
		Assert.Equal(gold + 200, Global.currentGold);
		Assert.Equal(saved, SaveFile());

		// At least one star; identify cards (100016) are counted apart from the bag, other items join it.
		int identify = Global.currentIdentify, bag = Global.currentItemList.Count;
		Assert.Equal(new[] { true, false, false }, Stars(Settle(150002, true, 5)));
		Assert.Equal(1, Global.levelStarData[1]);
		Assert.Equal(identify + 5, Global.currentIdentify);
		Assert.Equal(bag, Global.currentItemList.Count);
		Assert.Equal(new[] { true, true, true }, Stars(Settle(150003, true, 0)));
		Assert.Equal(2, Global.GetItemTotalCountByBag(100006));

		// A skin only on the first clear of the frontier level; points each time.
		int points = Global.currentPoints;
		game = Settle(150004, true, 0);
		Assert.Equal("Icon03_10", game.settlementRewardList[1].GetComponent<UISprite>().spriteName);
		Assert.Equal("IconPoints", game.settlementRewardList[2].GetComponent<UISprite>().spriteName);
		Assert.Equal("20", game.settlementCountList[2].GetComponent<UILabel>().text);
		Settle(150004, true, 0);
		Assert.Equal(1, Global.GetItemTotalCountByBag(110048));
		Assert.Equal(points + 40, Global.currentPoints);

		// Clearing level 5 opens level 6; the last level's clear keeps unlockLevel at gameLevelMax.
		Settle(150005, true, 0);
		Assert.Equal(6, Global.unlockLevel);
		Global.unlockLevel = Global.gameLevelMax;
		Settle(150000 + Global.gameLevelMax, true, 0);
		Assert.Equal(Global.gameLevelMax, Global.unlockLevel);

		// A failure: the fail screen with the cause, no stars, no reward, the record kept.
		Global.currentLife = 0;
		gold = Global.currentGold;
		game = Settle(150005, false, 0);
		Assert.True(game.failRoot.activeSelf);
		Assert.False(game.clearRoot.activeSelf);
		Assert.Equal(new[] { false, false, false }, Stars(game));
		Assert.Contains("不幸阵亡", game.failTipsLabel.text);
		Assert.Equal(gold, Global.currentGold);
		Assert.Equal(3, Global.levelStarData[4]);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void J27_AfterTheSettlementNextReplayMapMenuShop()
	{
		GlobalUI ui = Boot();
		GameUI game = Settle(150004, true, 0);
		TestScene.Press(KeyCode.Space);
		Assert.Equal(150005, Global.currentSelectLevelID);
		Assert.Equal(150005, Global.lastSelectLevelID);
		Assert.Single(ui.rootUI.GetComponentsInChildren<LoadUI>());
		Assert.False(game);
		Assert.False(Global.missionComplete);
		Assert.Equal(GlobalUI.MainUIState.MainUIS_GameUI, ui.lastUI);

		game = Game();
		game.SendMessage("RepeatMission");
		EngineLoop.Step();
		Assert.Equal(150005, Global.currentSelectLevelID);
		Assert.Equal(2, ui.rootUI.GetComponentsInChildren<LoadUI>().Length);
		Assert.False(game);
		Assert.Empty(EngineLoop.errors);

		// The map scene's objects are not built here: only the screens are checked from now on.
		Game().SendMessage("BackMap");
		EngineLoop.Step();
		Assert.Equal(GlobalUI.MainUIState.MainUIS_MapUI, ui.lastUI);
		Settle(150005, false, 0).SendMessage("MissionFailToShop");
		EngineLoop.Step();
		Assert.Equal(GlobalUI.MainUIState.MainUIS_ShopUI, ui.lastUI);
		Settle(150005, true, 0).SendMessage("BackMainUI");
		EngineLoop.Step();
		Assert.Equal(GlobalUI.MainUIState.MainUIS_MainUI, ui.lastUI);

		// Next from the last level ends the game; from the last free level, it waits for the activation (J46).
		Application.platform = RuntimePlatform.Android;
		Settle(150000 + Global.gameLevelMax, true, 0).NextLevel();
		EngineLoop.Step();
		Assert.Equal("你已经通关了！", AndroidDevice.toasts.Last());
		Assert.Equal(GlobalUI.MainUIState.MainUIS_MainUI, ui.lastUI);
		Settle(150005, true, 0).NextLevel();
		EngineLoop.Step();
		Assert.NotNull(Game());
		Assert.Single(ui.rootUI.GetComponentsInChildren<LegalUI>());
		Assert.Equal(150005, Global.currentSelectLevelID);
	}

	[Fact]
	public void J43_LevelClearPopsAchievementsInTurn()
	{
		GlobalUI ui = Boot();
		AchievementTips tips = AchievementTips.self;
		tips.prefabAchievementShow.GetComponent<AchievementShow>().iconSprite.AddComponent<UISprite>();
		Global.currentLevel = 2;				// 240001: level 2
		Global.killEnemyTotalCount = 50;		// 240002: 50 kills
		Global.diamondTotalCount = 50;			// 240004: 100 diamonds recharged, half way
		GameUI game = Settle(150001, true, 0);
		Assert.Equal(new[] { 100, 100, 0, 50 }, Global.achievementProgressList.Take(4));
		Transform root = tips.achievementShowRoot.transform;
		Assert.Equal(1, root.childCount);
		Assert.Equal("AchievementIcon01", root.GetChild(0).GetComponent<AchievementShow>().iconSprite.GetComponent<UISprite>().spriteName);
		Assert.True(game.achievementTips.activeSelf);
		Assert.True(ui.isShowAchievement);

		// The card's last animation event shows the next one.
		root.GetChild(0).GetComponent<AchievementShow>().ShowCallback();
		EngineLoop.Step();
		Assert.Equal(1, root.childCount);
		Assert.Equal("AchievementIcon02", root.GetChild(0).GetComponent<AchievementShow>().iconSprite.GetComponent<UISprite>().spriteName);
		root.GetChild(0).GetComponent<AchievementShow>().ShowCallback();
		EngineLoop.Step();
		Assert.Equal(0, root.childCount);

		// Completed ones do not pop again; the recharge one completes later.
		tips.AchievementComplete(AchievementTips.COMPLETE_TYPE.COMPLETET_GOLD);
		Assert.Equal(0, root.childCount);
		Global.diamondTotalCount = 100;
		tips.AchievementComplete(AchievementTips.COMPLETE_TYPE.COMPLETET_GOLD);
		Assert.Equal(100, Global.achievementProgressList[3]);
		Assert.Equal(1, root.childCount);

		// The next game screen takes the flag over as its red dot.
		ui.ShowGameUI();
		EngineLoop.Step();
		Assert.True(Game().achievementTips.activeSelf);
		Assert.False(ui.isShowAchievement);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void J54_BagTowerStandsOnItsBaseAndShootsEnemies()
	{
		GlobalUI ui = Boot();
		PopTowerBagUI bag = BootScene.Prefab<PopTowerBagUI>("PopTowerBagUI");
		bag.prefabTower = BootScene.Prefab<TowerItem>("TowerItem").gameObject;
		TowerFire kind = BootScene.Prefab<TowerFire>("Tower01");
		kind.tag = "TOWER";
		kind.gameObject.AddComponent<HealthAI>();
		kind.prefabShellList.Add(BootScene.Prefab<Bullet>("TowerShell").gameObject);
		bag.prefabTowerList.Add(kind.gameObject);
		ui.prefabGameUI.GetComponent<GameUI>().prefabTowerBagUI = bag.gameObject;
		Global.currentTowerList.Clear();
		Global.AddTowerToBag(180001);
		ui.ShowGameUI();
		TestScene.MainCamera();
		TowerBase towerBase = Thing("TowerBase", "Untagged", new Vector3(10, 0, 0)).AddComponent<TowerBase>();
		Thing("Enemy", "ENEMY", new Vector3(10, 0, 6));
		EngineLoop.Step();

		ui.PopTowerBagUI(towerBase.gameObject);
		Game().towerUIRoot.GetComponentInChildren<TowerItem>().SendMessage("SelectSelf");
		EngineLoop.Step();
		Assert.Null(Game().towerUIRoot.GetComponentInChildren<PopTowerBagUI>());
		GameObject tower = GameObject.FindGameObjectWithTag("TOWER");
		Assert.Equal(new Vector3(10, 0, 0), tower.transform.position);
		Assert.Equal(600, tower.GetComponent<HealthAI>().currentHealth);
		Assert.Equal(Global.currentTowerList[0].saveID, towerBase.GetTowerSaveIDFromBase());

		Global.isRun = true;
		EngineLoop.Run(1.2f);
		Assert.Null(GameObject.Find("TowerShell(Clone)"));
		EngineLoop.Run(0.2f);
		Assert.NotNull(GameObject.Find("TowerShell(Clone)"));
		Assert.Equal(Vector3.forward, tower.transform.forward);

		tower.GetComponent<HealthAI>().ChangeHealth(10000);
		EngineLoop.Step();
		Assert.False(tower);
		Assert.True(Global.currentTowerList[0].isDamage);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void J57_AutoPilotHeadsForEnemiesThenThePortal()
	{
		Boot();
		Global.isRun = true;
		new GameObject("Grid").AddComponent<GridManager>();
		GameObject enemy = Thing("Enemy", "ENEMY", new Vector3(5, 0, 10));
		PlayerAutoMove pilot = BootScene.Make<PlayerAutoMove>("Player", "CURPLAYER");
		pilot.texturUVObject = null;
		pilot.moveSpeed = 5;
		EngineLoop.Run(6);
		Assert.InRange(Vector3.Distance(pilot.transform.position, enemy.transform.position), 0f, 2f);

		GameObject portal = Thing("Portal", "PORTAL", new Vector3(-10, 0, 20));
		EngineLoop.Run(8);
		Assert.InRange(Vector3.Distance(pilot.transform.position, portal.transform.position), 0f, 2f);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void MissionRules_TimedKillDefenceAndConvoyEndings()
	{
		// Timed kill: all enemies down in time wins at once.
		Boot();
		GameUI game = Play(150004);
		Assert.Equal("[ffff00]时间：[ff0000]180[ffff00]s  敌人：[ff0000]12", game.mission01State.text);
		Global.destoryEnemeyCount = 12;
		EngineLoop.Step();
		Assert.True(Global.missionComplete);
		Assert.True(game.clearRoot.activeSelf);

		// Defence: all enemies down with the base standing wins after the close-up on the base.
		Boot();
		game = Play(150006, () => Thing("Headquarter", "HEADQUARTER", new Vector3(10, 0, 0)).AddComponent<HealthAI>());
		Global.destoryEnemeyCount = 6;
		EngineLoop.Run(6);
		Assert.NotNull(GameObject.Find("BaseWin(Clone)"));
		Assert.True(Global.missionComplete);
		Assert.True(game.clearRoot.activeSelf);

		// Convoy: losing the only car fails.
		Boot();
		game = Play(150007, () => Convoy());
		EngineLoop.Run(1.5f);
		GameObject.FindGameObjectWithTag("VIP").GetComponent<HealthAI>().ChangeHealth(1000);
		EngineLoop.Run(4);
		Assert.False(Global.missionComplete);
		Assert.True(game.failRoot.activeSelf);
		Assert.Empty(EngineLoop.errors);
	}
}
