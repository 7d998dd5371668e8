// The host's loop: starts the server stand-in, loads scene 0 and runs typed commands, each running the
// frames it needs; frames run only inside commands, each taking its real time (1/targetFrameRate), as
// the server's answers do. Program.Main and the tests drive the game through it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Diagnostics;
using System.IO;
using System.Threading;
using GameServerStub;
using UnityEngine;

public class Host
{
	public const string Commands = "tap NAME | touch X Y | swipe X0 Y0 X1 Y1 | hold X Y SECONDS | wait SECONDS | show | load NAME | quit";

	public GameServer Server { get; private set; }

	readonly Stopwatch clock = Stopwatch.StartNew();

	// A clean engine, the server stand-in on a free loopback port, the version-check setting pointed
	// at it, scene 0 loaded.
	public void Start()
	{
		Engine.Reset();
		Server = new GameServer();
		CwwLib.Cww.versioncheckerurl = Server.Start();
		Scenes.Register();
		Engine.LoadFirstScene();
	}

	// The game quits: Unity writes PlayerPrefs to disk then.
	public void Stop()
	{
		PlayerPrefs.Save();
		Server.Stop();
	}

	// Runs the commands one a line until quit or the end of input.
	public void RunScript(TextReader input)
	{
		string line;
		while ((line = input.ReadLine()) != null && Run(line)) { }
	}

	// Runs one command; false at quit.
	public bool Run(string command)
	{
		string[] a = command.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return true;
		Console.WriteLine("> " + command.Trim());
		float[] n = Numbers(a);
		switch (a[0])
		{
			case "tap" when a.Length > 1: Tap(command.Trim().Substring(3).Trim()); break;
			case "touch" when n.Length == 2: Touch(new Vector2(n[0], n[1])); break;
			case "swipe" when n.Length == 4: Swipe(new Vector2(n[0], n[1]), new Vector2(n[2], n[3])); break;
			case "hold" when n.Length == 3: Hold(new Vector2(n[0], n[1]), n[2]); break;
			case "wait" when n.Length == 1: Wait(n[0]); break;
			case "show": Show(); break;
			case "load" when a.Length == 2: Application.LoadLevel(a[1]); Frame(); break;
			case "quit": return false;
			default: Console.WriteLine("commands: " + Commands); break;
		}
		return true;
	}

	// The numbers after the command's word; none if one of them is not a number.
	static float[] Numbers(string[] a)
	{
		float[] n = new float[a.Length - 1];
		for (int i = 1; i < a.Length; i++)
			if (!float.TryParse(a[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i - 1])) return new float[0];
		return n;
	}

	// Frames for that many seconds, at the frame rate the game set.
	public void Wait(float seconds)
	{
		float end = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < end - 0.0001f) Frame();
	}

	// One frame, and what is left of its time spent waiting.
	public void Frame()
	{
		double start = clock.Elapsed.TotalSeconds;
		float before = Time.realtimeSinceStartup;
		Engine.Frame();
		double left = start + (Time.realtimeSinceStartup - before) - clock.Elapsed.TotalSeconds;
		if (left > 0) Thread.Sleep(TimeSpan.FromSeconds(left));
	}

	void Frame(Vector2 at, Vector2 delta, TouchPhase phase)
	{
		Engine.SetTouches(new UnityEngine.Touch(0, at, delta, phase));
		Frame();
	}

	// A touch that begins and ends at one point, then a few frames for what it started.
	public void Touch(Vector2 at)
	{
		Frame(at, Vector2.zero, TouchPhase.Began);
		Frame(at, Vector2.zero, TouchPhase.Ended);
		Wait(0.1f);
	}

	// A finger moved from one point to another over about 0.3 s.
	public void Swipe(Vector2 from, Vector2 to)
	{
		const int moves = 16;
		Vector2 step = (to - from) / moves;
		Frame(from, Vector2.zero, TouchPhase.Began);
		for (int i = 1; i <= moves; i++) Frame(from + step * i, step, TouchPhase.Moved);
		Frame(to, Vector2.zero, TouchPhase.Ended);
		Wait(0.1f);
	}

	// A finger kept still on a point for that many seconds.
	public void Hold(Vector2 at, float seconds)
	{
		Frame(at, Vector2.zero, TouchPhase.Began);
		float end = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < end - 0.0001f) Frame(at, Vector2.zero, TouchPhase.Stationary);
		Frame(at, Vector2.zero, TouchPhase.Ended);
		Wait(0.1f);
	}

	// A touch on the active collider of that name, at the point where a camera sees it first (the
	// scripts raycast with different cameras).
	public void Tap(string name)
	{
		Collider c = Find(name);
		if (c == null)
		{
			Console.WriteLine("tap: no active collider named " + name);
			return;
		}
		foreach (Camera cam in Kit.Cameras)
		{
			if (cam == null || !cam.enabled || !cam.gameObject.activeInHierarchy) continue;
			Vector3 p = cam.WorldToScreenPoint(c.bounds.center);
			RaycastHit hit;
			if (p.z > 0 && Physics.Raycast(cam.ScreenPointToRay(p), out hit) && hit.collider == c)
			{
				Touch(new Vector2(p.x, p.y));
				return;
			}
		}
		Console.WriteLine("tap: no camera sees " + name + " uncovered");
	}

	static Collider Find(string name)
	{
		foreach (Transform root in Kit.Roots)
		{
			Collider c = Find(root, name);
			if (c != null) return c;
		}
		GameObject go = GameObject.Find(name);
		return go == null ? null : go.GetComponent<Collider>();
	}

	static Collider Find(Transform t, string name)
	{
		if (t == null || !t.gameObject.activeInHierarchy) return null;
		Collider c = t.GetComponent<Collider>();
		if (t.name == name && c != null && c.enabled) return c;
		foreach (Transform child in t)
		{
			c = Find(child, name);
			if (c != null) return c;
		}
		return null;
	}

	// The scene and its active objects, one a line, children indented: a TextMesh's text, the number a
	// text-num shows, and [tap] on those with a collider. Plain siblings numbered in a row (wheels0,
	// wheels1, ...) share a line (wheels0-4).
	public void Show()
	{
		Console.WriteLine("scene " + Application.loadedLevelName + " at " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
		foreach (Transform root in Kit.Roots) if (root != null && root.gameObject.activeSelf) Show(root, "  ");
	}

	static void Show(Transform t, string indent)
	{
		string line = indent + t.name;
		TextMesh text = t.GetComponent<TextMesh>();
		if (text != null) line += " \"" + text.text.Replace("\n", "\\n") + "\"";
		string number = Number(t);
		if (number != null) line += " = " + number;
		Collider c = t.GetComponent<Collider>();
		if (c != null && c.enabled) line += " [tap]";
		Console.WriteLine(line);
		if (number != null) return;
		List<Transform> shown = new List<Transform>();
		foreach (Transform child in t) if (child.gameObject.activeSelf) shown.Add(child);
		for (int i = 0; i < shown.Count; i++)
		{
			int last = i;
			while (last + 1 < shown.Count && Plain(shown[last]) && Plain(shown[last + 1]) && Next(shown[last].name, shown[last + 1].name)) last++;
			if (last > i) Console.WriteLine(indent + "  " + shown[i].name + "-" + Index(shown[last].name));
			else Show(shown[i], indent + "  ");
			i = last;
		}
	}

	// Nothing to show but its name.
	static bool Plain(Transform t)
	{
		if (t.GetComponent<TextMesh>() != null || t.GetComponent<Collider>() != null || Number(t) != null) return false;
		foreach (Transform child in t) if (child.gameObject.activeSelf) return false;
		return true;
	}

	static string Index(string name)
	{
		int i = name.Length;
		while (i > 0 && char.IsDigit(name[i - 1])) i--;
		return name.Substring(i);
	}

	// b is a's name with the number after.
	static bool Next(string a, string b)
	{
		string ia = Index(a), ib = Index(b);
		return ia != "" && ib != "" && a.Substring(0, a.Length - ia.Length) == b.Substring(0, b.Length - ib.Length) && int.Parse(ib) == int.Parse(ia) + 1;
	}

	// What a text-num widget shows: from its highest digit down, the glyph each digit has on.
	static string Number(Transform t)
	{
		CwwTextNum n = t.GetComponent<CwwTextNum>();
		CwwTextNumDigit d = t.GetComponent<CwwTextNumDigit>();
		CwwNumSet[] digits = n != null ? n._num : d != null ? d._num : null;
		if (digits == null) return null;
		string s = "";
		for (int i = digits.Length - 1; i >= 0; i--)
			for (int k = 0; k < 10; k++)
				if (digits[i].num[k].activeSelf || digits[i].gnum[k].activeSelf) s += k;
		return s == "" ? "(blank)" : s;
	}
}
