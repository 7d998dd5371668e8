// One sitting of the game as the example runs it: the server stand-in, a PlayerPrefs file of its own, the
// scenes as the example builds them, driven by the example's typed commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GameServerStub;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Sitting : IDisposable
{
	public readonly Host Host = new Host();
	public readonly string Prefs;
	readonly string data;

	// serverData: lines of the server's data file; prefs: PlayerPrefs the player's device holds already.
	public Sitting(string serverData = null, string prefsFile = null)
	{
		Statics.Restore();
		Prefs = prefsFile ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		PlayerPrefs.FilePath = Prefs;
		if (serverData != null)
		{
			data = Path.GetTempFileName();
			File.WriteAllText(data, serverData);
		}
		Environment.SetEnvironmentVariable("CWW_SERVER_DATA", data);
		// The same traffic, deals and prizes in every run.
		UnityEngine.Random.seed = 1;
		Host.Start();
	}

	// The signed-in account's state on the server.
	public Player Me { get { return Host.Server.Get("1000"); } }

	// Each command, then frames until no request waits for the server's answer (a busy machine answers slower).
	public void Run(params string[] commands)
	{
		foreach (string c in commands)
		{
			Host.Run(c);
			float end = Time.realtimeSinceStartup + 10;
			while (WWW.Pending > 0 && Time.realtimeSinceStartup < end)
			{
				Host.Frame();
				if (WWW.Pending == 0) Host.Frame();
			}
		}
	}

	// The requests the game makes in that many seconds.
	public int RequestsIn(float seconds)
	{
		int made = WWW.Made;
		Run("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
		return WWW.Made - made;
	}

	// From the login screen to the menu's home screen.
	public void LogIn()
	{
		Run("wait 2", "tap btnFace", "wait 6");
		Assert.Equal("NewMenu", Application.loadedLevelName);
	}

	// Frames until the condition holds, for at most that many seconds (a busy machine answers slower).
	public bool Until(Func<bool> condition, float seconds = 10)
	{
		float end = Time.realtimeSinceStartup + seconds;
		while (!condition() && Time.realtimeSinceStartup < end) Host.Frame();
		return condition();
	}

	public static GameObject Find(string path)
	{
		return GameObject.Find(path);
	}

	public void Dispose()
	{
		Host.Stop();
		Environment.SetEnvironmentVariable("CWW_SERVER_DATA", null);
		if (data != null) File.Delete(data);
		Assert.Equal(0, Engine.ExceptionCount);
	}
}

// The game's static state as a fresh process has it, put back before each sitting (a test process runs
// many sittings). The engine's and the server's own state are reset by the host.
static class Statics
{
	static List<KeyValuePair<FieldInfo, object>> initial;

	public static void Restore()
	{
		if (initial == null)
		{
			initial = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Assembly a in new[] { typeof(CwwGame).Assembly, typeof(FacebookCombo).Assembly })
				foreach (Type t in a.GetTypes())
				{
					if (t.ContainsGenericParameters || t.Namespace == "UnityEngine" || t.Namespace == "GameServerStub") continue;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) initial.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
				}
		}
		foreach (var f in initial) f.Key.SetValue(null, Copy(f.Value));
	}

	static object Copy(object v)
	{
		if (v is Array) return ((Array)v).Clone();
		if (v is IList || v is IDictionary) return Activator.CreateInstance(v.GetType(), v);
		return v;
	}
}
