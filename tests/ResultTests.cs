using System;
using UnityEngine;
using Xunit;

// The end of a race: out of fuel, the gem refuel offers, the result screen, posting the run, back to the menu.
public class ResultTests
{
	CwwGame game;
	CwwPlrCtrl player;

	// Logged in, racing past the countdown, with the coins a few pickups give (more if the car meets some).
	void Race(Sitting s)
	{
		s.LogIn();
		s.Run("tap Start");
		Assert.True(s.Until(() => Application.loadedLevelName == "ProtoPlay"));
		game = Sitting.Find("[Game]").GetComponent<CwwGame>();
		player = Sitting.Find("Actor/PlayerController").GetComponent<CwwPlrCtrl>();
		Assert.True(s.Until(() => player.GetState() == "Normal"));
		player.GotCoin(7);
	}

	// The tank kept empty (no pad on the way refills it) until the car is in that state; Dead: until the
	// result shows.
	bool Empty(Sitting s, string state)
	{
		return s.Until(() =>
		{
			game._data._fuel = 0;
			return state == "Dead" ? Sitting.Find("Result") != null : player.GetState() == state;
		}, 15);
	}

	static int Shown(CwwTextNum n)
	{
		return int.Parse(global::Shown.Number(n));
	}

	// gem1 refuels and the race goes on; the next time the gem5 offer is refused, the one gem spent having left
	// four. The result shows the run, with the distance goal it reached; next posts it and the menu shows it.
	[Fact]
	public void OutOfFuelAGemRefuelsThenTheResultIsPostedAndTheMenuHasTheCoins()
	{
		using (Sitting s = new Sitting("player 1000 Player gem=5 ac=4900\n", ShopTests.PastGuide()))
		{
			Race(s);
			int coin = s.Me.coin;
			Assert.True(Empty(s, "Dying"));
			s.Run("tap gem1");
			Assert.True(s.Until(() => player.GetState() == "Normal"));
			Assert.False(player._refuel0.activeSelf);
			Assert.True(Empty(s, "Dying"));
			s.Run("tap gem5");
			Assert.True(player._refuel1.activeSelf);
			Assert.Equal(1, CoreSetting.gemToLose);
			Assert.True(Empty(s, "Dead"));

			int won = game._data._coin;
			CwwTextNum[] result = Sitting.Find("Result").GetComponent<CwwResult>()._txt;
			Assert.Equal(won, Shown(result[0]));
			int distance = Shown(result[1]);
			Assert.Equal((int)game._data._distance, distance);
			int score = Shown(result[2]);
			Assert.Equal((int)(won * 10 + game._data._distance * 20) + game._data._score0, score);
			Assert.True(game.achievementAnimation.IsPlaying("acIn"));

			s.Run("tap result_button_next");
			Assert.True(s.Until(() => Application.loadedLevelName == "NewMenu"));
			s.Run("wait 0.5");
			Assert.Equal(coin + won, s.Me.coin);
			Assert.Equal(s.Me.coin, Shown(Kit.Roots.Find(t => t.name == "MoneyBar").GetComponent<VelvelinMenuMoneyBar>()._coinText));
			Assert.Equal(4, s.Me.gem);
			// The server counts the run's copies kept in doubles: a point either way.
			Assert.InRange(s.Me.bestScore, score - 1, score + 1);
			Assert.Equal(5000, s.Me.acProgress[0]);
			Assert.Equal(won, s.Me.acProgress[1]);
		}
	}

	// With no gem the offer refuses and the car stops; sharing the result adds half the coins to those posted.
	[Fact]
	public void SharingTheResultPostsItWithHalfTheCoinsMore()
	{
		using (Sitting s = new Sitting("player 1000 Player gem=0\n", ShopTests.PastGuide()))
		{
			Race(s);
			int coin = s.Me.coin;
			Assert.True(Empty(s, "Dying"));
			s.Run("tap gem1");
			Assert.True(Empty(s, "Dead"));
			Assert.Equal(0, CoreSetting.gemToLose);
			int won = game._data._coin;

			s.Run("tap Share_but");
			Assert.Equal("feed", FacebookCombo.Dialogs[FacebookCombo.Dialogs.Count - 1].Key);
			Assert.True(s.Until(() => Application.loadedLevelName == "NewMenu"));
			Assert.Equal(coin + won + won / 2, s.Me.coin);
			Assert.Equal(0, s.Me.gem);
		}
	}
}
