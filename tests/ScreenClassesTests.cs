using System;
using System.IO;
using UnityEngine;
using Xunit;

// The screens written for issue 5: shop purchases (J44), a gift pack through MM.Buy, the weekly
// sign-in (J40) and the level-up rewards (J39).
public class ScreenClassesTests
{
	static GameObject toastRoot;

	// GlobalData (Global + PaySDK), GlobalUI with its snow camera and pay overlay, ToastTips and
	// AchievementTips, as the boot scene holds them.
	static void Boot()
	{
		EngineLoop.Reset();
		AndroidDevice.toasts.Clear();
		AndroidDevice.calls.Clear();
		string dir = Path.Combine(Path.GetTempPath(), "screens_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Application.persistentDataPath = dir;
		GameObject globalData = new GameObject("GlobalData");
		globalData.AddComponent<Global>();
		globalData.AddComponent<PaySDK>();
		GlobalUI ui = new GameObject("UIRoot").AddComponent<GlobalUI>();
		ui.rootUI = ui.gameObject;
		ui.snowCamera = new GameObject("SnowCamera");
		ui.exchangeUI = new GameObject("ExchangeUI");
		ToastTips tips = new GameObject("ToastTips").AddComponent<ToastTips>();
		toastRoot = new GameObject("ToastRoot");
		tips.toastTipsRoot = toastRoot;
		tips.prefabToastTips = new GameObject("ToastPrefab");
		tips.prefabToastTips.AddComponent<ToastItem>().infoLabel = tips.prefabToastTips.AddComponent<UILabel>();
		new GameObject("AchievementTips").AddComponent<AchievementTips>();
		EngineLoop.Step();
	}

	static ToastItem LastToast()
	{
		Transform t = toastRoot.transform;
		return t.childCount == 0 ? null : t.GetChild(t.childCount - 1).GetComponent<ToastItem>();
	}

	static ShopUI OpenShop()
	{
		GameObject cell = new GameObject("ShopItemPrefab");
		ShopItem item = cell.AddComponent<ShopItem>();
		item.itemIcon = cell.AddComponent<UISprite>();
		item.moveTP = cell.AddComponent<TweenPosition>();
		item.starObj = new GameObject("Star");
		ShopUI shop = new GameObject("ShopUI").AddComponent<ShopUI>();
		shop.shopListRoot = new GameObject("ShopList");
		shop.prefabShopItem = cell;
		shop.diamondLabel = shop.gameObject.AddComponent<UILabel>();
		shop.SetLastUI(GlobalUI.MainUIState.MainUIS_MapUI, false);
		EngineLoop.Step();
		return shop;
	}

	// Tap a cell, then "确定购买" on the confirm toast.
	static void BuyAndConfirm(ShopUI shop, int shopID)
	{
		shop.BuyItem(shopID);
		Assert.StartsWith("你是否要购买", LastToast().infoLabel.text);
		LastToast().gameObject.SendMessage("Button01Callback");
		EngineLoop.Step();
	}

	[Fact]
	public void ShopBuysWithDiamondsAndGoldAndToastsAShortage()
	{
		Boot();
		Application.platform = RuntimePlatform.Android;
		ShopUI shop = OpenShop();
		Assert.Equal(5, shop.shopListRoot.transform.childCount);
		shop.PropTabAction();
		EngineLoop.Step();
		Assert.Equal(10, shop.shopListRoot.transform.childCount);

		// Bombs for 10 diamonds: paid, recorded as spent, saved and toasted.
		Global.currentDiamond = 15;
		int bombs = Global.currentBomb;
		int spent = Global.spendDiamondTotalCount;
		BuyAndConfirm(shop, 140004);
		Assert.Equal(5, Global.currentDiamond);
		Assert.Equal(bombs + 5, Global.currentBomb);
		Assert.Equal(spent + 10, Global.spendDiamondTotalCount);
		Assert.Equal("5", shop.diamondLabel.text);
		Assert.Contains("购买成功,本次消耗10钻石,获得紧急支援X5.", AndroidDevice.toasts);

		// 5 short: nothing is taken and the toast offers diamonds.
		BuyAndConfirm(shop, 140004);
		Assert.Equal(5, Global.currentDiamond);
		Assert.Equal(bombs + 5, Global.currentBomb);
		Assert.Contains("还缺少[ff0000]5个钻石", LastToast().infoLabel.text);

		// A row priced in gold (CastType 1).
		FAccess_Data shopData = null;
		FAccess_Loader.Handle().GetAccessData("Shop", ref shopData);
		EFProperty row = null;
		shopData.GetProperty(140001, ref row);
		row.SetValue("CastType", 1);
		try
		{
			Global.currentGold = 15;
			int lives = Global.currentLife;
			BuyAndConfirm(shop, 140001);
			Assert.Equal(5, Global.currentGold);
			Assert.Equal(5, Global.currentDiamond);
			Assert.Equal(lives + 1, Global.currentLife);
			Assert.Contains("购买成功,本次消耗10金币,获得生命X1.", AndroidDevice.toasts);
			BuyAndConfirm(shop, 140001);
			Assert.Equal(5, Global.currentGold);
			Assert.Equal(lives + 1, Global.currentLife);
			Assert.StartsWith("亲爱的,您的金币不足啦!", LastToast().infoLabel.text);
		}
		finally
		{
			row.SetValue("CastType", 0);
		}
	}

	[Fact]
	public void GiftPackAnsweredUnpaidCreditsNothing()
	{
		Boot();
		Application.platform = RuntimePlatform.Android;
		ShopUI shop = OpenShop();
		int diamonds = Global.currentDiamond;
		int bag = Global.currentItemList.Count;

		shop.BuyItem(3);
		EngineLoop.Step();
		Assert.Contains(AndroidDevice.calls, delegate(string c) { return c.StartsWith("showPaySDK(GlobalData, paycode") && c.EndsWith("PAYCODE_PLACEHOLDER_10)"); });
		Assert.Equal(shop.gameObject, Global.curPayPage);
		Assert.False(GlobalUI.self.exchangeUI.activeSelf);
		Assert.Equal(diamonds, Global.currentDiamond);
		Assert.Equal(bag, Global.currentItemList.Count);
		Assert.Equal(0, Global.GetItemTotalCountByBag(100025));

		// What PaySDK does for a paid answer: the pending pack is granted once.
		shop.BuyGiftsCallback(MM.productType);
		shop.BuyGiftsCallback(MM.productType);
		Assert.Equal(1, Global.GetItemTotalCountByBag(100025));
		Assert.StartsWith("购买物品成功", LastToast().infoLabel.text);
	}

	[Fact]
	public void SignInRewardIsClaimedOnce()
	{
		Boot();
		GameObject cell = new GameObject("LoginItemPrefab");
		WeekLoginReward week = cell.AddComponent<WeekLoginReward>();
		week.itemReceiveSign = new GameObject("Sign");
		LoginReward login = new GameObject("LoginReward").AddComponent<LoginReward>();
		login.loginItemRoot = new GameObject("LoginList");
		login.prefabLoginItem = cell;
		EngineLoop.Step();
		Assert.Equal(7, login.loginItemRoot.transform.childCount);
		Assert.Equal(7, Global.loginSignReceiveList.Count);

		int today = ((int)DateTime.Now.DayOfWeek + 6) % 7;
		Func<int> wealth = delegate { return Global.currentGold + Global.currentDiamond + Global.currentBomb + Global.currentBullet + Global.currentIdentify; };
		int before = wealth();
		login.ReceiveSignReward(today + 1, today);
		int after = wealth();
		Assert.True(after > before);
		Assert.True(Global.loginSignReceiveList[today]);
		Assert.True(login.loginItemRoot.transform.GetChild(today).GetComponent<WeekLoginReward>().itemReceiveSign.activeSelf);
		login.ReceiveSignReward(today + 1, today);
		Assert.Equal(after, wealth());
	}

	[Fact]
	public void LevelUpRewardIsClaimedOnce()
	{
		Boot();
		LevelUpUI page = new GameObject("LevelUpPage").AddComponent<LevelUpUI>();
		for (int i = 0; i < 3; i++)
		{
			page.receiveButtonList.Add(new GameObject("Receive" + i));
			page.receiveSignList.Add(new GameObject("Sign" + i));
		}
		Global.currentLevel = 3;
		Global.levelUpReceiveList.Clear();
		EngineLoop.Step();
		Assert.True(page.receiveButtonList[1].activeSelf);
		Assert.False(page.receiveButtonList[2].activeSelf);

		int gold = Global.currentGold;
		int diamonds = Global.currentDiamond;
		page.gameObject.SendMessage("ReceiveAction", page.receiveButtonList[1]);
		Assert.Equal(gold + 1500, Global.currentGold);
		Assert.Equal(diamonds + 15, Global.currentDiamond);
		Assert.Equal(new[] { false, true }, Global.levelUpReceiveList.ToArray());
		Assert.True(page.receiveSignList[1].activeSelf);
		Assert.False(page.receiveButtonList[1].activeSelf);
		Assert.True(Global.isLevelUpReward);

		page.ReceiveLevelUpReward(3, false);
		page.ReceiveLevelUpReward(4, false);
		Assert.Equal(gold + 1500, Global.currentGold);
		Assert.Equal(2, Global.levelUpReceiveList.Count);
	}
}
