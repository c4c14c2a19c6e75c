using UnityEngine;
using Xunit;

// J11-J16, J43: the rules the shooters and achievement callers rest on (Bullet, AchievementTips).
public class LevelClassesTests
{
	static Bullet NewBullet(string layer, Vector3 velocity)
	{
		EngineLoop.Reset();
		Global.isRun = true;
		Global.isIron = false;
		GameObject go = new GameObject("Bullet");
		go.layer = LayerMask.NameToLayer(layer);
		Bullet bullet = go.AddComponent<Bullet>();
		bullet.SetDamageValue(50);
		bullet.SetBulletData(velocity, new BulletData());
		return bullet;
	}

	static HealthAI NewTarget(string tag)
	{
		GameObject go = new GameObject(tag);
		go.tag = tag;
		go.AddComponent<Collider>();
		go.AddComponent<RoleData>().isCreate = true;
		return go.AddComponent<HealthAI>();
	}

	[Fact]
	public void BulletFliesWhileRunningAndEndsAtItsLength()
	{
		Bullet bullet = NewBullet("PlayerBullet", new Vector3(0, 0, 16.5f));
		bullet.SetBulletLength(17.5f);
		EngineLoop.Step(0.25f);
		Assert.Equal(4.125f, bullet.transform.position.z);

		Global.isRun = false;
		EngineLoop.Step(0.25f);
		Assert.Equal(4.125f, bullet.transform.position.z);

		Global.isRun = true;
		Steps(3);		// 16.5 units flown
		Assert.True(bullet);
		Steps(1);		// 20.625 > 17.5
		Assert.False(bullet);

		// removSelfTime ends a bullet before its length (FireScatterAI: 2 s at speed 8, length 20).
		bullet = NewBullet("NPCBullet", new Vector3(8, 0, 0));
		bullet.removSelfTime = 2;
		bullet.SetBulletLength(20);
		Steps(7);
		Assert.True(bullet);
		Steps(1);
		Assert.False(bullet);
	}

	static void Steps(int count)
	{
		for (int i = 0; i < count; i++)
			EngineLoop.Step(0.25f);
	}

	[Fact]
	public void BulletsHitTheOtherSide()
	{
		Bullet bullet = NewBullet("PlayerBullet", Vector3.forward);
		HealthAI enemy = NewTarget("ENEMY");
		HealthAI player = NewTarget("CURPLAYER");
		EngineLoop.Step();

		// A player shot passes the player and damages an enemy (50 plus a random 0..9), then is gone.
		bullet.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
		EngineLoop.Step();
		Assert.True(bullet);
		Assert.Equal(120, player.currentHealth);
		bullet.SendMessage("OnTriggerEnter", enemy.GetComponent<Collider>());
		Assert.InRange(enemy.currentHealth, 61, 70);
		EngineLoop.Step();
		Assert.False(bullet);

		// An enemy shot damages the player, less the worn armour's reduction.
		Global.useEquipData.useReduce = 20;
		bullet = NewBullet("NPCBullet", Vector3.forward);
		player = NewTarget("CURPLAYER");
		enemy = NewTarget("ENEMY");
		EngineLoop.Step();
		bullet.SendMessage("OnTriggerEnter", enemy.GetComponent<Collider>());
		Assert.Equal(120, enemy.currentHealth);
		bullet.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
		Assert.InRange(player.currentHealth, 81, 90);
		Global.useEquipData.useReduce = 0;

		// A typed shot passes its effect to the target's RoleData.
		bullet = NewBullet("PlayerBullet", Vector3.forward);
		bullet.bulletType = Bullet.BULLET_TYPE.BULLETT_FROZEN;
		bullet.SetBulletData(Vector3.forward, new BulletData { frozenTime = 2, frozenValue = 0.5f });
		enemy = NewTarget("ENEMY");
		EngineLoop.Step();
		bullet.SendMessage("OnTriggerEnter", enemy.GetComponent<Collider>());
		Assert.True(enemy.GetComponent<RoleData>().IsFrozen());
		Assert.Equal(0.5f, enemy.GetComponent<RoleData>().GetFrozenValue());
	}

	[Fact]
	public void AchievementsCountProgressAndPopOneAtATime()
	{
		EngineLoop.Reset();
		GameObject prefab = new GameObject("AchievementShow");
		prefab.AddComponent<AchievementShow>();
		GameObject tipsObject = new GameObject("AchievementTips");
		AchievementTips tips = tipsObject.AddComponent<AchievementTips>();
		tips.prefabAchievementShow = prefab;
		tips.achievementShowRoot = new GameObject("Root");
		EngineLoop.Step();
		Assert.Same(tips, AchievementTips.self);

		Global.achievementProgressList.Clear();
		Global.achievementReceiveList.Clear();
		Global.isAchievementReward = false;
		Global.currentLevel = 2;				// 240001: level 2
		Global.killEnemyTotalCount = 50;		// 240002: 50 kills
		Global.diamondTotalCount = 50;			// 240004: 100 diamonds recharged
		tips.AchievementComplete(AchievementTips.COMPLETE_TYPE.COMPLETET_LEVELCLEAR);

		Assert.Equal(99, Global.achievementProgressList.Count);
		Assert.Equal(99, Global.achievementReceiveList.Count);
		Assert.Equal(100, Global.achievementProgressList[0]);
		Assert.Equal(100, Global.achievementProgressList[1]);
		Assert.Equal(50, Global.achievementProgressList[3]);
		Assert.True(Global.isAchievementReward);

		// Two completed, one pop-up at a time: the second follows when the first reports back.
		Assert.Equal(1, tips.achievementShowRoot.transform.childCount);
		tips.achievementShowRoot.transform.GetChild(0).GetComponent<AchievementShow>().ShowCallback();
		EngineLoop.Step();
		Assert.Equal(1, tips.achievementShowRoot.transform.childCount);
		tips.achievementShowRoot.transform.GetChild(0).GetComponent<AchievementShow>().ShowCallback();
		EngineLoop.Step();
		Assert.Equal(0, tips.achievementShowRoot.transform.childCount);

		// Completed ones are not popped again; the recharge one completes later.
		tips.AchievementComplete(AchievementTips.COMPLETE_TYPE.COMPLETET_GOLD);
		Assert.Equal(0, tips.achievementShowRoot.transform.childCount);
		Global.diamondTotalCount = 100;
		tips.AchievementComplete(AchievementTips.COMPLETE_TYPE.COMPLETET_GOLD);
		Assert.Equal(100, Global.achievementProgressList[3]);
		Assert.Equal(1, tips.achievementShowRoot.transform.childCount);
	}
}
