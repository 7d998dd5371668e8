using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Start a race from the menu and drive it: lives, countdown, steering, road and zones, fuel, pickups.
public class RaceTests
{
	// From the menu's Start to the race scene's first frame; its player and game.
	static CwwPlrCtrl Start(Sitting s, out CwwGame game)
	{
		MenuTests.Enter(s);
		s.Run("wait 0.5", "tap Start");
		Assert.True(s.Until(() => Application.loadedLevelName == "ProtoPlay"));
		s.Host.Frame();
		game = Sitting.Find("[Game]").GetComponent<CwwGame>();
		return Sitting.Find("Actor/PlayerController").GetComponent<CwwPlrCtrl>();
	}

	// A touch that puts the car in lane x (-4 .. 4), below the HUD's buttons.
	static void Steer(Sitting s, float x)
	{
		s.Host.Touch(new Vector2((x + 5) / 10 * Screen.width, 0.55f * Screen.height));
	}

	// Steers for the lane that lane gives (or stays), out of any lane an enemy holds just ahead, until done.
	static bool Drive(Sitting s, CwwPlrCtrl p, Func<float?> lane, Func<bool> done, float seconds)
	{
		float end = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < end)
		{
			if (done()) return true;
			float z = p.GetPosition().z, x = p.GetPosition().x;
			Func<float, bool> free = l => !GameObject.FindGameObjectsWithTag("Enemy0").Any(e =>
				Mathf.Abs(e.transform.position.x - l) < 1.8f && e.transform.position.z > z - 2 && e.transform.position.z < z + 15);
			float want = lane() ?? x;
			if (!free(want)) want = new[] { -4f, -2f, 0f, 2f, 4f }.Where(free).OrderBy(l => Mathf.Abs(l - x)).DefaultIfEmpty(want).First();
			Steer(s, want);
		}
		return false;
	}

	// The lane of the nearest active object with that tag ahead of the car.
	static float? Ahead(CwwPlrCtrl p, string tag)
	{
		GameObject o = GameObject.FindGameObjectsWithTag(tag).Where(g => g.transform.position.z > p.GetPosition().z + 3)
			.OrderBy(g => g.transform.position.z).FirstOrDefault();
		return o != null ? o.transform.position.x : (float?)null;
	}

	[Fact]
	public void StartSpendsALifeLoadsTheRaceAndAfterTheCountdownTheCarDrivesWhereTheFingerIs()
	{
		Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", "1001:Ann,1002:Bob");
		try
		{
			using (Sitting s = new Sitting("player 1000 Player life=3 items=0,0,0,1,0,0\nplayer 1001 Ann distance=900\nplayer 1002 Bob distance=300\n"))
			{
				CwwGame game;
				CwwPlrCtrl p = Start(s, out game);
				Assert.Equal(2, s.Me.life);
				// LoadPlay's friend list, nearest first (the friend cars come in that order).
				Assert.Equal(new[] { "Bob", "Ann" }, CwwDatabank.friend.Select(f => f.name).ToArray());

				GameObject[] count = game._count321go.obj;
				Assert.True(s.Until(() => count[3].activeSelf));
				// The pre-race bumper (item 3) is spent and put on at "1".
				Assert.Equal(0, CoreSetting.item[3]);
				Assert.True(s.Until(() => count[1].activeSelf));
				Assert.True(s.Until(() => p._bumperCount == 1));
				Assert.True(s.Until(() => count[0].activeSelf));
				s.Run("hold 650 700 1");
				Assert.True(p.GetPosition().x > 3, "the car went right");

				float distance = game._data._distance, fuel = game._data._fuel;
				int score = int.Parse(Shown.Number(game._uiCtrl._score));
				s.Run("wait 1");
				Assert.True(game._data._distance > distance && game._data._fuel < fuel);
				Assert.True(int.Parse(Shown.Number(game._uiCtrl._score)) > score);

				// Zones in turn (their lengths from the inspector): passing one refuels, passing the sixth
				// starts the fever zone instead, and the next lap's first zone is as long as the first.
				float end = 0;
				for (int zone = 0; zone < 9; zone++)
				{
					end += game._zoneLength[zone % 7] * 100;
					game._data._distance = end - 20;
					game._data._fuel = 10;
					s.Host.Frame();
					Assert.True(game._data._fuel < 10, "zone " + zone + " not passed yet");
					game._data._distance = end + 1;
					s.Run("wait 0.05");
					Assert.Equal(zone % 7 == 5, p._car._striker.activeSelf);
					Assert.Equal(zone % 7 != 5, game._data._fuel > 20);
				}
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", null);
		}
	}

	// The friends' ranks failing on the server, the race loads without them.
	[Fact]
	public void DrivingOverARefuelPadCoinsAndAnItemBoxRefuelsPaysAndGivesASkill()
	{
		using (Sitting s = new Sitting("player 1000 Player\n"))
		{
			s.Host.Server.Failing = new[] { "loadbreakfriend" };
			CwwGame game;
			CwwPlrCtrl p = Start(s, out game);
			Assert.True(s.Until(() => p.GetState() == "Normal"));

			// The town's second block has a refuel pad in the middle lane, before the first zone ends.
			float fuel = game._data._fuel;
			Func<bool> refuelled = () => { bool up = game._data._fuel > fuel + 1; fuel = game._data._fuel; return up; };
			Assert.True(Drive(s, p, () => 0, refuelled, 15));
			Assert.True(game._data._distance < game._zoneLength[0] * 100);
			// The pad counts in the game's own pickup count, not in the zone count that starts Fever.
			Assert.Equal(0, game._data._fever);

			int coin = game._data._coin;
			Assert.True(Drive(s, p, () => Ahead(p, "ItemCoin"), () => game._data._coin >= coin + 5, 15));
			// The HUD shows them on its next frame.
			coin = game._data._coin;
			s.Host.Frame();
			Assert.Equal("" + coin, Shown.Number(game._uiCtrl._coin));

			// An item box's first pick is the striker, with its icon.
			Assert.True(Drive(s, p, () => Ahead(p, "ItemBox"), () => p._strikerTime > 0, 20));
			Assert.True(p._car._striker.activeSelf);
			Assert.True(game._skillIcon._icon[0].gameObject.activeSelf);
			// One box, one item for the achievements.
			Assert.Equal(1, game.itemC);
		}
	}

	[Fact]
	public void WithNoLivesLeftStartSpendsNothingAndStaysInTheMenu()
	{
		using (Sitting s = new Sitting("player 1000 Player life=0\n"))
		{
			MenuTests.Enter(s);
			s.Run("wait 0.5", "tap Start");
			// The server's answer, then the time the menu would take to leave.
			Assert.True(s.Until(() => CoreSetting.acceptInput));
			s.Run("wait 1");
			Assert.Equal("NewMenu", Application.loadedLevelName);
			Assert.Equal(0, s.Me.life);
		}
	}
}
