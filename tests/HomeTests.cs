using System;
using System.IO;
using GameServerStub;
using UnityEngine;
using Xunit;

// The home screen: daily reward, gifts, share, fan page, voice, lives and their refill timer.
public class HomeTests
{
	static CwwHomeSceneNew Home(Sitting s)
	{
		MenuTests.Enter(s);
		s.Run("wait 0.3");
		return (CwwHomeSceneNew)MenuTests.Screens()[0];
	}

	static int Active(GameObject[] objects)
	{
		return Array.FindAll(objects, o => o.activeSelf).Length;
	}

	// What a two-digit number widget shows.
	static string Digits(CwwTextNumDigit n)
	{
		string s = "";
		for (int i = n._num.Length - 1; i >= 0; i--)
			for (int k = 0; k < 10; k++)
				if (n._num[i].num[k].activeSelf || n._num[i].gnum[k].activeSelf) s += k;
		return s;
	}

	// Yesterday was the third day in a row: today is the fourth, and the server gives its reward.
	[Fact]
	public void TheDailyPopUpShowsTheDaysTheServerCounts()
	{
		using (Sitting s = new Sitting("player 1000 Player\n"))
		{
			Player me = s.Me;
			me.dailyStreak = 3;
			me.dailyLast = s.Host.Server.Now.Date.AddDays(-1);
			int key = me.key;
			CwwHomeSceneNew home = Home(s);
			Assert.True(home.daily.activeSelf);
			Assert.Equal(4, me.dailyStreak);
			Assert.Equal(key + Tables.DailyReward[3][1], me.key);
			for (int i = 0; i < 7; i++) Assert.Equal(i < 4, home.dailyCheck[i].activeSelf);
			s.Run("tap tapToCloseBtn");
			Assert.False(home.daily.activeSelf);
			s.Run("tap Daily_but");
			Assert.True(home.daily.activeSelf);
		}
	}

	// Each gift is shown by Lucy and leaves the server, and the wallet on screen has it, lives past six on the
	// lives bar (hidden in the shop and shown again); with none left, nothing is shown.
	[Fact]
	public void ReceivingGiftsShowsEachAndTakesThemFromTheServer()
	{
		using (Sitting s = new Sitting("player 1000 Player coin=100 life=5 gift=6:2 gift=9:2 gift=8:1000\n"))
		{
			Home(s);
			CwwLucy lucy = Sitting.Find("-lucy").GetComponent<CwwLucy>();
			int key = s.Me.key, coin = s.Me.coin;
			s.Run("tap 2-btnItemShop", "wait 0.2", "tap 0-btnHome", "wait 0.2");
			VelvelinMenuWheelBar bar = Sitting.Find("WheelBar").GetComponent<VelvelinMenuWheelBar>();
			GameObject sep = Sitting.Find("WheelBar/Timer").GetComponent<Timer>()._sep;
			bool blink = sep.activeSelf;
			s.Run("tap receive_gift", "wait 0.2");
			Assert.True(lucy._pop.activeSelf);
			Assert.Equal("You got item 8 x1000~", lucy._text.text);
			Assert.Empty(s.Me.gifts);
			Assert.Equal(key + 2, s.Me.key);
			Assert.Equal(coin + 1000, s.Me.coin);
			Assert.Equal(s.Me.coin.ToString(), Shown.Number(MenuTests.MoneyBar()._coinText));
			Assert.Equal(7, CoreSetting.life);
			s.Run("wait 0.3");
			Assert.Equal("1", Shown.Number(bar._text));
			Assert.True(bar._plusNum[0].activeSelf);
			Assert.True(s.Until(() => sep.activeSelf != blink, 1));
			s.Run("wait 2");
			Assert.False(lucy._pop.activeSelf);
			s.Run("tap receive_gift", "wait 0.2");
			Assert.False(lucy._pop.activeSelf);
		}
	}

	[Fact]
	public void SharingPostsThroughTheSignIn()
	{
		using (Sitting s = new Sitting())
		{
			Home(s);
			int shares = Facebook.Shares.Count;
			s.Run("tap post_but", "wait 0.2");
			Assert.Equal(shares + 1, Facebook.Shares.Count);
			Assert.StartsWith("Player is racing", Facebook.Shares[shares]);
		}
	}

	[Fact]
	public void TheFanPageButtonOpensTheFanPage()
	{
		using (Sitting s = new Sitting())
		{
			Home(s);
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				s.Run("tap Fanpage");
			}
			finally
			{
				Console.SetOut(console);
			}
			Assert.Contains("OpenURL: https://www.facebook.com/", output.ToString());
		}
	}

	// Three voices: 0 -> 1 -> 2 -> 0, each kept on the device.
	[Fact]
	public void TheVoiceButtonMovesToTheNextLanguage()
	{
		using (Sitting s = new Sitting())
		{
			CwwHomeSceneNew home = Home(s);
			Assert.True(home._voiceBtn[0].activeSelf);
			foreach (int lang in new[] { 1, 2, 0 })
			{
				s.Run("tap voice");
				Assert.Equal(1, Active(home._voiceBtn));
				Assert.True(home._voiceBtn[lang].activeSelf);
				Assert.Equal(lang, PlayerPrefs.GetInt("voiceLang"));
			}
		}
	}

	// Three lives of five, the next due 3 s after the menu asks: the timer counts down to it, then asks
	// again and shows the fourth life and the count to the fifth.
	[Fact]
	public void TheTimerCountsDownToTheNextLifeAndShowsIt()
	{
		using (Sitting s = new Sitting("player 1000 Player life=3\n"))
		{
			MenuTests.Enter(s);
			s.Me.lifeStamp = s.Host.Server.Now.AddSeconds(3 - Tables.LifeSeconds);
			s.Run("wait 0.5");
			Timer timer = Sitting.Find("WheelBar/Timer").GetComponent<Timer>();
			Assert.Equal(3, Active(timer.wheels));
			Assert.Equal("0", Shown.Number(timer._min));
			Assert.InRange(int.Parse(Digits(timer._sec)), 1, 2);
			Assert.True(s.Until(() => Active(timer.wheels) == 4, 6));
			s.Run("wait 0.2");
			Assert.Equal(4, s.Me.life);
			Assert.Equal("4", Shown.Number(timer._min));
		}
	}
}
