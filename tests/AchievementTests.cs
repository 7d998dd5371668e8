using UnityEngine;
using Xunit;

// Achievements and distance rewards: a bar whose progress reached its threshold claims its reward once.
public class AchievementTests
{
	// Achievement 2 (coins in a race) at 150 of 100; distance 1000 of 2000 for reward 1, of 5000 for reward 2 (a car).
	const string Data = "player 1000 Player ac=0,150 total=";

	[Fact]
	public void TouchingAReachedBarClaimsItsRewardOnce()
	{
		using (Sitting s = new Sitting(Data + "5000\n"))
		{
			s.LogIn();
			s.Run("tap 5-btnAchieve", "wait 1");
			int coin = s.Me.coin;
			Assert.Null(Sitting.Find("Achievement/aBar1/check"));
			s.Run("tap ac1", "wait 1", "tap ac29", "wait 1");
			Assert.Equal(coin + 500, s.Me.coin);
			Assert.True(s.Me.cars[8] && CoreSetting._carUnlock[8]);
			Assert.Equal("" + s.Me.coin, Shown.Number(Sitting.Find("MoneyBar").GetComponent<VelvelinMenuMoneyBar>()._coinText));
			Assert.NotNull(Sitting.Find("Achievement/aBar1/check"));
			Assert.NotNull(Sitting.Find("Achievement/aBar29/check"));
			s.Run("tap ac1", "wait 1");
			Assert.Equal(coin + 500, s.Me.coin);
		}
	}

	[Fact]
	public void TouchingABarBelowItsThresholdGivesNothing()
	{
		using (Sitting s = new Sitting(Data + "1000\n"))
		{
			s.LogIn();
			s.Run("tap 5-btnAchieve", "wait 1");
			int coin = s.Me.coin;
			s.Run("tap ac2", "wait 1", "tap ac28", "wait 1");
			Assert.Equal(coin, s.Me.coin);
			Assert.Equal(0, s.Me.acClaimed[2] + s.Me.duClaimed[0]);
			Assert.Null(Sitting.Find("Achievement/aBar28/check"));

			// A server that fails the progress is asked again once a second, not every frame.
			s.Host.Server.Failing = new[] { "loaddistanceunlock_showcase" };
			s.Run("tap 0-btnHome", "wait 0.2", "tap 5-btnAchieve");
			Assert.InRange(s.RequestsIn(1.5f), 1, 2);
		}
	}
}
