// "ProtoPlay", the race (notes: play-flow.md 1.2, 1.3, 4.1): [Game] with its road, pool and lane markers,
// Actor/PlayerController with the car prefabs, [Module] with every CwwModule, the PoolManager pools, the
// tagged pool members CwwPool collects, and the GUI: HUD, redFlash, refuel offers, pause menu and result.
// Objects are made in the order the Starts need: CwwRoadBlock (it builds the zone arrays) and the player
// (it makes the car) before CwwGame, whose Start reads both. Prefabs sit under the inactive "Prefabs".
using UnityEngine;

public static class ProtoPlay
{
	const int Cars = 16;
	const int Languages = 3;   // CoreSetting.voiceLang: the menu's three voice buttons
	const float Ahead = 150;   // z of the lane markers the spawners place things at

	static Camera gui;

	public static void Build()
	{
		Kit.Begin();
		Sizes();
		Kit.Share(Kit.Add<LogGuy>("+LogGuy"));
		gui = Kit.Camera("GUI Camera", new Vector3(200, 0, 0), false);
		// Far behind the HUD, so that rays from the screen's corners hit something (Anchor reads them).
		GameObject backdrop = Kit.Make("Backdrop", gui);
		backdrop.transform.localPosition = new Vector3(0, 0, 100);
		backdrop.AddComponent<Collider>().size = new Vector3(50, 50, 1);
		GameObject main = Kit.Make("Main Camera", Kit.Make("Camera"));
		main.transform.position = new Vector3(0, 6, -10);
		main.tag = "MainCamera";
		Kit.Cameras.Add(main.AddComponent<Camera>());
		Kit.Share(Kit.Add<Anchor>("Anchor"));

		Transform prefabs = Kit.Make("Prefabs").transform;
		prefabs.gameObject.SetActive(false);
		Kit.Roots.Add(PoolManager.Pools.Create("Blocks").transform);
		Kit.Roots.Add(PoolManager.Pools.Create("fxPool").transform);
		for (int i = 0; i < Languages; i++) PoolManager.Pools.Create("v" + i);

		GameObject game = Kit.Make("[Game]");
		Road(Kit.Share(Kit.Attach<CwwRoadBlock>(game)), prefabs);
		Kit.Share(Kit.Attach<CwwPlayData>(game));
		CwwPool pool = Kit.Share(Kit.Add<CwwPool>("Pool", game.transform));
		CwwPlrCtrl player = Player(prefabs);
		CwwGame cww = Kit.Share(Kit.Attach<CwwGame>(game));
		cww._spawner = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			cww._spawner[i] = Kit.Make("Lane" + i, game);
			cww._spawner[i].transform.position = new Vector3(i * 2 - 4, 0, Ahead);
		}
		cww._zoneLength = new float[] { Town, Tunnel, Desert, Snow, Tomb, Terminal, Fever };

		CwwModuleBreakFriend friend = Module(prefabs);
		Hud(player, friend);
		Members(pool);
		LineSpawner lines = Kit.Add<LineSpawner>("LineSpawner");
		lines._spawner0 = Kit.Make("_spawner0", lines);
		lines._spawner0.transform.position = new Vector3(-7, 0, Ahead);
		lines._spawner1 = Kit.Make("_spawner1", lines);
		lines._spawner1.transform.position = new Vector3(7, 0, Ahead);
		Sounds(prefabs);
		Behaviours(player);
		Kit.Finish();
	}

	static void Sizes()
	{
		Kit.Sizes["CwwModuleFx.hit"] = 2;
		Kit.Sizes["CwwModuleFx.wow"] = 4;
		Kit.Sizes["CwwStrikerFXCtrl._legacy"] = 1;
		Kit.Sizes["CwwStrikerFXCtrl._shuriken"] = 1;
		Kit.Sizes["VelvelinCar._botMeshIndex"] = 2;
		Kit.Sizes["VelvelinCar._carMeshIndex"] = 2;
		Kit.Sizes["VelvelinCar._wheelMeshIndex"] = 2;
		Kit.Sizes["CwwGuage._speedGuage"] = 10;
		Kit.Sizes["CwwScreenFxController._linePanic"] = 2;
		Kit.Sizes["CwwScreenFxController._fxSpeedCen"] = 4;
		Kit.Sizes["CwwScreenFxController._fxSpeedLeft"] = 3;
		Kit.Sizes["CwwScreenFxController._fxSpeedRight"] = 3;
		Kit.Sizes["CwwScreenFxController._emo"] = 3;
		Kit.Sizes["CwwScreenFxController._emob"] = 3;
		Kit.Sizes["CwwResult._txt"] = 3;
		Kit.Clips["VelvelinCar._carAnim"] = new[] { "Idle", "Hit", "Jump", "Hidin", "Hidout", "Transform", "TransformCar" };
		Kit.Clips["VelvelinCar._botAnim"] = new[] { "Idle", "Jump0", "Transform", "TransformCar" };
		Kit.Clips["CwwGame.achievementAnimation"] = new[] { "acIn", "acOut" };
		Kit.Clips["CwwEmt._anim"] = new[] { "emtR" };
	}

	// Blocks per zone, in the order CwwGame plays them; CwwGame._zoneLength gives the same counts.
	const int Town = 8, Tunnel = 4, Desert = 8, Snow = 8, Tomb = 5, Terminal = 3, Fever = 4;

	// The zones' block prefabs (zT: entrance, middle, exit; z3 at least 5, z4 at least 3), some with a refuel pad.
	static void Road(CwwRoadBlock road, Transform prefabs)
	{
		road.z1 = Blocks("town", 3, prefabs);
		road.zT = Blocks("tunnel", 3, prefabs);
		road.z2 = Blocks("desert", 2, prefabs);
		road.z3 = Blocks("snow", 5, prefabs);
		road.z4 = Blocks("tomb", 3, prefabs);
		road.z5 = Blocks("terminal", 1, prefabs);
		road.z7 = Blocks("fever", 2, prefabs);
		RefuelPad(road.z1[1], 0);
		RefuelPad(road.z2[1], -2);
		RefuelPad(road.z5[0], 2);
		road._zone1TownCount = Town;
		road._zone2TunnelCount = Tunnel;
		road._zone3DessertCount = Desert;
		road._zone4SnowCount = Snow;
		road._zone5TombCount = Tomb;
		road._zone6TerminalCount = Terminal;
		road._zone7FeverCount = Fever;
	}

	static Transform[] Blocks(string name, int n, Transform prefabs)
	{
		Transform[] blocks = new Transform[n];
		for (int i = 0; i < n; i++) blocks[i] = Kit.Make(name + i, prefabs).transform;
		return blocks;
	}

	static void RefuelPad(Transform block, float lane)
	{
		CwwRefuel pad = Kit.Add<CwwRefuel>("refuel", block);
		pad.transform.localPosition = new Vector3(lane, 0, 50);
		Trigger(pad, new Vector3(2, 0.2f, 4));
	}

	// The player and the car prefab it instantiates (one prefab for every car id).
	static CwwPlrCtrl Player(Transform prefabs)
	{
		GameObject actor = Kit.Make("Actor");
		CwwPlrCtrl player = Kit.Share(Kit.Add<CwwPlrCtrl>("PlayerController", actor.transform));
		VelvelinCar car = Kit.Share(Car(prefabs));
		player._cars = new GameObject[Cars];
		for (int i = 0; i < Cars; i++) player._cars[i] = car.gameObject;
		player._headDir = Kit.Make("headDir", actor);
		player._lookerScript = Kit.Add<CwwLooker>("looker", actor.transform);
		player._lookerScript._target = player._headDir.transform;
		player._looker = player._lookerScript.gameObject;
		player._jointPos = Kit.Add<DynamicParent>("jointPos", actor.transform);
		player._fxStriker = Kit.Add<CwwStrikerFXCtrl>("fxStriker", player);
		player._fxMagnet = Animated("fxMagnet", player, "Magnet Animation");
		player._fxInvisible = Kit.Make("fxInvisible", player);
		player._fxForceShield = Kit.Make("fxForceShield", player);
		// The near-miss sensor, wider than the car.
		Trigger(Kit.Make("fondue", player), new Vector3(4, 1, 4));
		// LookAhead's reach (from the car's centre); below the body's half length, so that it backs up the
		// body's trigger rather than hitting the same enemy again on the same frame.
		player._frontThreshold = 1f;
		return player;
	}

	static VelvelinCar Car(Transform prefabs)
	{
		VelvelinCar car = Kit.Add<VelvelinCar>("car", prefabs);
		car._joint = car._jointCar = Kit.Make("joint", car);
		GameObject body = Kit.Make("body", car._joint);
		body.tag = "Player";
		Trigger(body, new Vector3(1.6f, 1, 3));
		car._mesh = new[] { Kit.Make("mesh0", car._joint), Kit.Make("mesh1", car._joint) };
		foreach (GameObject mesh in car._mesh) mesh.AddComponent<Renderer>();
		car._fxHitCoinPos = Kit.Make("fxHitCoinPos", car._joint).transform;
		car._fxStrikerPos = Kit.Make("fxStrikerPos", car._joint).transform;
		car._jointBot = Kit.Make("jointBot", car);
		car._striker = Kit.Make("Striker", car);
		Trigger(car._striker, new Vector3(2.4f, 1.2f, 4));
		car._striker.SetActive(false);
		CwwShadow shadow = Kit.Add<CwwShadow>("shadow", car);
		shadow._joint = car._joint;
		car._shadow = shadow.gameObject;
		car._fxBumper = Animated("fxBumper", car, "bump0", "bump1");
		car._fxBuffalo = Kit.Make("fxBuffalo", car);
		return car;
	}

	// [Module]: every CwwModule, in the order CwwGame.Start initialises them.
	static CwwModuleBreakFriend Module(Transform prefabs)
	{
		GameObject module = Kit.Make("[Module]");
		CwwModuleBreakFriend friend = Kit.Share(Kit.Attach<CwwModuleBreakFriend>(module));
		friend.prefAnchor = Kit.Make("faceAnchor", prefabs).transform;
		Kit.Make("face02", friend.prefAnchor).AddComponent<Renderer>();
		Kit.Share(Kit.Attach<CwwModuleFx>(module));
		CwwModuleEn3Ctrl en3 = Kit.Share(Kit.Attach<CwwModuleEn3Ctrl>(module));
		CwwEnemy3 hazard = Kit.Add<CwwEnemy3>("Enemy3", prefabs);
		Trigger(hazard, new Vector3(1.6f, 1.2f, 3));
		Kit.Make("trail", hazard).AddComponent<ParticleSystem>();
		en3.prefab = hazard.transform;
		Kit.Share(Kit.Attach<CwwComboSystem>(module));
		return friend;
	}

	// The GUI in front of the GUI camera. The pause button is the first tappable, in the top-left corner
	// where the player's PauseHandler takes a touch; the other buttons sit below the top fifth of the
	// screen, which the refuel offers and the result screen ignore.
	static void Hud(CwwPlrCtrl player, CwwModuleBreakFriend friend)
	{
		Transform hud = Kit.Make("HUD", gui).transform;
		CwwBtnPause pause = Kit.Share(Kit.Attach<CwwBtnPause>(Kit.Tappable("btnPause", hud)));
		player._btPause = pause;
		player._hidableUI = Kit.Make("Skills", hud);
		player._btTurbo = Kit.Attach<CwwBtnTurbo>(TappableAt("btnTurbo", player._hidableUI.transform, 0.85f, 0.35f));
		player._btForce = Kit.Attach<CwwBtnForce>(TappableAt("btnForce", player._hidableUI.transform, 0.85f, 0.25f));
		player._btBuffalo = Kit.Attach<CwwBtnBuffalo>(TappableAt("btnBuffalo", player._hidableUI.transform, 0.85f, 0.15f));

		CwwPlayUIController ui = Kit.Share(Kit.Add<CwwPlayUIController>("PlayUI", hud));
		ui.loader = Kit.Make("Loader", hud);
		ui.loader.AddComponent<TextMesh>();
		ui.loader.SetActive(false);
		Kit.Add<CwwGuage>("Guage", hud);
		Kit.Share(Kit.Add<CwwComboNum>("ComboNum", hud));

		CwwSkillIcon skills = Kit.Share(Kit.Add<CwwSkillIcon>("SkillIcon", hud));
		skills._icon = new Transform[9];
		for (int i = 0; i < skills._icon.Length; i++)
		{
			skills._icon[i] = Kit.Make("icon" + i, skills).transform;
			skills._icon[i].gameObject.AddComponent<Renderer>();
		}

		CwwCount321Go count = Kit.Share(Kit.Add<CwwCount321Go>("Count321Go", hud));
		count.obj = new[] { Kit.Make("GO", count), Kit.Make("1", count), Kit.Make("2", count), Kit.Make("3", count) };

		CwwScreenFxController fx = Kit.Share(Kit.Add<CwwScreenFxController>("ScreenFx", hud));
		fx._skillNotice = new GameObject[7];
		for (int i = 0; i < fx._skillNotice.Length; i++) fx._skillNotice[i] = Animated("skillNotice" + i, fx, "skillNotice");
		fx._face = Animated("face", fx, "MoveIn");
		friend.fxBreakFriend = Animated("fxBreakFriend", hud, "skillNotice");
		friend.fxBreakFriend.SetActive(false);

		Kit.Share(Kit.Add<CwwRedFlash>("redFlash", hud)).gameObject.AddComponent<Renderer>();

		player._refuel0 = Kit.Make("refuel0", hud);
		ButtonAt("gem1", player._refuel0.transform, 0.35f, 0.5f);
		player._refuel0.SetActive(false);
		player._refuel1 = Kit.Make("refuel1", hud);
		ButtonAt("gem5", player._refuel1.transform, 0.65f, 0.5f);
		player._refuel1.SetActive(false);

		CwwPauseMenu menu = Kit.Add<CwwPauseMenu>("PauseMenu", hud);
		Kit.Attach<CwwPauseMenuResume>(TappableAt("_btn0Resume", menu, 0.5f, 0.6f));
		ButtonAt("_btn1Item", menu, 0.5f, 0.5f);
		Kit.Attach<CwwPauseMenuHome>(TappableAt("_btn2Home", menu, 0.5f, 0.4f));
		menu.gameObject.SetActive(false);
		pause._pauseMenu = menu.gameObject;

		ui._result = Kit.Add<CwwResult>("Result", hud);
		// On the layer the result screen's ray looks at (mask 1 << 27).
		ButtonAt("result_button_next", ui._result, 0.7f, 0.3f).layer = 27;
		ButtonAt("Share_but", ui._result, 0.3f, 0.3f).layer = 27;
		ui._result.gameObject.SetActive(false);
	}

	// What CwwPool collects by tag (active at load, each under [Game]/Pool so that a collider has a
	// parent), and the turbo pads it takes from the inspector.
	static void Members(CwwPool pool)
	{
		for (int i = 0; i < 12; i++)
		{
			// Eight cars of traffic, four for friends' cars.
			CwwEnemy0 enemy = i < 8 ? Member<CwwEnemy0>("Enemy0", i, pool) : Member<CwwEnemy0>("EnemyF", i - 8, pool);
			Animation anim = enemy.gameObject.AddComponent<Animation>();
			foreach (string clip in new[] { "Idle", "MidLeft", "MidRight", "Hit" }) anim.AddClip(clip, 1f);
			CwwTrigger mesh = Kit.Add<CwwTrigger>("mesh", enemy);
			mesh._en = enemy;
			Trigger(mesh, new Vector3(1.6f, 1.2f, 3));
		}
		for (int i = 0; i < 20; i++) Coin("ItemCoin", i, 1, pool);
		for (int i = 0; i < 3; i++) Coin("ItemGold", i, 10, pool);
		for (int i = 0; i < 3; i++)
		{
			CwwItemBox box = Member<CwwItemBox>("ItemBox", i, pool);
			// It floats 2 up: a box around it reaching down to the car.
			Trigger(box, new Vector3(1.5f, 3, 1.5f)).center = Vector3.zero;
			box._action = new[] { "Striker", "Magnet", "Hiding", "Invisible", "Bumper" };
			box._count = new int[5];
			box._chance = new[] { 0.45f, 0.08f, 0.15f, 0.25f, 0.07f };
		}
		for (int i = 0; i < 5; i++) Member<CwwCoinFXController>("FxHitCoin", i, pool);
		for (int i = 0; i < 10; i++)
		{
			Member<CwwFastLineFxCtrl>("FxFastLine0", i, pool);
			Member<CwwFastLineFxCtrl>("FxFastLine1", i, pool);
		}
		foreach (string emote in new[] { "EmtAiya", "EmtWow", "EmtWow1", "EmtYoo" })
			for (int i = 0; i < 2; i++) Member<CwwEmt>(emote, i, pool);
		// Active at load: each pad's own Start turns it off until the turbo spawner places it.
		pool.Turbo = new GameObject[3];
		for (int i = 0; i < pool.Turbo.Length; i++)
		{
			CwwTurbo turbo = Kit.Add<CwwTurbo>("Turbo" + i, pool);
			Trigger(turbo, new Vector3(2, 0.2f, 4));
			pool.Turbo[i] = turbo.gameObject;
		}
	}

	static T Member<T>(string tag, int i, CwwPool pool) where T : Component
	{
		T c = Kit.Add<T>(tag + "_" + i, pool);
		c.tag = tag;
		return c;
	}

	static void Coin(string tag, int i, int amount, CwwPool pool)
	{
		CwwItemCoin coin = Member<CwwItemCoin>(tag, i, pool);
		coin._amount = amount;
		Trigger(coin, Vector3.one);
	}

	// Sounds: an AudioSource with a clip for every sound id; voices as PoolManager prefabs, one per
	// language, that the voice objects spawn from the pools v0, v1, ...
	static void Sounds(Transform prefabs)
	{
		CwwSfxPool sfx = Kit.Share(Kit.Add<CwwSfxPool>("SfxPool"));
		sfx._sfx = new GameObject[37];
		for (int i = 0; i < sfx._sfx.Length; i++) sfx._sfx[i] = Sound("sfx" + i, sfx);
		sfx._striker = Sound("_striker", sfx);
		sfx._turbo = Sound("_turbo", sfx);

		CwwVoicePool voices = Kit.Share(Kit.Add<CwwVoicePool>("VoicePool"));
		voices.voice = new VoicesObject[17];
		for (int i = 0; i < voices.voice.Length; i++) voices.voice[i] = Voice("voice" + i, voices, prefabs);
		voices.hitMe = Voice("hitMe", voices, prefabs);

		CwwWowSet wows = Kit.Share(Kit.Add<CwwWowSet>("WowSet"));
		wows.wow = new VoicesObject[21];
		for (int i = 0; i < wows.wow.Length; i++) wows.wow[i] = Voice("wow" + i, wows, prefabs);
		wows.huh = new VoicesObject[7];
		for (int i = 0; i < wows.huh.Length; i++) wows.huh[i] = Voice("huh" + i, wows, prefabs);
	}

	static GameObject Sound(string name, Component parent)
	{
		GameObject go = Kit.Make(name, parent);
		go.AddComponent<AudioSource>().clip = new AudioClip { length = 1f };
		return go;
	}

	static VoicesObject Voice(string name, Component parent, Transform prefabs)
	{
		VoicesObject voice = Kit.Add<VoicesObject>(name, parent);
		voice.voice = new Transform[Languages];
		for (int i = 0; i < Languages; i++)
		{
			GameObject clip = Sound(name + "_v" + i, prefabs);
			Kit.Attach<SoundLife>(clip);
			voice.voice[i] = clip.transform;
		}
		return voice;
	}

	// A trigger box (Unity's BoxCollider with isTrigger) on the object, its centre half its height up.
	static Collider Trigger(Component c, Vector3 size) { return Trigger(c.gameObject, size); }

	static Collider Trigger(GameObject go, Vector3 size)
	{
		Collider col = go.AddComponent<Collider>();
		col.isTrigger = true;
		col.size = size;
		col.center = new Vector3(0, size.y / 2, 0);
		return col;
	}

	// An object with placeholder clips of those names (for GameObject fields the scripts animate).
	static GameObject Animated(string name, Component parent, params string[] clips)
	{
		GameObject go = Kit.Make(name, parent);
		Animation anim = go.AddComponent<Animation>();
		foreach (string clip in clips) anim.AddClip(clip, 1f);
		return go;
	}

	// A tappable at a point of the GUI camera's view given as fractions of the screen (0, 0 the bottom
	// left), rather than in the next cell of Kit's grid.
	static GameObject TappableAt(string name, Component parent, float x, float y)
	{
		GameObject go = Kit.Tappable(name, parent);
		float h = gui.orthographicSize * 2, w = h * Screen.width / Screen.height;
		go.transform.position = gui.transform.TransformPoint(new Vector3((x - 0.5f) * w, (y - 0.5f) * h, 5));
		return go;
	}

	static GameObject ButtonAt(string name, Component parent, float x, float y)
	{
		GameObject go = TappableAt(name, parent, x, y);
		Kit.Attach<CwwBtn0>(go);
		return go;
	}

	// Small behaviours that no script names: a sound whose pitch follows the time scale (with the pooled
	// player that nothing starts), a turning follower of the car's joint kept above the road, a follower
	// of whichever of the car's two forms is shown, a notice facing the camera that hides after 3 s, and
	// one hidden at start.
	static void Behaviours(CwwPlrCtrl player)
	{
		GameObject sound = Kit.Make("Sound");
		sound.AddComponent<AudioSource>();
		Kit.Attach<SoundScale>(sound);
		Kit.Attach<AudioCtrl>(sound);
		ClampY follower = Kit.Add<ClampY>("follower");
		follower._target = player._jointPos.gameObject;
		Kit.Attach<ClampY0>(follower.gameObject)._target = follower._target;
		Kit.Attach<CwwRotor>(follower.gameObject).speed = new Vector3(0, 90, 0);
		Kit.Attach<CwwMover>(follower.gameObject);
		VelvelinCar car = player._cars[0].GetComponent<VelvelinCar>();
		DynamicParents form = Kit.Add<DynamicParents>("form", car);
		form._parent = new[] { car._jointCar, car._jointBot };
		form._targetScale = car.gameObject;
		GameObject notice = Kit.Make("notice");
		Kit.Attach<Lookat>(notice);
		Kit.Attach<DisableAfter>(notice);
		Kit.Attach<DisableOnStart>(Kit.Make("hidden"));
	}
}
