using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Traffic in a race: striking cars for combos, near misses, hits and shields, friends' cars and the
// roadside hazard. The tests steer into (or beside) the cars and hazards as they come.
public class TrafficTests
{
	// With the striker on from the start (item 0), a car met is killed and swerves, the combo shows and,
	// with no kill for 3 s, fills into the score; later a car passing close beside raises the combo with an emote.
	[Fact]
	public void StrikingACarRaisesTheComboThatFillsIntoTheScoreAndANearMissRaisesItWithAnEmote()
	{
		using (Sitting s = new Sitting("player 1000 Player items=1,0,0,0,0,0\n"))
		{
			Race(s);
			CwwGame game = Game();
			CwwPlrCtrl player = Player();
			Assert.True(player._strikerTime > 0);
			CwwEnemy0 car = Coming(s);
			Assert.True(Drive(s, X(car), () => car.animation.IsPlaying("MidLeft") || car.animation.IsPlaying("MidRight")));
			int combo = game._comboNum.comboVal;
			Assert.True(combo > 0);
			Assert.Equal("" + combo, Shown.Number(game._comboNum._num));
			Assert.True(player._hitTime <= 0);
			Assert.Equal(0, game._data._score0);
			Assert.True(s.Until(() => game._comboNum.comboVal == 0 && player._strikerTime <= 0, 20));
			Assert.True(game._data._score0 >= combo);

			car = Coming(s);
			int lane = X(car) < 0 ? 1 : -1;
			Assert.True(Drive(s, X(car) + 2 * lane, () => Z(car) < Z(player) - 6 || Emotes() > 0));
			Assert.True(Emotes() > 0);
			Assert.True(game._comboSys.realCombo > 0);

			// Strikes 0.4 s apart are voiced (a voice blocks the next for 0.33 s here): the fourth voice in a row
			// starts the voices again and the combo goes on counting.
			int real = game._comboSys.realCombo;
			for (int i = 0; i < 5; i++) { game._comboNum.Bung(100); s.Run("wait 0.4"); }
			Assert.True(game._comboSys.realCombo >= real + 5);
		}
	}

	// A bumper (item 3) takes the first car met, which it kills; the next car met costs 2 fuel and speed,
	// flashes red and bounces the car back. The hit's effect goes back to its pool.
	[Fact]
	public void ABumperTakesOneHitThenAHitCostsFuelAndSpeed()
	{
		using (Sitting s = new Sitting("player 1000 Player items=0,0,0,1,0,0\n"))
		{
			Race(s);
			CwwGame game = Game();
			CwwPlrCtrl player = Player();
			Assert.Equal(1, player._bumperCount);
			Assert.True(player._car._fxBumper.activeSelf);
			float fuel = game._data._fuel, step = 0;
			Assert.True(Drive(s, X(Coming(s)), () =>
			{
				step = Math.Max(step, fuel - game._data._fuel);
				fuel = game._data._fuel;
				return player._bumperCount == 0;
			}));
			Assert.False(player._car._fxBumper.activeSelf);
			Assert.True(step < 1);
			Assert.True(game._comboNum.comboVal > 0);

			float speed = 0;
			bool hit = false;
			Func<bool> track = () =>
			{
				if (hit) return true;
				step = fuel - game._data._fuel;
				fuel = game._data._fuel;
				hit = player._hitTime > 0;
				if (!hit) speed = player._normalSpeed;
				return hit;
			};
			CwwEnemy0 car = Coming(s, track);
			Assert.True(hit || Drive(s, X(car), track));
			Assert.InRange(step, 2f, 2.1f);
			Assert.True(player._normalSpeed < speed);
			Assert.True(player._bounceAmt.z < 0);
			Color flash = game._redFlash.renderer.material.color;
			Assert.Equal(0.5f, flash.r);
			Assert.True(flash.a > 0);

			Transform fx = Pooled("fxPool").Single(t => t.name.StartsWith("hit"));
			Assert.True(s.Until(() => !fx.gameObject.activeSelf, 3));
		}
	}

	// Ann and Bob play: Ann's car comes first (at distance 1), with her face; breaking it gives a combo of
	// 10000 x 0.1 per combo step, the banner and the slow motion. Bob's car comes only after 150 of road.
	[Fact]
	public void FriendsCarsComeAtTheirDistancesAndBreakingOneGivesTheBigCombo()
	{
		Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", "1001:Ann,1002:Bob");
		try
		{
			using (Sitting s = new Sitting("player 1000 Player\nplayer 1001 Ann distance=1\nplayer 1002 Bob distance=150\n"))
			{
				Race(s);
				CwwGame game = Game();
				CwwEnemy0 ann = null;
				Assert.True(s.Until(() => (ann = Cars().SingleOrDefault(Friend)) != null));
				// From the pool's friends' cars, not the traffic's.
				Assert.Equal("EnemyF", ann.tag);
				Assert.True(ann.transform.Find("mesh/faceAnchor(Clone)").gameObject.activeSelf);
				Assert.True(Drive(s, X(ann), () => game._friend.fxBreakFriend.activeSelf));
				Assert.Equal(0.03f, Time.timeScale);
				Assert.True(game._comboNum.comboVal >= 1000);
				Assert.True(s.Until(() => Time.timeScale == 1));

				Assert.True(s.Until(() => Cars().Any(c => c != ann && Friend(c)), 20));
				Assert.True(game._data._distance >= 50 + 150);
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", null);
		}
	}

	// The hazard comes every 100 of road here (2000 in the scene). With the buffalo shield (item 4) each
	// hazard met spends a charge; without it, one costs 10 fuel and flashes red.
	[Fact]
	public void TheHazardSpendsABuffaloChargeOrCostsTenFuel()
	{
		using (Sitting s = new Sitting("player 1000 Player items=0,0,0,0,1,0\n"))
		{
			Race(s, () => Sitting.Find("[Module]").GetComponent<CwwModuleEn3Ctrl>().interval = 100);
			CwwGame game = Game();
			CwwPlrCtrl player = Player();
			Assert.Equal(3, player._buffaloCount);
			// The largest fuel drop in one frame, in frames begun with a buffalo charge left and in the others
			// (cars met on the way spend charges too).
			float fuel = game._data._fuel, shielded = 0, bare = 0;
			int charges = 3;
			Func<bool> track = () =>
			{
				float drop = fuel - game._data._fuel;
				if (charges > 0) shielded = Math.Max(shielded, drop);
				else bare = Math.Max(bare, drop);
				fuel = game._data._fuel;
				charges = player._buffaloCount;
				return false;
			};
			for (int i = 0; player._buffaloCount > 0; i++)
			{
				Assert.True(i < 6);
				Meet(s, track);
			}
			Assert.True(shielded < 10);
			Assert.True(s.Until(() => !player._car._fxBuffalo.activeSelf, 1));

			bare = 0;
			Meet(s, track);
			Assert.InRange(bare, 10f, 10.1f);
			Assert.Equal(0.5f, game._redFlash.renderer.material.color.r);
		}
	}

	// Steers into the lane of the next hazard and drives until it has passed.
	static void Meet(Sitting s, Func<bool> track)
	{
		CwwEnemy3 hazard = null;
		Assert.True(s.Until(() => track() || (hazard = Pooled("fxPool").Select(t => t.GetComponent<CwwEnemy3>())
			.Where(h => h != null && h.gameObject.activeSelf && Z(h) > Z(Player()) + 30).OrderBy(Z).FirstOrDefault()) != null));
		Assert.True(Drive(s, X(hazard), () => track() || Z(hazard) < Z(Player()) - 3));
	}

	// A race from the menu, past its countdown; set, if given, changes the scene once it is loaded.
	static void Race(Sitting s, Action set = null)
	{
		s.LogIn();
		s.Run("tap Start");
		Assert.True(s.Until(() => Application.loadedLevelName == "ProtoPlay"));
		if (set != null) set();
		Assert.True(s.Until(() => Player().GetState() == "Normal"));
	}

	static CwwGame Game() { return Sitting.Find("[Game]").GetComponent<CwwGame>(); }

	static CwwPlrCtrl Player() { return Sitting.Find("Actor/PlayerController").GetComponent<CwwPlrCtrl>(); }

	static Transform[] Pooled(string pool) { return Sitting.Find(pool).transform.Cast<Transform>().ToArray(); }

	static CwwEnemy0[] Cars()
	{
		return Pooled("[Game]/Pool").Select(t => t.GetComponent<CwwEnemy0>()).Where(c => c != null && c.gameObject.activeSelf).ToArray();
	}

	static bool Friend(CwwEnemy0 car) { return car.transform.Find("mesh").GetComponent<CwwTrigger>().isFriend; }

	// The nearest car still well ahead; track, if given, sees each frame and may end the wait.
	static CwwEnemy0 Coming(Sitting s, Func<bool> track = null)
	{
		CwwEnemy0 car = null;
		Assert.True(s.Until(() => track != null && track() || (car = Cars().Where(c => Z(c) > Z(Player()) + 30).OrderBy(Z).FirstOrDefault()) != null));
		return car;
	}

	static int Emotes()
	{
		return new[] { "EmtAiya", "EmtWow1", "EmtYoo" }.Sum(tag => GameObject.FindGameObjectsWithTag(tag).Length);
	}

	static float X(Component c) { return c.transform.position.x; }

	static float Z(Component c) { return c.transform.position.z; }

	// Frames until done holds (done sees each), the first with a finger put down on the screen over that
	// lane position: the player steers to where the finger is.
	static bool Drive(Sitting s, float x, Func<bool> done)
	{
		Engine.SetTouches(new Touch(0, new Vector2((x + 5) / 10 * Screen.width, Screen.height * 0.6f), Vector2.zero, TouchPhase.Began));
		return s.Until(done);
	}
}
