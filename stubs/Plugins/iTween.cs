// Stands in for the iTween tweening plug-in: the calls the game's scripts make (MoveTo, RotateTo,
// ScaleTo, their *Update forms, the shakes, FadeTo and ColorTo, Hash, EaseType). Each tween is an
// iTween component on the target that advances every frame by scaled time (unscaled time when
// "ignoretimescale" is true) and removes itself when done. A new tween of the same kind on the same
// object replaces the running one; a shake always ends where it started.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutExpo }

	// Length of a tween when the arguments give none, and of the step of the *Update forms.
	const float DefaultTime = 1f;
	const float DefaultUpdateTime = 0.05f;

	string kind;
	float time, elapsed, lastRealtime;
	bool realtime, stopped;
	EaseType easeType;
	Vector3 fromV, toV, amount;
	Quaternion fromQ, toQ;
	Color fromC, toC;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		iTween t = Add(target, "move", time);
		t.fromV = target.transform.position;
		t.toV = position;
	}

	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		iTween t = Add(target, "rotate", time);
		t.fromQ = target.transform.rotation;
		t.toQ = Quaternion.Euler(rotation);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		iTween t = Add(target, "scale", time);
		t.fromV = target.transform.localScale;
		t.toV = scale;
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		Shake(target, "shakeposition", amount, time, false);
	}

	public static void ShakeRotation(GameObject target, Vector3 amount, float time)
	{
		Shake(target, "shakerotation", amount, time, false);
	}

	public static void ShakeScale(GameObject target, Vector3 amount, float time)
	{
		Shake(target, "shakescale", amount, time, false);
	}

	public static void ShakeScale(GameObject target, Hashtable args)
	{
		Shake(target, "shakescale", (Vector3)args["amount"], Arg(args, "time", DefaultTime), args.ContainsKey("ignoretimescale") && System.Convert.ToBoolean(args["ignoretimescale"]));
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		ColorTween(target, args);
	}

	public static void ColorTo(GameObject target, Hashtable args)
	{
		ColorTween(target, args);
	}

	// The *Update forms are called every frame: each call moves the object a step toward the target,
	// the step being this frame's share of the time given.
	public static void MoveUpdate(GameObject target, Vector3 position, float time)
	{
		target.transform.position = Vector3.Lerp(target.transform.position, position, Step(time));
	}

	public static void ScaleUpdate(GameObject target, Vector3 scale, float time)
	{
		target.transform.localScale = Vector3.Lerp(target.transform.localScale, scale, Step(time));
	}

	public static void RotateUpdate(GameObject target, Hashtable args)
	{
		Vector3 euler = target.transform.eulerAngles;
		euler.x = Arg(args, "x", euler.x);
		euler.y = Arg(args, "y", euler.y);
		euler.z = Arg(args, "z", euler.z);
		target.transform.rotation = Quaternion.Slerp(target.transform.rotation, Quaternion.Euler(euler), Step(Arg(args, "time", DefaultUpdateTime)));
	}

	static float Step(float time)
	{
		return time > 0f ? Mathf.Clamp01(Time.deltaTime / time) : 1f;
	}

	static float Arg(Hashtable args, string key, float otherwise)
	{
		return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : otherwise;
	}

	static void ColorTween(GameObject target, Hashtable args)
	{
		iTween t = Add(target, "color", Arg(args, "time", DefaultTime));
		if (args.ContainsKey("easetype"))
			t.easeType = (EaseType)args["easetype"];
		t.fromC = target.renderer.material.color;
		t.toC = new Color(Arg(args, "r", t.fromC.r), Arg(args, "g", t.fromC.g), Arg(args, "b", t.fromC.b),
			Arg(args, "alpha", Arg(args, "a", t.fromC.a)));
	}

	static void Shake(GameObject target, string kind, Vector3 amount, float time, bool realtime)
	{
		iTween t = Add(target, kind, time);
		t.amount = amount;
		t.realtime = realtime;
		t.lastRealtime = Time.realtimeSinceStartup;
		t.fromV = kind == "shakeposition" ? target.transform.localPosition : target.transform.localScale;
		t.fromQ = target.transform.localRotation;
	}

	// Stops a running tween of the same kind (a shake is put back where it started first) and adds
	// the new one.
	static iTween Add(GameObject target, string kind, float time)
	{
		foreach (iTween old in target.GetComponents<iTween>())
		{
			if (old.stopped || old.kind != kind)
				continue;
			if (kind.StartsWith("shake"))
				old.Apply(1f);
			old.stopped = true;
			Destroy(old);
		}
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.time = time;
		return t;
	}

	void Update()
	{
		if (stopped)
			return;
		float dt = Time.deltaTime;
		if (realtime)
		{
			dt = Time.realtimeSinceStartup - lastRealtime;
			lastRealtime = Time.realtimeSinceStartup;
		}
		elapsed += dt;
		float p = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(p);
		if (p >= 1f)
		{
			stopped = true;
			Destroy(this);
		}
	}

	// Puts the object where the tween has it at progress p (0 to 1); at 1 exactly at the end value.
	void Apply(float p)
	{
		float e = easeType == EaseType.easeOutExpo ? 1f - Mathf.Pow(2f, -10f * p) : p;
		Vector3 shake = new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z)) * (1f - p);
		switch (kind)
		{
			case "move":
				transform.position = p >= 1f ? toV : Vector3.Lerp(fromV, toV, e);
				break;
			case "rotate":
				transform.rotation = p >= 1f ? toQ : Quaternion.Slerp(fromQ, toQ, e);
				break;
			case "scale":
				transform.localScale = p >= 1f ? toV : Vector3.Lerp(fromV, toV, e);
				break;
			case "color":
				renderer.material.color = p >= 1f ? toC : Color.Lerp(fromC, toC, e);
				break;
			case "shakeposition":
				transform.localPosition = p >= 1f ? fromV : fromV + shake;
				break;
			case "shakescale":
				transform.localScale = p >= 1f ? fromV : fromV + shake;
				break;
			case "shakerotation":
				transform.localRotation = p >= 1f ? fromQ : fromQ * Quaternion.Euler(shake);
				break;
		}
	}
}
