// The scene set-ups, one for each scene the scripts load: only the objects the scripts look up by name,
// tag or collider name and those their public fields need. Art is a blank placeholder.
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		// Inspector values of widgets every scene uses.
		Kit.Sizes["CwwTextNum._num"] = 7;
		Kit.Sizes["CwwTextNumDigit._num"] = 2;
		Kit.Sizes["_comma"] = 2;
		Kit.Sizes["CwwNumSet.num"] = 10;
		Kit.Sizes["CwwNumSet.gnum"] = 10;
		Kit.Inspector[typeof(CwwTextNum)] = c => ((CwwTextNum)c).max = (int)Mathf.Pow(10, ((CwwTextNum)c)._num.Length);
		Kit.Inspector[typeof(CwwTextNumDigit)] = c => ((CwwTextNumDigit)c).max = (int)Mathf.Pow(10, ((CwwTextNumDigit)c)._num.Length);
		Kit.Inspector[typeof(CwwNumSet)] = c => ((CwwNumSet)c).Reset();   // no glyph shown before a number is set
		Kit.Inspector[typeof(CwwBtn0)] = c =>
		{
			((CwwBtn0)c)._shakeTime = 0.2f;
			((CwwBtn0)c)._shakeAmt = new Vector3(0.1f, 0.1f, 0.1f);
		};

		Engine.RegisterScene("Login", 0, Login);
		Engine.RegisterScene(CoreSceneManager.LoadMenu, 1, LoadMenu);
		Engine.RegisterScene(CoreSceneManager.SceneMenu, 2, NewMenu.Build);
		Engine.RegisterScene(CoreSceneManager.LoadPlay, 3, LoadPlay);
		Engine.RegisterScene(CoreSceneManager.ScenePlay, 4, ProtoPlay.Build);
		Engine.RegisterScene("Example", 5, Example);
		Engine.RegisterScene("TestLoading", 6, TestLoading);
		Engine.RegisterScene("Splash", 7, Splash);
	}

	// Build index 0: any touch signs in (btnFace is the button shown).
	static void Login()
	{
		Kit.Begin();
		Kit.Add<LogGuy>("+LogGuy");
		Kit.Camera("Main Camera", Vector3.zero, true);
		CwwLogin login = Kit.Add<CwwLogin>("Login");
		login.btnFace = Kit.Button("btnFace", login);
		login.btnTap = Kit.Button("btnTap", login);
		// Beside the sign-in, what the first scene starts: the frame rate, the intro movie, the ad and
		// analytics plug-ins.
		Kit.Attach<AppControl>(login.gameObject);
		Kit.Attach<PlayMovie>(login.gameObject);
		Kit.Attach<PelnetiaChartboost>(login.gameObject);
		Kit.Attach<PelnetiaTest>(login.gameObject);
		Kit.Finish();
	}

	static void LoadMenu()
	{
		Kit.Begin();
		LogGuy log = Kit.Add<LogGuy>("+LogGuy");
		Kit.Add<LoadMenu>("LoadMenu").Log = log;
		Kit.Finish();
	}

	static void LoadPlay()
	{
		Kit.Begin();
		Kit.Add<LogGuy>("+LogGuy");
		Kit.Add<LoadPlay>("LoadPlay");
		Kit.Finish();
	}

	// The storage plug-in's test scene and its samples.
	static void Example()
	{
		Kit.Begin();
		Kit.Add<TestCoroutines>("Coroutines");
		GameObject scaled = Kit.Make("ScaleObject");
		Kit.Attach<UniqueIdentifier>(scaled);
		Kit.Attach<ScaleObject>(scaled);
		Kit.Finish();
	}

	// The storage samples' loader: TestLoading keeps itself and loads "Example" after 0.3 s.
	static void TestLoading()
	{
		Kit.Begin();
		Kit.Add<TestLoading>("TestLoading");
		Kit.Finish();
	}

	// A pass-through scene: LoadLevel goes on to the login scene.
	static void Splash()
	{
		Kit.Begin();
		Kit.Add<LoadLevel>("LoadLevel").level = "Login";
		Kit.Finish();
	}
}
