// Plain stand-in for iTween, the tween library the game calls: a component added to the tweened object
// that moves, fades, scales or runs a value frame by frame, calling "onupdate"/"oncomplete" by SendMessage.
// Only what the game's files use: MoveTo, FadeTo, ScaleTo, ValueTo, Stop, Hash and the ease types used.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutExpo, easeInOutQuad, easeOutBack, easeInBack }

	// running tweens, so Stop and a new tween of the same kind can find them
	static readonly List<iTween> live = new List<iTween>();

	[NonSerialized] string kind;
	[NonSerialized] Dictionary<string, object> args;
	[NonSerialized] float time, delay, elapsed;
	[NonSerialized] EaseType ease;
	[NonSerialized] bool started, stopped, local;
	[NonSerialized] Vector3 fromV, toV;
	[NonSerialized] float fromF, toF;
	[NonSerialized] List<(Renderer r, float sprite, float mat)> fades;

	public static Hashtable Hash(params object[] a)
	{
		var h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		// An odd last argument is silently dropped in this stub. iTween itself logs an error for
		// an odd count and returns null.
		for (int i = 0; i + 1 < a.Length; i += 2) h[a[i]] = a[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "fade", args); }
	public static void FadeTo(GameObject target, float alpha, float time) { Launch(target, "fade", Hash("alpha", alpha, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }

	public static void Stop(GameObject target)
	{
		live.RemoveAll(t => t == null);
		foreach (var t in live.ToArray())
			if (t.gameObject == target) t.End();
	}

	static void Launch(GameObject target, string kind, Hashtable h)
	{
		var t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in h) t.args[e.Key.ToString()] = e.Value;
		t.time = t.Float("time", 1f);
		t.delay = t.Float("delay", 0f);
		object ez = t.Get("easetype");
		t.ease = ez == null ? EaseType.easeOutExpo : (EaseType)ez;
		t.local = t.Get("islocal") is bool b && b;
		live.Add(t);
	}

	object Get(string key) { return args.TryGetValue(key, out var v) ? v : null; }
	float Float(string key, float def) { var v = Get(key); return v == null ? def : Convert.ToSingle(v); }

	void End()
	{
		stopped = true;
		live.Remove(this);
		Destroy(this);
	}

	void Update()
	{
		if (stopped) return;
		if (!started)
		{
			delay -= Time.deltaTime;
			if (delay > 0.0001f) return;
			Begin();
		}
		elapsed += Time.deltaTime;
		float p = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
		object value = Apply(Ease(p));
		if (kind == "value") Send("onupdate", value, true); else Send("onupdate", null, false);
		if (p >= 1f)
		{
			End();
			Send("oncomplete", null, false);
		}
	}

	void Begin()
	{
		started = true;
		// a new tween of the same kind on the same object replaces the running one
		live.RemoveAll(t => t == null);
		foreach (var t in live.ToArray())
			if (t != this && t.started && t.kind == kind && t.gameObject == gameObject) t.End();
		switch (kind)
		{
			case "move":
				fromV = local ? transform.localPosition : transform.position;
				toV = Target("position", fromV);
				break;
			case "scale":
				fromV = transform.localScale;
				toV = Target("scale", fromV);
				break;
			case "value":
				fromF = Float("from", 0f);
				toF = Float("to", 0f);
				break;
			case "fade":
				toF = Float("alpha", 0f);
				var rs = GetComponentsInChildren<Renderer>();
				fades = new List<(Renderer, float, float)>();
				foreach (var r in rs)
				{
					if (r == null) continue;
					var sr = r as SpriteRenderer;
					var m = r.material;
					fades.Add((r, sr != null ? sr.color.a : 0f, m != null ? m.color.a : 0f));
				}
				break;
		}
	}

	// the end vector: "position"/"scale", then "y" alone
	Vector3 Target(string key, Vector3 v)
	{
		var o = Get(key);
		if (o is Vector3 vv) v = vv;
		if (Get("y") != null) v.y = Float("y", 0f);
		return v;
	}

	object Apply(float e)
	{
		switch (kind)
		{
			case "move":
				var pos = fromV + (toV - fromV) * e;
				if (local) transform.localPosition = pos; else transform.position = pos;
				return null;
			case "scale":
				transform.localScale = fromV + (toV - fromV) * e;
				return null;
			case "value":
				return fromF + (toF - fromF) * e;
			default:
				foreach (var f in fades)
				{
					if (f.r == null) continue;
					if (f.r is SpriteRenderer sr)
					{
						var c = sr.color; c.a = f.sprite + (toF - f.sprite) * e; sr.color = c;
					}
					var m = f.r.material;
					if (m != null) { var c = m.color; c.a = f.mat + (toF - f.mat) * e; m.color = c; }
				}
				return null;
		}
	}

	void Send(string key, object value, bool withValue)
	{
		if (!(Get(key) is string method)) return;
		// In this stub, onupdate also goes to the "oncompletetarget" object. iTween sends onupdate
		// to its own "onupdatetarget" key instead.
		var target = Get("oncompletetarget") as GameObject ?? gameObject;
		if (target == null) return;
		if (withValue) target.SendMessage(method, value); else target.SendMessage(method);
	}

	float Ease(float p)
	{
		const float s = 1.70158f;
		switch (ease)
		{
			case EaseType.easeInOutQuad: return p < 0.5f ? 2f * p * p : -1f + (4f - 2f * p) * p;
			case EaseType.easeOutBack: { float q = p - 1f; return q * q * ((s + 1f) * q + s) + 1f; }
			case EaseType.easeInBack: return p * p * ((s + 1f) * p - s);
			default: return p >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * p);
		}
	}
}
