/*
 * Runs the car shop through a Sitting by logging in, tapping the shop tab, swiping and tapping the
 * buy and upgrade boxes. Each test then checks three places: the server's player record (s.Me),
 * the client's CoreSetting copy, and what the widgets show. OpenAtNextCar is the shared setup for
 * the swipe and purchase tests, and Lucy reads the bubble text that confirms or refuses a
 * purchase. Shown.Number turns a digit widget into a string, and the document's other test classes
 * use it too.
 */
using UnityEngine;
using Xunit;

// The car shop: swipe through the cars, buy one with coins, upgrade a car's stats.
public class CarShopTests
{
	// The car screen misses the first swipe after the tab's tap (it checks where the previous touch was).
	static CwwCarScene OpenAtNextCar(Sitting s)
	{
		s.LogIn();
		// Both swipes go right to left at height 900, so they end on car index 1.
		s.Run("tap 3-btnCarShop", "wait 0.5", "swipe 500 900 100 900", "swipe 500 900 100 900", "wait 0.5");
		return Sitting.Find("CarShop").GetComponent<CwwCarScene>();
	}

	static string Lucy()
	{
		return Sitting.Find("-lucy").GetComponent<CwwLucy>()._text.text;
	}

	[Fact]
	public void SwipingShowsTheNextCarWithItsPrice()
	{
		using (Sitting s = new Sitting())
		{
			CwwCarScene car = OpenAtNextCar(s);
			Assert.Equal(1, CoreSetting.curCar);
			// This wait gives the name plates time to settle before the position check.
			s.Run("wait 0.3");
			Assert.True(Vector3.Distance(car._nameplate.pos[2].position, car._nameplate.name[1].transform.position) < 0.01f);
			Assert.True(car.egg[1].activeSelf);
			Assert.False(car.egg[0].activeSelf);
			Assert.True(car._priceCar[0].activeSelf);
			Assert.Equal("3000", Shown.Number(car._priceCarNum));
		}
	}

	[Fact]
	public void BuyingACarTheWalletCoversUnlocksItAndTakesItsPrice()
	{
		// 5000 coins covers car 1's price of 3000, which the swipe test reads off the screen.
		using (Sitting s = new Sitting("player 1000 Player coin=5000\n"))
		{
			CwwCarScene car = OpenAtNextCar(s);
			int coin = s.Me.coin;
			s.Run("tap btnPriceCoin", "wait 0.5");
			Assert.True(s.Me.cars[1]);
			Assert.True(CoreSetting._carUnlock[1]);
			Assert.Equal(coin - 3000, s.Me.coin);
			Assert.Equal(coin - 3000, CoreSetting.coin);
			Assert.Equal("You got a new car~", Lucy());
			Assert.False(car._priceCar[0].activeSelf);
		}
	}

	[Fact]
	public void BuyingACarTheWalletDoesNotCoverIsRefused()
	{
		// 1000 coins is below 3000, so the wallet must stay unchanged on both the server and the
		// client.
		using (Sitting s = new Sitting("player 1000 Player coin=1000\n"))
		{
			CwwCarScene car = OpenAtNextCar(s);
			int coin = s.Me.coin;
			s.Run("tap btnPriceCoin", "wait 0.5");
			Assert.False(s.Me.cars[1]);
			Assert.False(CoreSetting._carUnlock[1]);
			Assert.Equal(coin, s.Me.coin);
			Assert.Equal(coin, CoreSetting.coin);
			Assert.Equal("Too bad~ not enough money :)", Lucy());
			Assert.True(car._priceCar[0].activeSelf);
		}
	}

	// Power from level 3 in coins, speed from 9 (the last level) in gems, then MAX.
	[Fact]
	public void UpgradingAStatRaisesItOneLevelForTheShownPrice()
	{
		// up0 sets car 0's first two stats to levels 3 and 9.
		using (Sitting s = new Sitting("player 1000 Player coin=10000 gem=50 up0=3,9,0,0\n"))
		{
			s.LogIn();
			s.Run("tap 3-btnCarShop", "wait 0.5", "tap car_button_upgrade", "wait 0.3");
			CwwCarScene car = Sitting.Find("CarShop").GetComponent<CwwCarScene>();
			int coin = s.Me.coin, gem = s.Me.gem;
			// Prices are read before tapping, so each deduction is checked against what the player
			// saw.
			int powPrice = int.Parse(Shown.Number(car._upgradePriceText[0]));
			int speedPrice = int.Parse(Shown.Number(car._upgradePriceText[1]));
			Assert.True(car._upgradeBtn[0].activeSelf);
			Assert.True(car._upgradeBtnGem[1].activeSelf);

			s.Run("tap car_box_price1", "wait 0.5");
			Assert.Equal(4, s.Me.upgrade[0][0]);
			Assert.Equal("4", Shown.Number(car._accelLv));
			Assert.Equal(coin - powPrice, s.Me.coin);
			Assert.Equal(coin - powPrice, CoreSetting.coin);
			Assert.Equal("6000", Shown.Number(car._upgradePriceText[0]));

			s.Run("tap car_box_price2", "wait 0.5");
			Assert.Equal(10, s.Me.upgrade[0][1]);
			Assert.Equal(gem - speedPrice, s.Me.gem);
			Assert.True(car._upgradeBtnMax[1].activeSelf);
			Assert.False(car._upgradeBtnGem[1].activeSelf);
			Assert.False(car._upgradePriceText[1].gameObject.activeSelf);
		}
	}
}

// What a number widget shows, read from its digits as the example's `show` reads it.
static class Shown
{
	public static string Number(CwwTextNum n)
	{
		string s = "";
		// Slots are read from last to first. A slot adds digit k when either its num or gnum
		// object k is active, so blank slots add nothing. For example, slots 3..0 showing 3, 0, 0,
		// 0 give "3000".
		for (int i = n._num.Length - 1; i >= 0; i--)
			for (int k = 0; k < 10; k++)
				if (n._num[i].num[k].activeSelf || n._num[i].gnum[k].activeSelf) s += k;
		return s;
	}
}
