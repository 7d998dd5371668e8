using System.Linq;
using System.Reflection;
using Xunit;

// The lotto: a key spent on the server deals nine plates; a plate touched gives its prize on the server.
public class LottoTests
{
	static VelvelinItemShopNew PlayNormalKey(Sitting s)
	{
		VelvelinItemShopNew shop = ShopTests.Open(s);
		s.Run("tap shop_lotto", "wait 0.3", "tap lottok0", "wait 0.2", "tap _normalKey", "wait 0.5");
		return shop;
	}

	static int Field(VelvelinItemShopNew shop, string name)
	{
		return (int)typeof(VelvelinItemShopNew).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shop);
	}

	// What a prize kind stands for on the server: 0-5 items, 6 keys, 7 gold keys, 8 coins, 9 lives.
	static int Count(GameServerStub.Player p, int itemId)
	{
		return itemId < 6 ? p.item[itemId] : new[] { p.key, p.goldKey, p.coin, p.life }[itemId - 6];
	}

	// The prize is dealt at random: whichever the touched plate shows must reach the server.
	[Fact]
	public void ANormalKeyPlaySpendsAKeyAndAPlateGivesItsPrize()
	{
		using (Sitting s = new Sitting("player 1000 Player key=2\n", ShopTests.PastGuide()))
		{
			VelvelinItemShopNew shop = PlayNormalKey(s);
			Assert.Equal(1, s.Me.key);
			foreach (VelvelinLottoAnchor plate in shop.lottoAnchor)
				Assert.Equal(new[] { plate.GetPrize() }, Enumerable.Range(0, 47).Where(i => plate.prize._prize[i].activeSelf));

			VelvelinLottoAnchor touched = shop.lottoAnchor[4];
			bool car = shop.selList.Contains(touched.GetPrize());
			GameServerStub.Player me = s.Me;
			int[] counts = Enumerable.Range(0, 10).Select(i => Count(me, i)).ToArray();
			bool[] cars = (bool[])me.cars.Clone();
			int upgrades = me.upgrade.Sum(u => u.Sum());
			s.Run("tap lottoPlateAnchor4", "wait 0.5");
			int itemId = Field(shop, "itemId");
			Assert.True(touched.isShowing);
			if (!car)
			{
				int amount = Field(shop, "amount");
				Assert.Equal(counts[itemId] + amount, Count(me, itemId));
				Assert.Equal("You got the item~", ShopTests.Lucy());
				if (itemId < 6) Assert.Equal("" + Count(me, itemId), Shown.Number(shop._itemNo[itemId]));
			}
			else if (!cars[itemId])
			{
				Assert.True(me.cars[itemId]);
				Assert.True(CoreSetting._carUnlock[itemId]);
				Assert.Equal("You got a new car~", ShopTests.Lucy());
			}
			else
			{
				Assert.Equal(upgrades + 1, me.upgrade.Sum(u => u.Sum()));
				Assert.Equal("Upgrade done~", ShopTests.Lucy());
			}
		}
	}

	[Fact]
	public void APlayWithoutAKeySpendsNothingAndOpensTheKeyTab()
	{
		using (Sitting s = new Sitting("player 1000 Player key=0\n", ShopTests.PastGuide()))
		{
			VelvelinItemShopNew shop = PlayNormalKey(s);
			Assert.Equal(0, s.Me.key);
			Assert.True(shop.xKey.activeInHierarchy);
			Assert.False(shop.scenes[2].activeSelf);
		}
	}
}
