using System;
using System.Globalization;
using GameServerStub;
using UnityEngine;
using Xunit;

// Log in, load the player's data, move between menu screens, keep progress between sittings.
public class MenuTests
{
	// From the login screen to the menu, without the kit's long waits: the login takes touches after 1 s.
	internal static void Enter(Sitting s)
	{
		s.Run("wait 1.1", "tap btnFace");
		Until(s, "NewMenu");
	}

	// Frames until that scene is loaded (its scripts not started yet).
	static void Until(Sitting s, string scene)
	{
		for (int i = 0; i < 300 && Application.loadedLevelName != scene; i++) s.Host.Frame();
		Assert.Equal(scene, Application.loadedLevelName);
	}

	internal static CwwMenuScene[] Screens()
	{
		return Sitting.Find("MenuController").GetComponent<CwwMenuController>()._menuScene;
	}

	internal static VelvelinMenuMoneyBar MoneyBar()
	{
		return Kit.Roots.Find(t => t.name == "MoneyBar").GetComponent<VelvelinMenuMoneyBar>();
	}

	// On a device whose numbers take a decimal comma, and with the in-app purchase list failing on the server.
	[Fact]
	public void LoggingInEndsOnTheHomeScreenWithTheServersWallet()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			EnterAndSeeTheWallet();
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	static void EnterAndSeeTheWallet()
	{
		using (Sitting s = new Sitting("player 1000 Player coin=4321 gem=17\n"))
		{
			s.Host.Server.Failing = new[] { "iaplist" };
			s.Run("wait 1.1");
			Assert.Equal("Login", Application.loadedLevelName);
			Enter(s);
			s.Run("wait 0.5");
			Assert.True(Screens()[0].gameObject.activeSelf);
			// The day's reward (coins) came in after the boot loaded the wallet.
			Assert.Equal(4321 + Tables.DailyReward[0][1], s.Me.coin);
			Assert.Equal(s.Me.coin.ToString(), Shown.Number(MoneyBar()._coinText));
			Assert.Equal("17", Shown.Number(MoneyBar()._gemText));
		}
	}

	[Fact]
	public void TheBootLoadsThePlayersDataAndTheServersTables()
	{
		Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", "1001:Ann_Lee");
		try
		{
			using (Sitting s = new Sitting("player 1000 Player gem=17 life=4 cars=3,7 up3=2,1,0,4 items=1,2,3,4,5,6 itemlv=2,3,4,5 ac=700\n"
				+ "player 1001 Ann_Lee score=12000\n"))
			{
				Enter(s);
				Player me = s.Me;
				Assert.Equal(me.gem, CoreSetting.gem);
				Assert.Equal(4, CoreSetting.life);
				Assert.Equal(me.cars, CoreSetting._carUnlock);
				Assert.Equal(me.upgrade[3], new[] { CoreSetting.upgradeLvPow[3], CoreSetting.upgradeLvSpeed[3], CoreSetting.upgradeLvFuel[3], CoreSetting.upgradeLvControl[3] });
				Assert.Equal(me.item, CoreSetting.item);
				Assert.Equal(me.itemLv, CoreSetting.itemLv);
				Assert.Equal(Tables.CarCoin, CwwDatabank.carPriceCoin.ToArray());
				Assert.Equal(Tables.UpgradePrices(15), CwwDatabank.carUpgradePrice[15].ToArray());
				Assert.Equal(700, CwwLib.Cww.acProgress[0]);
				Assert.Equal(Tables.AcThreshold[30], CwwLib.Cww.acThreshold[30]);
				Assert.Equal(Tables.GemX.Count, CwwDatabank.gemXItems.Count);
				Assert.Equal(Tables.IapGem.Length, CwwDatabank.iapItems.Count);
				Assert.Equal(new[] { "Ann Lee", "Player" }, CwwDatabank.friendRanks.ConvertAll(r => r.name).ToArray());
				Assert.Equal(2, CwwDatabank.fullFriendRanks.Count);
				Assert.Equal(2, CwwDatabank.worldRanks.Count);
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", null);
		}
	}

	// Each button opens its screen and only it; what a screen got from the server stays after Home
	// (whose Init reads the saved values back).
	[Fact]
	public void EachMenuButtonOpensItsScreen()
	{
		Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", "1001:Ann");
		try
		{
			using (Sitting s = new Sitting("player 1000 Player coin=4321 gem=17\n"))
			{
				Enter(s);
				CwwMenuScene[] screens = Screens();
				VelvelinItemShopNew shop = (VelvelinItemShopNew)screens[2];
				s.Run("wait 0.5", "tap Add_wheel", "wait 0.2");
				Assert.True(shop.gameObject.activeSelf && shop.scenes[4].activeSelf && shop.xLife.activeSelf);
				s.Run("tap Add_gem", "wait 0.2");
				Assert.True(shop.gameObject.activeSelf && shop.scenes[1].activeSelf);
				s.Run("tap Add_coin", "wait 0.2");
				Assert.True(shop.gameObject.activeSelf && shop.scenes[4].activeSelf && shop.xCoin.activeSelf);
				string[] buttons = { "0-btnHome", "1-btnRanking", "2-btnItemShop", "3-btnCarShop", "4-btnUpgradeItemBox", "5-btnAchieve", "6-btnSetting", "0-btnHome", "3-btnCarShop" };
				foreach (string b in buttons)
				{
					s.Run("tap " + b, "wait 0.2");
					int open = b[0] - '0';
					for (int i = 0; i < screens.Length; i++) Assert.Equal(i == open, screens[i].gameObject.activeSelf);
				}
				Assert.Equal(s.Me.coin.ToString(), Shown.Number(MoneyBar()._coinText));
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", null);
		}
	}

	// The first sitting saves the device's state (the boot's wallet, the voice at quit); the second takes
	// the returning player's branch and reads it back: the wallet before the server's answer comes
	// (a fresh device has the database's 9999999), the voice on Home (a fresh device has voice 0).
	[Fact]
	public void AReturningPlayerGetsTheSavedProgressBack()
	{
		string prefs;
		using (Sitting s = new Sitting("player 1000 Player coin=4321\n"))
		{
			prefs = s.Prefs;
			Enter(s);
			s.Run("wait 0.3", "tap voice");
		}
		using (Sitting s = new Sitting("player 1000 Player coin=100\n", prefs))
		{
			s.Run("wait 1.1");
			Engine.SetTouches(new UnityEngine.Touch(0, new Vector2(360, 640), Vector2.zero, TouchPhase.Began));
			s.Host.Frame();
			Until(s, "LoadMenu");
			s.Host.Frame();
			Assert.Equal(4321, CoreSetting.coin);
			Until(s, "NewMenu");
			s.Run("wait 0.3");
			CwwHomeSceneNew home = (CwwHomeSceneNew)Screens()[0];
			Assert.True(home._voiceBtn[1].activeSelf);
			Assert.False(home._voiceBtn[0].activeSelf);
		}
	}
}
