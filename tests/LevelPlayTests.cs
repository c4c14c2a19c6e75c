using System.Linq;
using UnityEngine;
using Xunit;

// J08-J17, J24, J25: level 150001 started from the level-info button, loaded by LoadUI and played
// through the player's own components and the GameUI; then the rules those jobs rest on.
public class LevelPlayTests
{
	static GlobalUI ui;
	static GameUI game;

	// J08 as the player does it: level 150001 chosen on the map, started, the load screen left with Space.
	// Returns the spawned player.
	static GameObject StartLevel()
	{
		ui = TestScene.Boot();
		Global.isIron = Global.isDoubleExp = false;
		Global.dropChance = 30;
		Global.sEnemyMax = 12;
		game = TestScene.StartLevel(150001);
		return GameObject.FindGameObjectWithTag("CURPLAYER");
	}

	// The level started and its mission popup closed; the tank has appeared and the trigger has sent the
	// first enemy.
	static GameObject Play()
	{
		GameObject player = StartLevel();
		game.MissionEnter();
		EngineLoop.Run(1.1f);
		return player;
	}

	// The enemies the level's trigger has sent, each given health for the test.
	static HealthAI[] Enemies(int health)
	{
		HealthAI[] enemies = GameObject.FindGameObjectsWithTag("ENEMY").Select(e => e.GetComponent<HealthAI>()).ToArray();
		foreach (HealthAI e in enemies)
			e.SetHealth(health, 10);
		return enemies;
	}

	[Fact]
	public void J08_StartButtonLoadsTheLevelAndSpawnsThePlayer()
	{
		GameObject player = StartLevel();
		Assert.Equal("Level01", Application.loadedLevelName);
		Assert.Equal(new Vector3(1, 0, 2), player.transform.position);
		Assert.True(Global.useEquipData.useLife > 0);
		Assert.Equal(Global.useEquipData.useLife, player.GetComponent<HealthAI>().currentHealth);
		Assert.False(Global.isLoadLevel);
		Assert.False(Global.isRun);
		Assert.True(game.missionRoot.activeSelf);
		Assert.Null(TestScene.Shown<LoadUI>());
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void J09_MissionPanelShowsTheMissionAndEnterStartsPlay()
	{
		StartLevel();
		Assert.Equal("第1关", game.missionName.text);
		Assert.Equal("任务目标1:[7669f7]消灭所有敌人", game.missionInfo01.text);
		Assert.False(game.missionTitle02.activeSelf);
		Assert.Equal(2, Global.levelClearRewardList.Count);
		Assert.Equal(200, Global.levelClearRewardList[0].rewardCount);
		Assert.Equal(10, Global.levelRewardDiamondValue);

		Assert.True(game.maskForGround.activeSelf);
		game.MissionEnter();
		Assert.True(Global.isRun);
		Assert.False(game.missionRoot.activeSelf);
		Assert.False(game.maskForGround.activeSelf);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void J10_KeyDMovesThePlayerRightAtItsSpeed()
	{
		GameObject player = Play();
		Input.SetKey(KeyCode.D, true);
		EngineLoop.Run(1, 0.1f);
		float speed = 4 + Global.useEquipData.useSpeed * 0.25f;
		Assert.Equal(1 + speed, player.transform.position.x, 3);
		Assert.Equal(Vector3.right, player.transform.forward);
		Assert.Equal(speed.ToString(), Global.outString);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void J11_KeyJFiresASubBulletEveryHalfSecondWithTheSubDamage()
	{
		Play();
		Input.SetKey(KeyCode.J, true);
		EngineLoop.Run(1.2f, 0.1f);			// shots at 0.6 s and 1.1 s
		GameObject[] shots = TestScene.All("SubBullet(Clone)");
		Assert.Equal(2, shots.Length);
		Assert.Equal(8.25f, shots[0].transform.position.z - shots[1].transform.position.z, 3);

		HealthAI enemy = Enemies(1000)[0];
		shots[0].SendMessage("OnTriggerEnter", enemy.GetComponent<Collider>());
		Assert.InRange(1000 - enemy.currentHealth, Global.useEquipData.useSub, Global.useEquipData.useSub + 9);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void J12_KeyKSpendsMainAmmoAndOffersBulletsWhenOut()
	{
		Play();
		Global.currentBullet = 2;
		Input.SetKey(KeyCode.K, true);
		EngineLoop.Run(1.2f, 0.1f);
		Assert.Equal(0, Global.currentBullet);
		Assert.Equal(2, TestScene.All("MainBullet(Clone)").Length);
		Assert.True(Global.isRun);

		// Out of shells: play stops for the offer of more (J47).
		EngineLoop.Run(0.5f, 0.1f);
		Assert.False(Global.isRun);
		Assert.True(Global.isPopToast);
		Assert.StartsWith("对不起您没有主炮了", TestScene.LastToast().infoLabel.text);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void J13_KeyLSendsAnAirStrikeThatHitsEveryEnemy()
	{
		Play();
		Global.currentBomb = 3;
		// Two tanks from the trigger, one shell of theirs in flight.
		EngineLoop.Run(2);
		TestScene.Await(() => GameObject.FindGameObjectWithTag("ENEMYBULLET"));
		HealthAI[] tanks = Enemies(1000);
		HealthAI first = tanks[0], second = tanks[1];
		Input.SetKey(KeyCode.L, true);
		EngineLoop.Step();
		Assert.True(Global.bombing);
		EngineLoop.Run(0.6f);				// the first drops and the hit on all at 0.4 s; L held
		Input.SetKey(KeyCode.L, false);
		Assert.Equal(2, Global.currentBomb);
		Assert.Empty(GameObject.FindGameObjectsWithTag("ENEMYBULLET"));
		Assert.True(first.currentHealth < second.currentHealth);
		Assert.InRange(1000 - second.currentHealth, Global.useEquipData.useSkill, Global.useEquipData.useSkill + 9);

		EngineLoop.Run(1);					// the planes' flight ends with RemoveAction: a last hit on all
		Assert.False(Global.bombing);
		Assert.Null(GameObject.Find("BombManager(Clone)"));
		Assert.InRange(1000 - second.currentHealth, 2 * Global.useEquipData.useSkill, 2 * Global.useEquipData.useSkill + 18);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void J14_GoodsWithinTwoUnitsArePickedUp()
	{
		GameObject player = Play();			// at (1, 0, 2)
		Global.currentBullet = 0;
		int gold = Global.currentGold, bag = Global.currentItemList.Count;
		Goods shells = TestScene.Drop(new Vector3(1, 0, 5), 130005, 7);
		Goods coins = TestScene.Drop(new Vector3(2, 0, 2), 130011, 4);
		Goods equip = TestScene.Drop(new Vector3(1, 0, 3.5f), 110006);
		EngineLoop.Step();
		Assert.False(coins);
		Assert.False(equip);
		Assert.Equal(gold + 4, Global.currentGold);
		Assert.Equal(4, Global.getGoldCount);
		Assert.Equal(bag + 1, Global.currentItemList.Count);
		Assert.Equal(110006, Global.currentItemList[bag].itemID);
		Assert.True(game.depotTips.activeSelf);
		Assert.True(shells);
		Assert.Equal(0, Global.currentBullet);

		player.transform.position = new Vector3(1, 0, 4);
		EngineLoop.Step();
		Assert.False(shells);
		Assert.Equal(7, Global.currentBullet);

		// A full bag refuses equipment; it stays until there is room.
		Global.bagItemCountMax = Global.currentItemList.Count;
		equip = TestScene.Drop(new Vector3(1, 0, 4), 110007);
		EngineLoop.Step();
		Assert.True(equip);
		Global.bagItemCountMax = 50;
		EngineLoop.Step();
		Assert.False(equip);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void J15_TriggersSpawnTheLevelsTanksUpToTheCapAndKillsCount()
	{
		GameObject player = StartLevel();
		Global.sEnemyMax = 2;
		Global.dropChance = 100;
		TrigerNPC triger = GameObject.FindGameObjectWithTag("TRIGER").GetComponent<TrigerNPC>();
		Assert.Equal("Level_01", triger.transform.parent.name);

		// The player standing on the spawn point holds it back; once something else stands there, a
		// tank comes at once and one more each cycle, up to the cap.
		triger.SendMessage("OnTriggerStay", player.GetComponent<Collider>());
		game.MissionEnter();
		EngineLoop.Run(1);
		Assert.Empty(GameObject.FindGameObjectsWithTag("ENEMY"));
		triger.SendMessage("OnTriggerExit", player.GetComponent<Collider>());	// the player drives off: a tank comes
		EngineLoop.Step();
		Assert.Single(GameObject.FindGameObjectsWithTag("ENEMY"));
		triger.SendMessage("OnTriggerStay", GameObject.FindGameObjectWithTag("BOX").GetComponent<Collider>());
		EngineLoop.Run(2.1f);
		GameObject[] tanks = GameObject.FindGameObjectsWithTag("ENEMY");
		Assert.Equal(2, tanks.Length);
		Assert.Equal(2, Global.sCurrentEnemyMax);
		Assert.Equal(6, Global.tempCurrentClearMax);	// Level 150001: six Tank01 of one star
		HealthAI tank = tanks[0].GetComponent<HealthAI>();
		Assert.Equal(33, tank.currentHealthMax);		// 20*(1*0.1+1)*1.0*1.5
		Assert.InRange(tank.rewardExp, 12, 32);		// 20*(1.0+0.1) -10..10
		Assert.NotEqual(Vector2.zero, tanks[0].GetComponent<MoveAI>().texturUVObject.GetComponent<MeshFilter>().mesh.uv[0]);	// the track scrolled
		tank.ChangeHealth(20);
		Assert.Same(tank.chipTexture, tank.chipObject.renderer.material.mainTexture);	// below half: the damaged look

		int exp = Global.getExpCount, kills = Global.killEnemyTotalCount;
		tank.ChangeHealth(9999);
		Assert.Equal(1, Global.destoryEnemeyCount);
		Assert.Equal(1, Global.sCurrentEnemyMax);
		Assert.Equal(exp + tank.rewardExp, Global.getExpCount);
		Assert.Equal(kills + 1, Global.killEnemyTotalCount);
		Assert.NotNull(GameObject.Find("Goods(Clone)"));
		EngineLoop.Run(2.1f);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("ENEMY").Length);
		Object.Destroy(tanks[1].GetComponent<MoveAI>());	// a gun on a body without MoveAI still runs
		EngineLoop.Run(2);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void J16_DeathCostsALifeAndRespawnsUntilTheLastOpensTheRevivePanel()
	{
		GameObject player = Play();
		Global.currentLife = 2;
		int deaths = Global.deadTotalCount;
		player.GetComponent<HealthAI>().ChangeHealth(100000);
		EngineLoop.Step();
		Assert.Equal(1, Global.currentLife);
		Assert.Equal(1, Global.deadByLevel);
		Assert.Equal(deaths + 1, Global.deadTotalCount);
		GameObject[] players = GameObject.FindGameObjectsWithTag("CURPLAYER");
		Assert.Single(players);
		Assert.NotSame(player, players[0]);
		Assert.Equal(Global.useEquipData.useLife, players[0].GetComponent<HealthAI>().currentHealth);

		EngineLoop.Run(1.1f);				// the new tank appears
		players[0].GetComponent<HealthAI>().ChangeHealth(100000);
		EngineLoop.Step();
		Assert.Equal(0, Global.currentLife);
		Assert.Empty(GameObject.FindGameObjectsWithTag("CURPLAYER"));
		Assert.False(Global.isRun);
		Assert.True(game.relifeRoot.activeSelf);
		Assert.Equal("50", game.relifeRoot.GetComponent<RelifeUI>().reLifeCastLabel.GetComponent<UILabel>().text);
		Assert.Empty(EngineLoop.errors);
	}

	static RelifeUI LoseLastLife()
	{
		Global.currentLife = 1;
		GameObject.FindGameObjectWithTag("CURPLAYER").GetComponent<HealthAI>().ChangeHealth(100000);
		EngineLoop.Step();
		return game.relifeRoot.GetComponent<RelifeUI>();
	}

	[Fact]
	public void J17_RevivePaysDiamondsOrTheCountdownFailsTheLevel()
	{
		Play();
		RelifeUI relife = LoseLastLife();
		relife.DropOver();
		Global.currentDiamond = 30;
		relife.SendMessage("RelifeAction");		// too few: the pay screen, the countdown held
		Assert.True(ui.isExistPayUI());
		EngineLoop.Run(13);
		Assert.False(game.settlementRoot.activeSelf);
		// A diamond pack asked of the phone comes back unpaid; closing the pay screen restarts the countdown.
		PayUI pay = TestScene.Shown<PayUI>();
		pay.SendMessage("PayAction06");
		Assert.Contains(AndroidDevice.calls, c => c.StartsWith("showPaySDK"));
		Assert.False(ui.IsExistExchangeUI());
		Assert.Equal(30, Global.currentDiamond);
		pay.SendMessage("ClosePayUI");
		EngineLoop.Step();
		Assert.False(ui.isExistPayUI());

		Global.currentDiamond = 80;
		relife.SendMessage("RelifeAction");
		Assert.Equal(5, Global.currentLife);
		Assert.Equal(30, Global.currentDiamond);
		Assert.Equal(1, Global.reLifeCastDiamondIndex);
		Assert.True(Global.isRun);
		Assert.False(game.relifeRoot.activeSelf);
		EngineLoop.Run(1.1f);				// the new tank appears, armoured for addArmorTime
		HealthAI revived = GameObject.FindGameObjectWithTag("CURPLAYER").GetComponent<HealthAI>();
		revived.ChangeHealth(100000);
		Assert.Equal(revived.currentHealthMax, revived.currentHealth);

		EngineLoop.Run(Global.addArmorTime + 0.5f);
		relife = LoseLastLife();
		Assert.Equal("100", relife.reLifeCastLabel.GetComponent<UILabel>().text);
		relife.DropOver();
		EngineLoop.Run(11.5f);
		Assert.False(game.settlementRoot.activeSelf);
		EngineLoop.Run(1);
		Assert.False(game.relifeRoot.activeSelf);
		Assert.True(game.failRoot.activeSelf);
		Assert.False(Global.missionComplete);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void J24_EscapePausesAndResumesUnlessIron()
	{
		Play();
		Escape();
		Assert.False(Global.isRun);
		Assert.True(game.pauseRoot.activeSelf);
		Assert.Equal(-2, Screen.sleepTimeout);
		Escape();
		Assert.True(Global.isRun);
		Assert.False(game.pauseRoot.activeSelf);

		Global.isIron = true;				// the level is ending
		Escape();
		Assert.True(Global.isRun);
		Assert.False(game.pauseRoot.activeSelf);
		Assert.Empty(EngineLoop.errors);
	}

	static void Escape()
	{
		TestScene.Press(KeyCode.Escape);
		EngineLoop.Step();
	}

	[Fact]
	public void J25_HudShowsLivesHealthGoldAndAmmo()
	{
		GameObject player = Play();
		Global.currentLife = -1;
		Global.currentGold = 123;
		Global.currentBullet = 7;
		Global.currentBomb = 4;
		Global.currentLevel = 3;
		HealthAI hp = player.GetComponent<HealthAI>();
		hp.currentHealth = hp.currentHealthMax / 4;
		foreach (Transform bar in GlobalUI.self.labelRoot.transform)
			if (bar.GetComponent<RoleState>())
				bar.GetComponent<RoleState>().signObject = null;	// health bars without a sign
		EngineLoop.Step();
		Assert.Equal("0", game.lifeLabelUI.text);
		Assert.Equal("123", game.goldLabelUI.text);
		Assert.Equal("7", game.mainBulletLabel.text);
		Assert.Equal("4", game.bombsLabel.text);
		Assert.Equal("3", game.levelLabelUI.text);
		Assert.Equal(hp.currentHealth + "/" + hp.currentHealthMax, game.healthLabelUI.text);
		Assert.True(game.dangerFlash.activeSelf);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void Rules_PlayerDamageLessArmourWithAFloorAndImmunities()
	{
		HealthAI hp = Play().GetComponent<HealthAI>();
		Global.useEquipData.useReduce = 20;
		int health = hp.currentHealth;
		hp.ChangeHealth(50);
		Assert.InRange(health - hp.currentHealth, 30, 39);
		health = hp.currentHealth;
		hp.ChangeHealth(15);				// less than the reduction: still 1 to 5
		Assert.InRange(health - hp.currentHealth, 1, 5);

		health = hp.currentHealth;
		Global.isIron = true;
		hp.ChangeHealth(50);
		Global.isIron = false;
		hp.AddArmor();
		hp.ChangeHealth(50);
		Assert.Equal(health, hp.currentHealth);

		// Others take no reduction.
		HealthAI enemy = Enemies(1000)[0];
		enemy.ChangeHealth(50);
		Assert.InRange(1000 - enemy.currentHealth, 50, 59);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void Rules_SpeedArmourAndMagnetBuffsEndWithTheirTimers()
	{
		GameObject player = Play();
		HealthAI hp = player.GetComponent<HealthAI>();
		player.GetComponent<PlayerMove>().AddSpeed(Global.addSpeedValue);
		hp.prefabArmorEffect = null;		// armour without its effect
		hp.AddArmor();
		hp.AddMagnet();
		int gold = Global.currentGold;
		Goods coins = TestScene.Drop(new Vector3(1, 0, 8), 130011, 1);	// 6 units off, pulled in at 12 u/s
		EngineLoop.Run(0.5f);
		Assert.False(coins);
		Assert.Equal(gold + 1, Global.currentGold);

		float speed = 4 + Global.useEquipData.useSpeed * 0.25f, x = player.transform.position.x;
		Input.SetKey(KeyCode.D, true);
		EngineLoop.Run(1, 0.1f);
		Assert.Equal(x + speed + Global.addSpeedValue, player.transform.position.x, 3);
		Assert.Equal(1.5f / Global.addSpeedTime, game.speedBuff.GetComponent<UISlider>().value, 2);
		hp.ChangeHealth(100);
		Assert.Equal(hp.currentHealthMax, hp.currentHealth);

		EngineLoop.Run(9, 0.1f);
		Assert.False(game.speedBuff.activeSelf);
		Assert.False(game.armorBuff.activeSelf);
		Assert.False(hp.IsMagnet());
		x = player.transform.position.x;
		EngineLoop.Run(1, 0.1f);
		Assert.Equal(x + speed, player.transform.position.x, 3);
		hp.ChangeHealth(100);
		Assert.True(hp.currentHealth < hp.currentHealthMax);
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void Rules_BuffDropsTurnToGoldWhileTheirCooldownRuns()
	{
		GameObject player = Play();
		int life = Global.currentLife, gold = Global.currentGold;
		for (int i = 0; i < 90; i++)
			TestScene.Drop(new Vector3(1, 0, 8));
		EngineLoop.Step();
		// Each buff dropped once and started its cooldown; its later rolls, and every life, became gold.
		foreach (float cooldown in new[] { Global.addSpeedDropLapsedTime, Global.addArmorDropLapsedTime, Global.addStillDropLapsedTime, Global.addMagnetDropLapsedTime })
			Assert.InRange(cooldown, 19.9f, 20f);
		player.transform.position = new Vector3(1, 0, 8);
		EngineLoop.Step();
		Assert.Null(GameObject.Find("Goods(Clone)"));
		Assert.Equal(life, Global.currentLife);
		Assert.True(Global.currentGold > gold);
		Assert.True(Global.isStillTime);
		Assert.True(player.GetComponent<HealthAI>().IsMagnet());
		Assert.Empty(EngineLoop.errors);
	}

	[Fact]
	public void Rules_KillsDropGoodsByDropChanceAndPayDoubleExp()
	{
		Play();
		EngineLoop.Run(4.1f);				// three tanks out
		HealthAI[] tanks = Enemies(10);
		Global.dropChance = -1;
		tanks[0].ChangeHealth(100);
		Global.dropChance = 100;
		Global.gameGuide = true;
		tanks[1].ChangeHealth(100);
		Assert.Null(GameObject.Find("Goods(Clone)"));

		Global.gameGuide = false;
		Global.isDoubleExp = true;
		int exp = Global.getExpCount, reward = tanks[2].rewardExp;
		tanks[2].ChangeHealth(100);
		Assert.NotNull(GameObject.Find("Goods(Clone)"));
		Assert.Equal(exp + 2 * reward, Global.getExpCount);
		Assert.Equal(3, Global.destoryEnemeyCount);
		Global.dropChance = 30;
		Global.isDoubleExp = false;
		Assert.Empty(EngineLoop.errors);
	}

	// The next object of that name the game makes.
	static GameObject Next(string name)
	{
		GameObject[] before = TestScene.All(name);
		while (true)
		{
			EngineLoop.Step();
			GameObject made = TestScene.All(name).FirstOrDefault(go => !before.Contains(go));
			if (made)
				return made;
		}
	}

	[Fact]
	public void Rules_ShotsHoldWhilePausedEndAtTheirRangeAndHitOnlyTheOtherSide()
	{
		HealthAI player = Play().GetComponent<HealthAI>();
		Global.useEquipData.useReduce = 0;
		// The sub gun's shot: 16.5 units a second, gone after 17.5 units; it holds while the game is paused.
		Input.SetKey(KeyCode.J, true);
		GameObject mine = Next("SubBullet(Clone)");
		Input.SetKey(KeyCode.J, false);
		float z = mine.transform.position.z;
		EngineLoop.Step(0.25f);
		Global.isRun = false;
		EngineLoop.Step(0.25f);
		Assert.Equal(z + 4.125f, mine.transform.position.z, 3);
		Global.isRun = true;
		EngineLoop.Run(0.75f, 0.25f);		// 16.5 units flown
		Assert.True(mine);
		EngineLoop.Step(0.25f);				// 20.625 > 17.5
		Assert.False(mine);

		// A tank's shell has no range: it ends after its 3 seconds.
		GameObject theirs = Next("EnemyShell(Clone)");
		EngineLoop.Run(2.9f);
		Assert.True(theirs);
		EngineLoop.Run(0.2f);
		Assert.False(theirs);

		// A shot passes its own side and damages the other (its damage plus a random 0..9).
		Input.SetKey(KeyCode.J, true);
		mine = Next("SubBullet(Clone)");
		Input.SetKey(KeyCode.J, false);
		theirs = Next("EnemyShell(Clone)");
		HealthAI tank = Enemies(1000)[0];
		player.SetPlayerHealth(250);
		mine.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
		theirs.SendMessage("OnTriggerEnter", tank.GetComponent<Collider>());
		Assert.Equal(250, player.currentHealth);
		Assert.Equal(1000, tank.currentHealth);
		theirs.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
		Assert.InRange(250 - player.currentHealth, 5, 14);		// a level 1 tank: 5
		mine.SendMessage("OnTriggerEnter", tank.GetComponent<Collider>());
		Assert.InRange(1000 - tank.currentHealth, Global.useEquipData.useSub, Global.useEquipData.useSub + 9);
		Assert.Empty(EngineLoop.errors);
	}
}
