// What the scene set-ups share: empty objects, buttons laid out in front of a camera, and a filler that
// gives a script's unset public fields placeholder objects, as a scene's inspector would have them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Kit
{
	/// <summary>Array sizes the scripts need, by "Type.field" or "field"; other arrays stay empty, as in a fresh inspector.</summary>
	public static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>();

	/// <summary>Placeholder clips, by "Type.field" or "field" of an Animation field.</summary>
	public static readonly Dictionary<string, string[]> Clips = new Dictionary<string, string[]>();

	/// <summary>Inspector values set on every script of a type once its fields are filled.</summary>
	public static readonly Dictionary<Type, Action<Component>> Inspector = new Dictionary<Type, Action<Component>>();

	/// <summary>The scene's root objects and cameras, for the host's taps and show.</summary>
	public static readonly List<Transform> Roots = new List<Transform>();
	public static readonly List<Camera> Cameras = new List<Camera>();

	static readonly List<Component> shared = new List<Component>();
	static readonly List<Component> unfilled = new List<Component>();
	static Camera gui;
	static int slot;

	// A new scene: nothing made yet; the roots kept through the load stay.
	public static void Begin()
	{
		Roots.RemoveAll(t => t == null);
		Cameras.Clear();
		shared.Clear();
		unfilled.Clear();
		gui = null;
		slot = 0;
	}

	// Fills the fields of every script made since Begin, in the order they were made.
	public static void Finish()
	{
		for (int i = 0; i < unfilled.Count; i++) Fill(unfilled[i], 0);
		unfilled.Clear();
	}

	public static GameObject Make(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent == null) Roots.Add(go.transform);
		else go.transform.parent = parent;
		return go;
	}

	public static GameObject Make(string name, Component parent) { return Make(name, parent.transform); }
	public static GameObject Make(string name, GameObject parent) { return Make(name, parent.transform); }

	// A script on a new object; its unset fields are filled at Finish.
	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		T c = Make(name, parent).AddComponent<T>();
		if (c is MonoBehaviour) unfilled.Add(c);
		return c;
	}

	public static T Add<T>(string name, Component parent) where T : Component { return Add<T>(name, parent.transform); }

	// A script on an object already made (a button, say); its unset fields are filled at Finish.
	public static T Attach<T>(GameObject go) where T : Component
	{
		T c = go.AddComponent<T>();
		if (c is MonoBehaviour) unfilled.Add(c);
		return c;
	}

	// A script that fields of its type point at instead of getting a placeholder of their own.
	public static T Share<T>(T c) where T : Component
	{
		shared.Add(c);
		return c;
	}

	// A camera looking along +z from position; the first one made is the one buttons are laid out for.
	public static Camera Camera(string name, Vector3 position, bool main)
	{
		GameObject go = Make(name);
		go.transform.position = position;
		if (main) go.tag = "MainCamera";
		Camera cam = go.AddComponent<Camera>();
		Cameras.Add(cam);
		if (gui == null) gui = Share(cam);
		return cam;
	}

	// An object the host can tap: a small box in the next free cell of a grid over the camera's view,
	// cells half a unit wide, filled row by row from the top left, 5 units in front of the camera
	// (nearer than what the scripts place at 10).
	public static GameObject Tappable(string name, Transform parent)
	{
		GameObject go = Make(name, parent);
		float h = gui.orthographicSize * 2, w = h * Screen.width / Screen.height;
		int columns = (int)(w / 0.5f);
		int column = slot % columns, row = slot / columns;
		slot++;
		go.transform.position = gui.transform.TransformPoint(new Vector3(-w / 2 + 0.25f + column * 0.5f, h / 2 - 0.25f - row * 0.5f, 5));
		go.AddComponent<Collider>().size = new Vector3(0.4f, 0.4f, 0.1f);
		return go;
	}

	public static GameObject Tappable(string name, Component parent) { return Tappable(name, parent.transform); }
	public static GameObject Tappable(string name, GameObject parent) { return Tappable(name, parent.transform); }

	// A button as the menus take it: a tappable object with a CwwBtn0.
	public static GameObject Button(string name, Transform parent)
	{
		GameObject go = Tappable(name, parent);
		Attach<CwwBtn0>(go);
		return go;
	}

	public static GameObject Button(string name, Component parent) { return Button(name, parent.transform); }
	public static GameObject Button(string name, GameObject parent) { return Button(name, parent.transform); }

	public static GameObject[] Buttons(Component parent, params string[] names)
	{
		return Array.ConvertAll(names, n => Button(n, parent));
	}

	// Every public field the inspector would show that is still unset gets a placeholder: a child named
	// after the field (arrays: the field's name and index), a blank asset, or the shared script of its type.
	static void Fill(Component c, int depth)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(HideInInspector), true)) continue;
			Type t = f.FieldType;
			object v = f.GetValue(c);
			if (t == typeof(string))
			{
				if (v == null) f.SetValue(c, "");
			}
			else if (t.IsArray)
			{
				if (v != null && ((Array)v).Length > 0) continue;
				Array a = Array.CreateInstance(t.GetElementType(), Size(c, f));
				for (int i = 0; i < a.Length; i++)
				{
					object p = Placeholder(t.GetElementType(), f.Name + i, c, f, depth);
					if (p != null) a.SetValue(p, i);
				}
				f.SetValue(c, a);
			}
			else if (v == null && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				f.SetValue(c, Activator.CreateInstance(t));
			else if (v == null || v is UnityEngine.Object && (UnityEngine.Object)v == null)
				f.SetValue(c, Placeholder(t, f.Name, c, f, depth));
		}
		Action<Component> set;
		for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			if (Inspector.TryGetValue(t, out set)) set(c);
	}

	static object Placeholder(Type t, string name, Component owner, FieldInfo f, int depth)
	{
		if (t == typeof(GameObject)) return Make(name, owner);
		if (t == typeof(Transform)) return Make(name, owner).transform;
		if (t == typeof(TextAsset)) return new TextAsset("");
		if (t == typeof(Texture2D) || t == typeof(Texture)) return new Texture2D(1, 1);
		if (t == typeof(Material)) return new Material();
		if (t == typeof(AudioClip)) return new AudioClip();
		if (!typeof(Component).IsAssignableFrom(t)) return null;
		foreach (Component s in shared) if (t.IsInstanceOfType(s)) return s;
		if (t.IsAbstract || depth > 5) return null;
		Component p = Make(name, owner).AddComponent(t);
		var anim = p as Animation;
		string[] clips;
		if (anim != null && Lookup(Clips, owner, f, out clips))
			foreach (string clip in clips) anim.AddClip(clip, 1f);
		if (p is MonoBehaviour) Fill(p, depth + 1);
		return p;
	}

	static int Size(Component owner, FieldInfo f)
	{
		int n;
		return Lookup(Sizes, owner, f, out n) ? n : 0;
	}

	static bool Lookup<T>(Dictionary<string, T> table, Component owner, FieldInfo f, out T value)
	{
		return table.TryGetValue(owner.GetType().Name + "." + f.Name, out value) || table.TryGetValue(f.Name, out value);
	}
}
