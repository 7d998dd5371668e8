/*
 * Tests of the item shop, each run in a Sitting that starts from the device file PastGuide writes,
 * so the guide doesn't block the shop's buttons. Each test logs in through Open, taps the shop's
 * buttons by name, and then checks three things: the player record the server keeps, the wallet
 * that CoreSetting and the money bar show, and the line Lucy speaks. Coin packs, billed gem packs,
 * gem exchange offers and the outside payment pages are each covered by one test.
 */
using System;
using System.IO;
using Xunit;

// The item shop: item packs for coins, gem packs through billing, gem exchange, the other payment pages.
public class ShopTests
{
	// A device whose player is past the guide, which gates most of the shop's buttons.
	public static string PastGuide()
	{
		// A new temporary file each call, so sittings don't share device state; the caller passes
		// its path to Sitting as the device's saved settings.
		string prefs = Path.GetTempFileName();
		File.WriteAllText(prefs, "tutorialStep\ti\t10\n");
		return prefs;
	}

	// Logged in, in the shop.
	public static VelvelinItemShopNew Open(Sitting s)
	{
		s.LogIn();
		// The wait gives the shop screen time to open before its component is looked up.
		s.Run("tap 2-btnItemShop", "wait 0.3");
		return Sitting.Find("ItemShop").GetComponent<VelvelinItemShopNew>();
	}

	/// <summary>
	/// Lucy's current line, which the tests use to tell a done purchase from a refused one.
	/// </summary>
	public static string Lucy()
	{
		return Sitting.Find("-lucy").GetComponent<CwwLucy>()._text.text;
	}

	static VelvelinMenuMoneyBar Money()
	{
		return Sitting.Find("MoneyBar").GetComponent<VelvelinMenuMoneyBar>();
	}

	// The x3 giga pack at its discount price; then the x5 ultra pack the coins left don't cover.
	[Fact]
	public void BuyingAnItemPackTheWalletCoversAddsItAndTakesItsPrice()
	{
		using (Sitting s = new Sitting("player 1000 Player coin=2000\n", PastGuide()))
		{
			VelvelinItemShopNew shop = Open(s);
			s.Run("tap shop_item", "wait 0.3", "tap item_gigax3");
			Assert.Equal("1350", Shown.Number(shop._itemPriceNum));
			int coin = s.Me.coin;
			// With 2000 coins the 1350 price is paid, leaving 650.
			s.Run("tap item_box_price", "wait 0.5");
			Assert.Equal(3, s.Me.item[1]);
			Assert.Equal(coin - 1350, s.Me.coin);
			Assert.Equal("3", Shown.Number(shop._itemNo[1]));
			Assert.Equal("" + (coin - 1350), Shown.Number(Money()._coinText));

			// The x5 ultra pack costs more than the 650 coins left, so the asserts below expect no
			// item, no coins taken and a shown count of 0.
			s.Run("tap item_ultrax5", "tap item_box_price", "wait 0.5");
			Assert.Equal(0, s.Me.item[2]);
			Assert.Equal(coin - 1350, s.Me.coin);
			Assert.Equal("0", Shown.Number(shop._itemNo[2]));
		}
	}

	[Fact]
	public void AGemPackEndsUnpaidAndCreditsNothing()
	{
		using (Sitting s = new Sitting(null, PastGuide()))
		{
			Open(s);
			int gem = s.Me.gem;
			s.Run("tap Add_gem", "wait 0.2", "tap g1", "wait 0.5");
			Assert.Equal(gem, s.Me.gem);
			Assert.Equal(gem, CoreSetting.gem);
			Assert.Equal("" + gem, Shown.Number(Money()._gemText));
			// A purchase that is never paid must also leave the loading indicator off.
			Assert.False(Sitting.Find("MenuController").GetComponent<CwwMenuController>().loadingIndicator.activeSelf);
		}
	}

	[Fact]
	public void APaidGemPackIsCreditedOnTheServer()
	{
		using (Sitting s = new Sitting(null, PastGuide()))
		{
			Open(s);
			int gem = s.Me.gem;
			try
			{
				// The flag is set only around the taps and cleared in finally, so the other tests
				// keep their unpaid purchases even if this one throws.
				IAP.TestPurchasesPaid = true;
				s.Run("tap shop_gem", "wait 0.2", "tap g2", "wait 0.5");
			}
			finally
			{
				IAP.TestPurchasesPaid = false;
			}
			Assert.Equal(gem + 25, s.Me.gem);
			Assert.Equal("" + (gem + 25), Shown.Number(Money()._gemText));
			Assert.Equal("Thank you! Your purchase is done~", Lucy());
		}
	}

	// 20 gems for 5000+500 coins from Add_coin's tab; then 15 gems for lives with 10 left.
	[Fact]
	public void AnExchangeOfferTurnsGemsIntoCoinsAndOneWithoutEnoughGemsIsRefused()
	{
		using (Sitting s = new Sitting("player 1000 Player gem=30 life=3\n", PastGuide()))
		{
			VelvelinItemShopNew shop = Open(s);
			s.Run("tap Add_coin", "wait 0.2");
			Assert.True(shop.xCoin.activeInHierarchy);
			Assert.Equal("5000", Shown.Number(shop.sCoinAmount[1]));
			Assert.Equal("20", Shown.Number(shop.sCoinGem[1]));
			int coin = s.Me.coin;
			// The exchange gives 5000 + 500 coins, and the 30 gems less 20 leave 10.
			s.Run("tap sCoin1", "wait 0.5");
			Assert.Equal(coin + 5500, s.Me.coin);
			Assert.Equal(10, s.Me.gem);
			Assert.Equal("" + (coin + 5500), Shown.Number(Money()._coinText));
			Assert.Equal("10", Shown.Number(Money()._gemText));

			s.Run("tap tap_life", "wait 0.2");
			Assert.True(shop.xLife.activeInHierarchy);
			Assert.False(shop.xCoin.activeInHierarchy);
			// This offer costs 15 gems but only 10 are left, so gems and lives must stay
			// unchanged.
			s.Run("tap sLife2", "wait 0.5");
			Assert.Equal(10, s.Me.gem);
			Assert.Equal(3, s.Me.life);
			Assert.Equal("Oops~ something went wrong.", Lucy());
		}
	}

	// The carrier and prepaid pages show only on an Android phone on a Thai carrier network (CheckConnection),
	// the device's settings say; with the defaults they stay hidden.
	[Fact]
	public void ThePaymentPagesOpenWithThePlayersIds()
	{
		string[] device = { "UNITY_PLATFORM", "Android", "UNITY_REACHABILITY", "ReachableViaCarrierDataNetwork",
			"UNITY_ANDROID_getNetworkCountryIso", "th", "UNITY_ANDROID_getDeviceId", "356938035643809" };
		using (Sitting s = new Sitting(null, PastGuide()))
		{
			VelvelinItemShopNew shop = Open(s);
			Assert.False(shop.shop_mc.activeSelf || shop.shop_truemoney.activeSelf);
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			try
			{
				for (int i = 0; i < device.Length; i += 2) Environment.SetEnvironmentVariable(device[i], device[i + 1]);
				// The shop is left and opened again so that it reads the device settings just set.
				s.Run("tap 0-btnHome", "wait 0.3", "tap 2-btnItemShop", "wait 0.3");
				// Output is captured only around these taps, so it holds just the URLs and calls
				// they make.
				Console.SetOut(output);
				s.Run("tap pay_mobile", "tap pay_true", "tap Tapjoy");
			}
			finally
			{
				Console.SetOut(console);
				// Clearing each variable in finally leaves later tests on the default device
				// settings.
				for (int i = 0; i < device.Length; i += 2) Environment.SetEnvironmentVariable(device[i], null);
			}
			string host = CwwLib.Cww.host;
			Assert.Contains("OpenURL: " + host + "mobile_chargeing_start?GUserID=1000&deviceID=356938035643809\n", output.ToString());
			Assert.Contains("OpenURL: " + host + "prepaid?guserid=" + s.Me.userId + "&fbid=1000\n", output.ToString());
			Assert.Contains("TapjoyAndroid.showOffers()", output.ToString());
		}
	}
}
