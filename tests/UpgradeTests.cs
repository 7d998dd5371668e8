/*
 * Opens the item upgrade screen from the logged-in menu and taps an item's upgrade button. It then
 * checks the item's level, the shown price, the coins held by the server and the client, and an
 * achievement counter. One test upgrades item 2, while item 3 at level 10 shows its max badge
 * instead of a button. The other test starts too poor to upgrade, so nothing changes, and then has
 * the server fail the request.
 */
using UnityEngine;
using Xunit;

// The item-box upgrade screen: striker, titan, invisible and magnet levels.
public class UpgradeTests
{
	static CwwUpgradeScene Open(Sitting s)
	{
		s.LogIn();
		s.Run("tap 4-btnUpgradeItemBox", "wait 0.5");
		return Sitting.Find("UpgradeItem").GetComponent<CwwUpgradeScene>();
	}

	[Fact]
	public void UpgradingAnItemRaisesItsLevelForTheShownPrice()
	{
		using (Sitting s = new Sitting("player 1000 Player coin=10000 itemlv=1,1,3,10\n"))
		{
			CwwUpgradeScene up = Open(s);
			int coin = s.Me.coin;
			// The price is read from the button before the tap, so the coin check uses the price
			// that was actually paid.
			int price = int.Parse(Shown.Number(up._upgradeBtn[2].text));
			Assert.True(up._maxBtn[3].activeSelf);
			Assert.False(up._upgradeBtn[3].gameObject.activeSelf);
			// Opening the screen upgrades nothing.
			Assert.Equal(0, CwwLib.Cww.acProgress[26]);

			s.Run("tap up2", "wait 0.5");
			// The achievement counter at index 26 goes from 0 to 1 with the single upgrade.
			Assert.Equal(1, CwwLib.Cww.acProgress[26]);
			Assert.Equal(4, s.Me.itemLv[2]);
			Assert.Equal("4", Shown.Number(up.tInvisible));
			Assert.Equal(coin - price, s.Me.coin);
			Assert.Equal(coin - price, CoreSetting.coin);
			// The button now shows the price of the next level.
			Assert.Equal("12000", Shown.Number(up._upgradeBtn[2].text));
		}
	}

	// A server that fails the upgrade is asked again once a second, not every frame.
	[Fact]
	public void UpgradingWithoutEnoughMoneyChangesNothing()
	{
		using (Sitting s = new Sitting("player 1000 Player coin=100 itemlv=1,1,3,1\n"))
		{
			CwwUpgradeScene up = Open(s);
			int coin = s.Me.coin;
			s.Run("tap up2", "wait 0.5");
			Assert.Equal(3, s.Me.itemLv[2]);
			Assert.Equal("3", Shown.Number(up.tInvisible));
			Assert.Equal(coin, s.Me.coin);
			Assert.Equal(coin, CoreSetting.coin);

			// Every upgrade request the server receives from here on fails.
			s.Host.Server.Failing = new[] { "updateupgradeitem" };
			s.Run("tap up2");
			Assert.InRange(s.RequestsIn(1.5f), 1, 2);
		}
	}
}
