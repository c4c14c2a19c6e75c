/*
 * Tests drive the reward centre, online, level-up and sign-in rewards, the welcome gift,
 * achievements, shop, pay screens and tutorials through the booted test scene. Each test calls
 * Boot, sets Global fields, sends screen handlers by name and steps EngineLoop so frame-driven
 * changes land before asserting. Pay flows are checked against the strings recorded in
 * AndroidDevice.calls and completed by a paycode message to GlobalData with MM.productType set.
 * Persistence is checked by calling TestScene.Restart and reading Global again, and most tests end
 * by requiring EngineLoop.errors to be empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// J37-J42, J44, J45, J48: reward centre, online/level-up/sign-in rewards, welcome gift, achievements,
// shop, diamond packs and the tutorial, from the boot scene through GlobalUI and the screens' handlers.
public class RewardShopTests
{
	/// <summary>
	/// Shared by every test and helper; it is only valid after Boot has run, which each test does
	/// first, directly or through Enter.
	/// </summary>
	static GlobalUI ui;

	static void Boot()
	{
		ui = TestScene.Boot();
		// Cleared right after each boot so every test starts with it false, whatever the boot
		// left.
		Global.isIron = false;
	}

	/// <summary>
	/// Sends a handler by name and then runs one frame, so effects that land a frame later, such as
	/// a destroyed screen comparing false, are visible to the next assertion.
	/// </summary>
	static void Press(Component c, string handler)
	{
		c.SendMessage(handler);
		EngineLoop.Step();
	}

	/// <summary>
	/// Stands in for the pay SDK's answer: the product is taken from MM.productType, and "0|ok" is
	/// the paid reply that GlobalData's paycode handler receives.
	/// </summary>
	static void PaidAnswer(string product)
	{
		MM.productType = product;
		GameObject.Find("GlobalData").SendMessage("paycode", "0|ok");
	}

	/// <summary>
	/// Which pages are active, in pageRootList order, so a whole tab state compares in one
	/// Assert.Equal.
	/// </summary>
	static bool[] Pages(RewardUI r) { return r.pageRootList.Select(p => p.activeSelf).ToArray(); }

	[Fact]
	public void J37_RewardCentreTabsSwitchPages()
	{
		Boot();
		Global.lastOnlineRewardTime = DateTime.Now;
		Global.onlineReceiveList = new List<bool> { false, false, false };
		// 301 seconds is past the five-minute wait shown as 00:05:00 in J38, so the first online
		// reward is ready and onlineTips shows.
		Global.onlineLapsedTime = 301;
		// The game screen's reward button opens the centre, pausing play and turning on the snow
		// camera.
		Press(TestScene.PlayLevel(150001), "RewardCallback");
		RewardUI reward = TestScene.Shown<RewardUI>();
		Assert.False(Global.isRun);
		Assert.True(ui.snowCamera.activeSelf);
		Assert.Equal(Global.currentGold.ToString(), reward.goldLabel.text);
		// The recharge page is the first page and is the one shown on opening, as RechargeAction
		// returns to the same state.
		Assert.Equal(new[] { true, false, false, false, false }, Pages(reward));
		Assert.True(reward.onlineTips.activeSelf);
		// The recharge page's pack: its pay request, answered unpaid, gives nothing.
		int diamonds = Global.currentDiamond;
		// AndroidDevice answers unpaid unless answerPaid is set, so the request is recorded but no
		// diamonds arrive.
		TestScene.Shown<RechargeUI>().SendMessage("PayAction01");
		Assert.Contains("showPaySDK(GlobalData, paycode, , 0, PAYCODE_PLACEHOLDER_01)", AndroidDevice.calls);
		Assert.Equal(diamonds, Global.currentDiamond);

		reward.SendMessage("OnlineAction");
		Assert.Equal(new[] { false, true, false, false, false }, Pages(reward));
		reward.SendMessage("EventAction");
		// EventAction shows page index 3; no tab in this test opens index 2.
		Assert.Equal(new[] { false, false, false, true, false }, Pages(reward));
		reward.SendMessage("RechargeAction");
		Assert.Equal(new[] { true, false, false, false, false }, Pages(reward));
		reward.SendMessage("RedeemAction");
		Assert.Contains("暂未开放!敬请期待!", AndroidDevice.toasts);

		Press(reward, "BackAction");
		// After BackAction and one frame the reward screen is destroyed, so the Unity object check
		// is false, and play resumes.
		Assert.False(reward);
		Assert.True(TestScene.Shown<GameUI>());
		Assert.True(Global.isRun);
		Assert.False(ui.snowCamera.activeSelf);
		Assert.True(EngineLoop.errors.Count == 0, string.Join("\n", EngineLoop.errors));
	}

	[Fact]
	public void J38_OnlineRewardAfterFiveMinutesOnce()
	{
		Boot();
		Global.lastOnlineRewardTime = DateTime.Now;
		Global.onlineReceiveList = new List<bool> { false, false, false };
		// 100 seconds is under the 300-second wait, so the first Receive01 must change nothing.
		Global.onlineLapsedTime = 100;
		ui.ShowRewardUI();
		EngineLoop.Step();
		RewardUI reward = TestScene.Shown<RewardUI>();
		Press(reward, "OnlineAction");
		OnlineUI online = TestScene.Shown<OnlineUI>();
		int gold = Global.currentGold;
		online.SendMessage("Receive01");
		Assert.Equal(gold, Global.currentGold);
		Assert.False(online.receiveButton[0].activeSelf);
		// 100 seconds is formatted as 00:01:40 against the 00:05:00 target.
		Assert.Equal("00:01:40/00:05:00", online.coundownList[0].GetComponent<UILabel>().text);

		Global.onlineLapsedTime = 301;
		// One frame lets the page re-read the lapsed time and show the first button.
		EngineLoop.Step();
		Assert.True(online.receiveButton[0].activeSelf);
		online.SendMessage("Receive01");
		Assert.Equal(gold + 1000, Global.currentGold);
		Assert.True(online.receiveSignList[0].activeSelf);
		Assert.False(online.receiveButton[0].activeSelf);
		// The claim also refreshes the gold label of the reward centre behind the online page.
		Assert.Equal((gold + 1000).ToString(), reward.goldLabel.text);
		TestScene.Restart();
		// Gold and the claimed flag of slot 0 survive a restart; the other two slots stay
		// unclaimed.
		Assert.Equal(gold + 1000, Global.currentGold);
		Assert.Equal(new[] { true, false, false }, Global.onlineReceiveList);
		Assert.True(EngineLoop.errors.Count == 0, string.Join("\n", EngineLoop.errors));
	}

	[Fact]
	public void J39_LevelUpRewardThroughTheRewardCentre()
	{
		Boot();
		ui.ShowRewardUI();
		EngineLoop.Step();
		ui.ShowRewardLevelUpTab();
		EngineLoop.Step();
		LevelUpUI page = TestScene.Shown<LevelUpUI>();
		// A new player is level 1, so the level-2 row has no claim button yet.
		Assert.False(page.receiveButtonList[0].activeSelf);
		int gold = Global.currentGold, diamonds = Global.currentDiamond;

		// Tutorial 203005 claims level 2 before the player has reached it.
		ui.ReceiveGuideLevelUpReward();
		// The level-2 reward is 1000 gold and 10 diamonds, and the gold label of the centre
		// follows.
		Assert.Equal(gold + 1000, Global.currentGold);
		Assert.Equal(diamonds + 10, Global.currentDiamond);
		Assert.True(page.receiveSignList[0].activeSelf);
		Assert.Equal((gold + 1000).ToString(), TestScene.Shown<RewardUI>().goldLabel.text);
		TestScene.Restart();
		// The list holds one flag per claimable level from level 2 up; here only level 2 exists
		// and is claimed.
		Assert.Equal(new[] { true }, Global.levelUpReceiveList);
		Assert.Equal(gold + 1000, Global.currentGold);
	}

	[Fact]
	public void LevelUpRowsOpenWithTheLevelAndPayOnce()
	{
		Boot();
		Global.currentLevel = 3;
		ui.ShowRewardUI();
		EngineLoop.Step();
		ui.ShowRewardLevelUpTab();
		EngineLoop.Step();
		LevelUpUI page = TestScene.Shown<LevelUpUI>();
		RewardUI reward = TestScene.Shown<RewardUI>();
		// At level 3 the rows for levels 2 and 3 are open and the level-4 row is not.
		Assert.Equal(new[] { true, true, false }, page.receiveButtonList.Select(b => b.activeSelf).ToArray());
		Assert.True(reward.levelUpTips.activeSelf);

		int gold = Global.currentGold, diamonds = Global.currentDiamond;
		// Row 1 is the level-3 row: 1500 gold and 15 diamonds.
		page.SendMessage("ReceiveAction", page.receiveButtonList[1]);
		Assert.Equal(gold + 1500, Global.currentGold);
		Assert.Equal(diamonds + 15, Global.currentDiamond);
		// Claiming level 3 first leaves level 2's flag false, and the tips mark stays while it is
		// unclaimed.
		Assert.Equal(new[] { false, true }, Global.levelUpReceiveList.ToArray());
		Assert.True(page.receiveSignList[1].activeSelf);
		Assert.False(page.receiveButtonList[1].activeSelf);
		Assert.True(reward.levelUpTips.activeSelf);

		// Claiming level 3 again and level 4, above the current level, pays nothing and adds no
		// list entry.
		page.ReceiveLevelUpReward(3, false);
		page.ReceiveLevelUpReward(4, false);
		Assert.Equal(gold + 1500, Global.currentGold);
		Assert.Equal(2, Global.levelUpReceiveList.Count);
		page.SendMessage("ReceiveAction", page.receiveButtonList[0]);
		// Once every open row is claimed, the tips mark goes off.
		Assert.False(reward.levelUpTips.activeSelf);
	}

	// Day i of the week (Monday 0) gives signCount[i] of signGot[i].
	static readonly int[] signCount = { 1000, 10, 5, 2000, 50, 10, 50 };
	/// <summary>
	/// Getters rather than values, so each call reads the counter as it is at that moment, before
	/// and after a claim.
	/// </summary>
	static readonly Func<int>[] signGot = { () => Global.currentGold, () => Global.currentDiamond, () => Global.currentBomb,
		() => Global.currentGold, () => Global.currentBullet, () => Global.currentIdentify, () => Global.currentDiamond };

	// The reward centre's event page.
	static LoginReward OpenSignIn()
	{
		// GlobalUI.self is the same screen manager as ui after Boot.
		GlobalUI.self.ShowRewardUI();
		EngineLoop.Step();
		Press(TestScene.Shown<RewardUI>(), "EventAction");
		return TestScene.Shown<LoginReward>();
	}

	static WeekLoginReward Day(LoginReward login, int index)
	{
		// The cell for day index i of the week is the i-th child of loginItemRoot.
		return login.loginItemRoot.transform.GetChild(index).GetComponent<WeekLoginReward>();
	}

	[Fact]
	public void J40_DailySignInClaimedOnce()
	{
		Boot();
		LoginReward login = OpenSignIn();
		// DayOfWeek counts from Sunday as 0; adding 6 mod 7 moves Monday to 0 and Sunday to 6, so
		// Sunday (0) becomes 6 and Monday (1) becomes 0.
		int today = ((int)DateTime.Now.DayOfWeek + 6) % 7;
		Assert.Equal(7, login.loginItemRoot.transform.childCount);
		WeekLoginReward cell = Day(login, today);
		Assert.True(cell.itemHighLight.activeSelf);
		int before = signGot[today]();
		cell.SendMessage("GetReward");
		// The second GetReward on a claimed day must pay nothing, so the total rises by one day's
		// amount only.
		cell.SendMessage("GetReward");
		Assert.Equal(before + signCount[today], signGot[today]());
		Assert.True(cell.itemReceiveSign.activeSelf);

		TestScene.Restart();
		Assert.Equal(before + signCount[today], signGot[today]());
		// After a restart the page is reopened and today's cell still shows as claimed.
		cell = Day(OpenSignIn(), today);
		Assert.True(cell.itemReceiveSign.activeSelf);
		cell.SendMessage("GetReward");
		Assert.Equal(before + signCount[today], signGot[today]());
	}

	[Fact]
	public void SignInMakeUpCostsDiamondsAndLaterDaysWait()
	{
		Boot();
		Global.loginSignReceiveList = Enumerable.Repeat(true, 7).ToList();
		// A last login eight days back means a new week: opening the page clears all seven flags,
		// as asserted next.
		Global.lastLoginTime = DateTime.Now.AddDays(-8);
		LoginReward login = OpenSignIn();
		Assert.Equal(Enumerable.Repeat(false, 7), Global.loginSignReceiveList);
		// The clock cannot be set: today becomes Thursday.
		typeof(LoginReward).GetField("todayIndex", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(login, 3);
		// Sunday's cell is after Thursday, so it can be neither claimed nor made up, and no
		// confirmation toast appears.
		Day(login, 6).SendMessage("GetReward");
		Assert.False(Global.loginSignReceiveList[6]);
		Assert.Null(TestScene.LastToast());

		Global.currentDiamond = 5;
		int gold = Global.currentGold;
		Day(login, 0).SendMessage("GetReward");
		// Monday is before Thursday and unclaimed, so claiming it asks for a 10-diamond make-up.
		Assert.Equal("您确定花费10钻石来补签么?", TestScene.LastToast().infoLabel.text);
		Press(TestScene.LastToast(), "Button01Callback");
		// With 5 diamonds the make-up is 5 short: nothing is spent or granted and Monday stays
		// unclaimed.
		Assert.StartsWith("你的钻石不足，还缺少[ff0000]5个钻石", TestScene.LastToast().infoLabel.text);
		Assert.False(Global.loginSignReceiveList[0]);
		Assert.Equal(5, Global.currentDiamond);

		Global.currentDiamond = 10;
		Day(login, 0).SendMessage("GetReward");
		Press(TestScene.LastToast(), "Button01Callback");
		// With exactly 10, confirming spends them all (10 − 10 = 0) and grants Monday's 1000 gold.
		Assert.Equal(0, Global.currentDiamond);
		Assert.Equal(gold + 1000, Global.currentGold);
		Assert.True(Global.loginSignReceiveList[0]);
	}

	[Fact]
	public void OnlineRewardsComeBackTheNextDay()
	{
		Boot();
		// A day and a half since the last online reward, so opening the page starts a new day.
		Global.lastOnlineRewardTime = DateTime.Now.AddDays(-1.5);
		Global.onlineReceiveList = new List<bool> { true, true, true };
		Global.onlineLapsedTime = 2000;
		ui.ShowRewardUI();
		EngineLoop.Step();
		Press(TestScene.Shown<RewardUI>(), "OnlineAction");
		OnlineUI online = TestScene.Shown<OnlineUI>();
		// All three slots are cleared, the lapsed time starts again below a second and the first
		// button is hidden.
		Assert.Equal(new[] { false, false, false }, Global.onlineReceiveList);
		Assert.True(Global.onlineLapsedTime < 1);
		Assert.False(online.receiveButton[0].activeSelf);
		TestScene.Restart();
		// The new day is stored as today's date at midnight.
		Assert.Equal(DateTime.Now.Date, Global.lastOnlineRewardTime);
	}

	[Fact]
	public void J41_DeluxeWelcomeGiftIsPaidOnce()
	{
		Boot();
		GameUI game = TestScene.PlayLevel(150001);
		Assert.True(game.gameSuperGiftsButton.activeSelf);
		// Opening the gift pauses play and clears the flag that shows it at start.
		Press(game, "SuperGiftsCallback");
		StartLoginReward gift = game.superGiftsRoot.GetComponent<StartLoginReward>();
		Assert.False(Global.isRun);
		Assert.False(Global.showStartLoginReward);

		int diamonds = Global.currentDiamond, bombs = Global.currentBomb, gold = Global.currentGold;
		// Before DropCallback, ReceiveReward makes no pay request.
		gift.SendMessage("ReceiveReward");
		Assert.DoesNotContain(AndroidDevice.calls, c => c.StartsWith("showPaySDK"));
		gift.DropCallback();
		gift.SendMessage("ReceiveReward");
		Assert.Contains("showPaySDK(GlobalData, paycode, , 0, MM_PAYCODE_STARTLOGIN)", AndroidDevice.calls);
		// Two seconds after an unpaid answer neither the content nor the card is shown, the gift
		// stays the page awaiting payment and it stays on offer.
		EngineLoop.Run(2);
		Assert.False(gift.moveRoot.activeSelf || gift.popRoot.activeSelf);	// unpaid: no content, no card
		Assert.Same(gift.gameObject, Global.curPayPage);
		Assert.False(ui.exchangeUI.activeSelf);
		Assert.Equal(diamonds, Global.currentDiamond);
		Assert.True(Global.startLoginReward);

		// The purchase callback for this product adds 488 diamonds, 30 bombs and 19999 gold at
		// once.
		gift.ReceiveRewardCallback("30000889837812");
		Assert.Equal(diamonds + 488, Global.currentDiamond);
		Assert.Equal(bombs + 30, Global.currentBomb);
		Assert.Equal(gold + 19999, Global.currentGold);
		Assert.True(gift.moveRoot.activeSelf);
		// The card appears only after a further 1.6 seconds of frames.
		EngineLoop.Run(1.6f);
		Assert.True(gift.popRoot.activeSelf);
		gift.EffectCallback();
		EngineLoop.Step();
		// EffectCallback and a frame destroy the gift and the game screen's gift button, and play
		// resumes.
		Assert.False(gift);
		Assert.False(game.gameSuperGiftsButton);
		Assert.True(Global.isRun);
		TestScene.Restart();
		// After a restart the gift is no longer offered and the diamonds remain.
		Assert.False(Global.startLoginReward);
		Assert.Equal(diamonds + 488, Global.currentDiamond);
		Assert.True(EngineLoop.errors.Count == 0, string.Join("\n", EngineLoop.errors));
	}

	[Fact]
	public void J42_AchievementClaimedOnceWhenReached()
	{
		Boot();
		ui.ShowAchievementUI();
		EngineLoop.Step();
		AchievementUI screen = TestScene.Shown<AchievementUI>();
		// One claimed flag per achievement, 99 in all.
		Assert.Equal(99, Global.achievementReceiveList.Count);
		int gold = Global.currentGold;
		Press(screen.achievementRewardRoot.GetComponentInChildren<AchievementItem>(), "ReceiveAction");
		// At level 1 the first level achievement is still one level away, so the claim only
		// toasts.
		Assert.Equal("对不起您尚未达成该成就!您距离达成该成就还需升1级", TestScene.LastToast().infoLabel.text);
		Assert.False(Global.achievementReceiveList[0]);

		Global.currentLevel = 2;
		// Reaching level 2 and a level-clear checkpoint complete it; the refresh redraws the
		// screen.
		AchievementTips.self.AchievementComplete(AchievementTips.COMPLETE_TYPE.COMPLETET_LEVELCLEAR);
		ui.RefrushAchievementUI();
		EngineLoop.Step();
		Assert.True(screen.receiveTipsList[0].activeSelf);
		AchievementItem item = screen.achievementRewardRoot.GetComponentInChildren<AchievementItem>();
		// A reached item uses the FG background sprite.
		Assert.Equal("AchievementItemFG", item.itemBG.spriteName);
		// Two claims pay once: 500 gold.
		item.ReceiveAction();
		item.ReceiveAction();
		Assert.Equal(gold + 500, Global.currentGold);
		Assert.Equal((gold + 500).ToString(), screen.goldLabel.text);
		Assert.False(screen.receiveTipsList[0].activeSelf);
		Assert.False(Global.isAchievementReward);

		// Below 100 the toast follows the open tab: kills still needed on the fight tab.
		Press(screen, "FightTabAction");
		Press(screen.achievementRewardRoot.GetComponentInChildren<AchievementItem>(), "ReceiveAction");
		Assert.Equal("对不起您尚未达成该成就!您距离达成该成就还需杀敌50", TestScene.LastToast().infoLabel.text);

		// Each of the five tabs shows its page; reached achievements mark the tabs of their types.
		for (int i = 1; i <= 4; i++)
			Global.achievementProgressList[i] = 100;
		string[] tabs = { "LevelUpTabAction", "FightTabAction", "EnhanceTabAction", "RechargeTabAction", "OtherTabAction" };
		// Walks the tabs from last to first, checking each tab activates its own page.
		for (int i = 4; i >= 0; i--)
		{
			Press(screen, tabs[i]);
			Assert.True(screen.pageRootList[i].activeSelf, tabs[i]);
		}
		// Type 0 was claimed above, so only its mark stays off.
		Assert.Equal(new[] { false, true, true, true, true }, screen.receiveTipsList.Select(t => t.activeSelf));
		Assert.True(EngineLoop.errors.Count == 0, string.Join("\n", EngineLoop.errors));
		TestScene.Restart();
		// The claim of achievement 0 survives a restart.
		Assert.True(Global.achievementReceiveList[0]);
	}

	// The card AchievementTips pops for a completed achievement.
	static string PoppedIcon()
	{
		AchievementShow card = AchievementTips.self.achievementShowRoot.GetComponentInChildren<AchievementShow>();
		return card ? card.iconSprite.GetComponent<UISprite>().spriteName : null;
	}

	[Fact]
	public void EnhanceAndOtherAchievementsCompleteThroughPlayAndAreClaimedOnTheirTabs()
	{
		Boot();
		// Tutorials that could open during the depot, enhance and shop screens are turned off.
		Global.equipGuide = Global.enhanceGuide = Global.shopGuide = false;
		Global.currentItemList.Clear();
		// A bag of exactly three items, in a known order, with nothing selected.
		Global.currentItemList.AddRange(new[] { new Global.SAVE_ITEM { itemID = 110001, count = 1 }, new Global.SAVE_ITEM { itemID = 100009, count = 1 },
			new Global.SAVE_ITEM { itemID = 100001, count = 1 } });
		Global.currentSelectIndex = Global.currentSelectUseIndex = -1;

		// 240003: a main gun enhanced to +1 (material 4 makes it sure); the next checkpoint, a sale, pops it.
		DepotUI depot = TestScene.OpenDepot();
		// Child 0 is the first bag item, the main gun 110001.
		depot.testItemRoot.transform.GetChild(0).SendMessage("SelectSelf");
		Press(depot, "EnhanceAction");
		EnhanceUI enhance = TestScene.Shown<EnhanceUI>();
		enhance.EnhanceItemAction(enhance.enhanceItemList[3]);
		enhance.EnhanceAction();
		// The enhance raises the gun's enchant level from 0 to 1, but no card is popped until the
		// next checkpoint.
		Assert.Equal(1, Global.currentItemList[0].enchantlvl);
		Assert.Null(PoppedIcon());
		// Ends the enhance effect so the enhance screen can go back to the depot.
		enhance.enchanceRoot.GetComponentInChildren<EnhanceEffect>().FinishCallback();
		Press(enhance, "BackAction");
		depot = TestScene.Shown<DepotUI>();
		// Child 1 is sold; the sale is the checkpoint that sets type 2's progress to 100 and pops
		// its card.
		depot.testItemRoot.transform.GetChild(1).SendMessage("SelectSelf");
		depot.SellAction();
		Assert.Equal(100, Global.achievementProgressList[2]);
		Assert.Equal("AchievementIcon03", PoppedIcon());

		// Claimed on the enhance tab: ten identify devices.
		int identify = Global.currentIdentify;
		ui.ShowAchievementUI();
		EngineLoop.Step();
		AchievementUI screen = TestScene.Shown<AchievementUI>();
		Press(screen, "EnhanceTabAction");
		Press(screen.achievementRewardRoot.GetComponentInChildren<AchievementItem>(), "ReceiveAction");
		// The enhance achievement pays ten identify devices.
		Assert.Equal(identify + 10, Global.currentIdentify);
		Assert.True(Global.achievementReceiveList[2]);

		// 240005: 100 diamonds spent, ten gold packs bought in the shop; each purchase is a checkpoint.
		ShopUI shop = OpenShop();
		ui.ShowShopPropTab();
		EngineLoop.Step();
		// Cell 9 on the prop tab is the gold pack; each confirmed buy adds 10 progress, so ten
		// buys reach 100.
		for (int i = 1; i <= 10; i++)
		{
			Cells(shop)[9].SendMessage("SelectSelf");
			Press(TestScene.LastToast(), "Button01Callback");
			Assert.Equal(i * 10, Global.achievementProgressList[4]);
		}
		// Ten purchases totalling 100 diamonds, so each costs 10.
		Assert.Equal(100, Global.spendDiamondTotalCount);

		// Claimed on the "other" tab: the item it names.
		ui.ShowAchievementUI();
		EngineLoop.Step();
		screen = TestScene.Shown<AchievementUI>();
		Press(screen, "OtherTabAction");
		Press(screen.achievementRewardRoot.GetComponentInChildren<AchievementItem>(), "ReceiveAction");
		// The other achievement puts one item 100017 in the bag.
		Assert.Equal(1, Global.GetItemTotalCountByBag(100017));
		Assert.True(Global.achievementReceiveList[4]);
		Assert.True(EngineLoop.errors.Count == 0, string.Join("\n", EngineLoop.errors));
	}

	static ShopUI OpenShop()
	{
		ui.ShowShopUI();
		EngineLoop.Step();
		return TestScene.Shown<ShopUI>();
	}

	/// <summary>
	/// GetComponentsInChildren skips inactive objects by default, so hidden rows are not counted.
	/// </summary>
	static ShopItem[] Cells(ShopUI shop) { return shop.shopListRoot.GetComponentsInChildren<ShopItem>(); }

	[Fact]
	public void J44_ShopSellsATableRowForDiamonds()
	{
		Boot();
		ShopUI shop = OpenShop();
		// The first tab has 5 cells; the prop tab has 10.
		Assert.Equal(5, Cells(shop).Length);
		ui.ShowShopPropTab();
		EngineLoop.Step();
		ShopItem[] cells = Cells(shop);
		Assert.Equal(10, cells.Length);
		ShopItem materialCell = cells[5];
		Assert.Equal("强化装置1", materialCell.itemNameLabel.text);
		Assert.Equal("", materialCell.itemCountLabel.text);	// a count of one is not shown
		// Its price is 5 diamonds.
		Assert.Equal("5", materialCell.itemCastLabel.text);

		Global.currentDiamond = 15;
		int spent = Global.spendDiamondTotalCount;
		materialCell.SendMessage("SelectSelf");
		Assert.Equal("你是否要购买强化装置1X1?", TestScene.LastToast().infoLabel.text);
		Press(TestScene.LastToast(), "Button01Callback");
		// 15 − 5 leaves 10, the item is in the bag, the spent total rises by 5 and the shop's
		// label follows.
		Assert.Equal(10, Global.currentDiamond);
		Assert.Equal(1, Global.GetItemTotalCountByBag(100006));
		Assert.Equal(spent + 5, Global.spendDiamondTotalCount);
		Assert.Equal("10", shop.diamondLabel.text);
		// The confirmation is closed and no other toast follows the buy.
		Assert.Null(TestScene.LastToast());
		TestScene.Restart();
		Assert.Equal(1, Global.GetItemTotalCountByBag(100006));
		Assert.True(EngineLoop.errors.Count == 0, string.Join("\n", EngineLoop.errors));
	}

	[Fact]
	public void ShopShortageOffersTheSmallestDiamondPack()
	{
		Boot();
		ShopUI shop = OpenShop();
		ui.ShowShopPropTab();
		EngineLoop.Step();
		Global.currentDiamond = 5;
		int bombs = Global.currentBomb;
		Cells(shop)[2].SendMessage("SelectSelf");
		Press(TestScene.LastToast(), "Button01Callback");
		ToastItem offer = TestScene.LastToast();
		// Cell 2 costs 10, so 5 diamonds are 5 short; nothing is spent or granted.
		Assert.StartsWith("你的钻石不足，还缺少[ff0000]5个钻石", offer.infoLabel.text);
		Assert.Equal(5, Global.currentDiamond);
		Assert.Equal(bombs, Global.currentBomb);

		// Button01 buys the 100-diamond pack: answered unpaid, nothing; a paid answer credits it.
		offer.SendMessage("Button01Callback");
		Assert.Contains("showPaySDK(GlobalData, paycode, , 0, <PAYCODE_01>)", AndroidDevice.calls);
		Assert.False(ui.exchangeUI.activeSelf);
		Assert.Equal(5, Global.currentDiamond);
		// The paid answer for the 100-diamond pack takes 5 to 105 and closes the offer.
		PaidAnswer("30000889837801");
		EngineLoop.Step();
		Assert.Equal(105, Global.currentDiamond);
		Assert.Equal("105", shop.diamondLabel.text);
		Assert.False(offer);

		// Once identifying is free, its row is hidden and the permanent identify pack is refused.
		Global.currentFreeIdentify = 1;
		ui.ShowShopUI();
		EngineLoop.Step();
		shop = TestScene.Shown<ShopUI>();
		// Cell 1 on the first tab is the permanent identify pack; with free identifying it only
		// toasts and makes no pay request.
		Cells(shop)[1].SendMessage("SelectSelf");
		Assert.Equal("您已经购买过了,无需再次购买!", TestScene.LastToast().infoLabel.text);
		Assert.DoesNotContain(AndroidDevice.calls, c => c.Contains("PAYCODE_PLACEHOLDER_08"));
		ui.ShowShopPropTab();
		EngineLoop.Step();
		// The matching prop row is hidden, so the tab shows 9 cells instead of 10.
		Assert.Equal(9, Cells(shop).Length);
	}

	[Fact]
	public void ShopGiftPackNeedsAPaidAnswerAndComesOnce()
	{
		Boot();
		ShopUI shop = OpenShop();
		int bag = Global.currentItemList.Count;
		// Cell 3 on the first tab starts a pay request; the shop is the page awaiting payment and
		// the bag is unchanged.
		Cells(shop)[3].SendMessage("SelectSelf");
		Assert.Contains("showPaySDK(GlobalData, paycode, , 0, PAYCODE_PLACEHOLDER_10)", AndroidDevice.calls);
		Assert.Same(shop.gameObject, Global.curPayPage);
		Assert.False(ui.exchangeUI.activeSelf);
		Assert.Equal(bag, Global.currentItemList.Count);

		// A paid answer for a placeholder code matches no product either.
		AndroidDevice.answerPaid = true;
		// Even with paid answers on, this request grants nothing; only PaidAnswer with a matching
		// product does.
		Cells(shop)[3].SendMessage("SelectSelf");
		Assert.Equal(0, Global.GetItemTotalCountByBag(100025));

		PaidAnswer("30000889837810");
		// A second paid answer for the same pack does not add a second one.
		PaidAnswer("30000889837810");
		Assert.Equal(1, Global.GetItemTotalCountByBag(100025));
		Assert.StartsWith("购买物品成功", TestScene.LastToast().infoLabel.text);
		TestScene.Restart();
		Assert.Equal(1, Global.GetItemTotalCountByBag(100025));
	}

	[Fact]
	public void J45_DiamondPackGoesThroughThePaySdk()
	{
		Boot();
		ShopUI shop = OpenShop();
		Press(shop, "BuyDiamond");
		PayUI pay = TestScene.Shown<PayUI>();
		// The third pack of the pay screen is 1725 diamonds.
		Assert.Equal("X1725", pay.payLabel03.text);
		int diamonds = Global.currentDiamond, recharged = Global.diamondTotalCount;
		Application.platform = RuntimePlatform.WindowsPlayer;
		pay.SendMessage("PayAction03");
		// Off Android the pay action makes no SDK call.
		Assert.Empty(AndroidDevice.calls);

		Application.platform = RuntimePlatform.Android;
		pay.SendMessage("PayAction03");
		Assert.Contains("showPaySDK(GlobalData, paycode, , 0, PAYCODE_PLACEHOLDER_04)", AndroidDevice.calls);
		Assert.Same(pay.gameObject, Global.curPayPage);
		Assert.False(ui.exchangeUI.activeSelf);
		Assert.Equal(diamonds, Global.currentDiamond);

		PaidAnswer("30000889837804");
		// The paid answer adds 1725 both to the diamonds held and to the recharged total, and
		// clears firstBuy.
		Assert.Equal(diamonds + 1725, Global.currentDiamond);
		Assert.Equal(recharged + 1725, Global.diamondTotalCount);
		Assert.False(Global.firstBuy);
		Assert.Equal((diamonds + 1725).ToString(), pay.diamondLabel.text);
		Press(pay, "ClosePayUI");
		Assert.False(pay);
		// Closing the pay screen refreshes the shop's diamond label.
		Assert.Equal((diamonds + 1725).ToString(), shop.diamondLabel.text);
		TestScene.Restart();
		Assert.Equal(diamonds + 1725, Global.currentDiamond);
		Assert.True(EngineLoop.errors.Count == 0, string.Join("\n", EngineLoop.errors));
	}

	[Fact]
	public void J48_GameTutorialStepsOnClicksAndTimeThenEnds()
	{
		Boot();
		FAccess_Data guideData = null;
		// Reads the Guide table so four of its rows can be edited for timing.
		FAccess_Loader.Handle().GetAccessData("Guide", ref guideData);
		// Steps 3 and 4 wait a second each, steps 5 and 6 each wait for their own action callback.
		EFProperty[] rows = new EFProperty[4];
		for (int i = 0; i < 4; i++)
		{
			guideData.GetProperty(201003 + i, ref rows[i]);
			// Rows 201003 and 201004 get type 3 with a one-second wait; 201005 and 201006 get type
			// 7 with none.
			rows[i].SetValue("TriggerType", i < 2 ? 3 : 7);
			rows[i].SetValue("WaitTime", i < 2 ? 1f : 0f);
		}
		// The edited rows are reset in finally so they do not outlive the test even when an
		// assertion throws.
		try
		{
			// A new player's first level: the mission's start button opens the tutorial.
			TestScene.StartLevel(150001, guide: true).SendMessage("MissionEnter");
			EngineLoop.Step();
			GuideSets guide = ui.guideSets.GetComponent<GuideSets>();
			Joystick stick = GameObject.FindGameObjectWithTag("JOYSTICK").GetComponent<Joystick>();
			Button fire = GameObject.Find("ButtonNormalFire").GetComponent<Button>();
			Assert.False(Global.isRun);
			// While the tutorial runs, joystick, fire button and pause are locked and play is
			// stopped.
			Assert.True(stick.lockJoystick);
			Assert.True(fire.lockButton);
			Assert.True(ui.lockPause);
			Assert.Equal("引导201第1步,点击继续", guide.guideInfoLabel.text);
			EngineLoop.Step();
			// One frame after opening, the guide is on its first step.
			Assert.Equal(201001, guide.currentStep);
			TestScene.Click();
			TestScene.Click();
			// Two clicks move past steps 201001 and 201002.
			Assert.Equal(201003, guide.currentStep);
			EngineLoop.Run(0.9f);
			Assert.Equal(201003, guide.currentStep);
			EngineLoop.Run(0.2f);
			// 0.9 seconds is not enough and 1.1 seconds is, matching the one-second wait; the
			// joystick is free from step 201004.
			Assert.Equal(201004, guide.currentStep);
			Assert.False(stick.lockJoystick);
			EngineLoop.Run(0.8f);
			Assert.Equal(201004, guide.currentStep);
			EngineLoop.Run(0.2f);
			Assert.Equal(201005, guide.currentStep);
			guide.WaitCallback();
			EngineLoop.Step();
			EngineLoop.Step();
			// Step 201005 needs its callback and two frames to reach 201006; 201006 needs one
			// frame.
			Assert.Equal(201006, guide.currentStep);
			guide.WaitCallback();
			EngineLoop.Step();
			Assert.Equal(201007, guide.currentStep);

			// The guide is clicked on, at most 31 times, until it is destroyed.
			for (int i = 0; i < 31 && guide; i++)
				TestScene.Click();
			Assert.False(guide);
			// At the end every lock is released, play resumes and the game tutorial stays off
			// after a restart.
			Assert.False(Global.gameGuide);
			Assert.False(ui.isGuideExist);
			Assert.False(ui.lockPause);
			Assert.False(stick.lockJoystick);
			Assert.False(fire.lockButton);
			Assert.True(Global.isRun);
			TestScene.Restart();
			Assert.False(Global.gameGuide);
			Assert.True(EngineLoop.errors.Count == 0, string.Join("\n", EngineLoop.errors));
		}
		finally
		{
			foreach (EFProperty row in rows)
			{
				row.SetValue("TriggerType", 0);
				row.SetValue("WaitTime", 0f);
			}
		}
	}

	// Taps through the running guide, giving the enhance effect its animation's end. True once it has ended
	// with no engine error.
	static bool TapThroughGuide()
	{
		Assert.True(ui.guideSets);
		// Up to 100 taps, running 0.2 seconds of frames after each, and stopping as soon as the
		// guide is gone.
		for (int i = 0; i < 100 && ui.guideSets; i++)
		{
			TestScene.Click();
			EnhanceEffect effect = TestScene.Shown<EnhanceEffect>();
			// An enhance effect is finished at once so a guide step waiting on it can go on.
			if (effect)
				effect.FinishCallback();
			EngineLoop.Run(0.2f);
		}
		return !ui.guideSets && EngineLoop.errors.Count == 0;
	}

	// A level started with no tutorial pending but the one given, its mission's start button pressed.
	static GameObject Enter(int levelID, Action pending)
	{
		// Each call boots afresh, so earlier state from the same test is discarded.
		Boot();
		GameUI game = TestScene.StartLevel(levelID);
		// The tutorial flags are set after StartLevel and before MissionEnter, so the mission
		// start sees them.
		pending();
		game.SendMessage("MissionEnter");
		// 1.1 seconds of frames let the mission start and its tutorial appear.
		EngineLoop.Run(1.1f);
		return GameObject.FindGameObjectWithTag("CURPLAYER");
	}

	[Fact]
	public void EveryOtherGuideOpensWhereTheGameRaisesItAndRunsToItsEnd()
	{
		// The mission tutorial, going on into the shop's, and the time-limit one open with the mission.
		Enter(150002, () => Global.missionGuide = Global.shopGuide = true);
		Assert.True(TapThroughGuide());
		Assert.False(Global.missionGuide || Global.shopGuide);
		Enter(150004, () => Global.limitTimeGuide = true);
		Assert.True(TapThroughGuide());
		Assert.False(Global.limitTimeGuide);

		// The buff and equipment tutorials open on a pickup, the enhance one on a kill in level 3.
		GameObject player = Enter(150002, () => Global.buffGuide = true);
		// Drops are repeated, one per frame, until the buff tutorial opens.
		while (!ui.guideSets)
		{
			TestScene.Drop(player.transform.position);		// any buff is a speed-up while this tutorial waits
			EngineLoop.Step();
		}
		Assert.True(TapThroughGuide());
		Assert.False(Global.buffGuide);
		player = Enter(150002, () => Global.equipGuide = true);
		// Item 110006 dropped at the player is the pickup that opens the equipment tutorial.
		TestScene.Drop(player.transform.position, 110006);
		EngineLoop.Step();
		Assert.True(TapThroughGuide());
		Assert.False(Global.equipGuide);
		Enter(150003, () => Global.enhanceGuide = true);
		// Waits for an enemy, lets a second pass, then deals 9999 damage so the kill opens the
		// enhance tutorial.
		GameObject tank = TestScene.Await(() => GameObject.FindGameObjectWithTag("ENEMY"));
		EngineLoop.Run(1);
		tank.GetComponent<HealthAI>().ChangeHealth(9999);
		Assert.True(TapThroughGuide());
		Assert.False(Global.enhanceGuide);
	}

	// Kills in the running level until the game raises a tutorial or the level is cleared; true for a tutorial.
	static bool KillUntilGuide()
	{
		// At most 3000 frames, ending early when a tutorial opens or the settlement screen shows.
		for (int i = 0; i < 3000 && !ui.guideSets && !TestScene.Game().settlementRoot.activeSelf; i++)
		{
			GameObject tank = GameObject.FindGameObjectWithTag("ENEMY");
			// Damage is dealt only while play runs, since an open tutorial stops it.
			if (tank && Global.isRun)
				tank.GetComponent<HealthAI>().ChangeHealth(9999);
			EngineLoop.Step();
		}
		return ui.guideSets;
	}

	// A tutorial of that kind is running.
	static bool Raised(GuideSets.GUIDE_TYPE type) { return ui.guideSets && ui.guideSets.GetComponent<GuideSets>().GetGuideType(type); }

	[Fact]
	public void LevelUpAchievementAndExchangeGuidesComeUpInPlay()
	{
		// A new player: the reward and achievement buttons hidden, the depot's exchange button only a toast.
		Boot();
		GameUI game = TestScene.PlayLevel(150001);
		Assert.False(game.gameRewardButton.activeSelf || game.gameAchievementButton.activeSelf);
		game.ShowDepotUI();
		EngineLoop.Step();
		TestScene.Shown<DepotUI>().ShowExchange();
		// Below level 15 the exchange button only toasts and opens no screen.
		Assert.Equal("此功能在15级开放!", AndroidDevice.toasts.Last());
		Assert.Null(TestScene.Shown<ExchangeUI>());
		TestScene.Shown<DepotUI>().BackAction();

		// Level 1 cleared by kills: level 2 reached in it, no tutorial; the clear completes 240001 (level 2).
		Assert.False(KillUntilGuide());
		Assert.Equal(2, Global.currentLevel);
		Assert.Equal(100, Global.achievementProgressList[0]);

		// Level 2: a kill raises the level-up tutorial (the reward button, level 2's reward), the next the achievement one.
		TestScene.PlayLevel(150002);
		Assert.True(KillUntilGuide() && Raised(GuideSets.GUIDE_TYPE.GUIDET_LEVELUP));
		Assert.True(TapThroughGuide());
		// Tapping through the level-up tutorial shows the reward button and claims level 2's
		// reward.
		Assert.True(TestScene.Game().gameRewardButton.activeSelf && Global.levelUpReceiveList[0]);
		Assert.True(KillUntilGuide() && Raised(GuideSets.GUIDE_TYPE.GUIDET_ACHIEVE));
		Assert.True(TapThroughGuide());
		Assert.True(TestScene.Game().gameAchievementButton.activeSelf && Global.achievementReceiveList[0]);

		// Level 15, not before: the exchange tutorial; then the depot's button opens the exchange screen.
		while (Global.currentLevel < 15)
		{
			Assert.False(ui.guideSets);
			Global.AddExp(Global.levelUpExp);
		}
		Assert.True(Raised(GuideSets.GUIDE_TYPE.GUIDET_EXCHANGE));
		Assert.True(TapThroughGuide());
		TestScene.Game().ShowDepotUI();
		EngineLoop.Step();
		TestScene.Shown<DepotUI>().ShowExchange();
		Assert.NotNull(TestScene.Shown<ExchangeUI>());

		// Levelled up in level 2 instead: the tutorial comes with that kill; its claim completes 240001, whose
		// tutorial waits for the next kill.
		Boot();
		TestScene.PlayLevel(150002);
		Global.AddExp(Global.levelUpExp);
		Assert.True(Raised(GuideSets.GUIDE_TYPE.GUIDET_LEVELUP));
		Assert.True(TapThroughGuide());
		Assert.True(KillUntilGuide() && Raised(GuideSets.GUIDE_TYPE.GUIDET_ACHIEVE));
	}

	[Fact]
	public void AGuideSavedPastItsSavePointIsNotReplayedAfterARestart()
	{
		// The shop tutorial, taken over from the mission one, saves as it hands out its gift pack (208008).
		Enter(150002, () => Global.missionGuide = Global.shopGuide = true);
		GuideSets guide = ui.guideSets.GetComponent<GuideSets>();
		// Clicks until the step passes 208008, where the shop tutorial saves.
		while (guide.currentStep <= 208008)
			TestScene.Click();
		TestScene.Restart();
		// After a restart neither tutorial flag is set, so neither tutorial replays.
		Assert.False(Global.missionGuide || Global.shopGuide);
	}
}
