// Stand-in for iTween (the tweening library): a component on the target that moves/scales its transform over the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad, easeOutCubic, linear }
	public enum LoopType { none, pingPong }

	static readonly List<iTween> running = new List<iTween>();

	string kind;            // "move", "scale" or "shake"
	string tweenName;
	Hashtable args;
	float time = 1f, delay, elapsed;
	bool isLocal, started, stopped, forward = true;
	/// <summary>
	/// A tween with no easetype runs linearly in this stub; iTween's own default ease is
	/// easeOutExpo.
	/// </summary>
	EaseType ease = EaseType.linear;
	LoopType loop = LoopType.none;
	Vector3 from, to, amount;
	Vector3[] path;

	#region API
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		// With an odd number of arguments, the stray last one is dropped here and the rest still
		// build a table. iTween's own Hash logs an error for an odd count and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, "move", args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, "scale", args);
	}

	public static void ShakeScale(GameObject target, Vector3 amount, float time)
	{
		Launch(target, "shake", Hash("amount", amount, "time", time));
	}

	// Stops every running tween.
	public static void Stop()
	{
		foreach (iTween t in running.ToArray())
			t.Halt();
	}

	// Stops the tweens running on the target.
	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>())
			t.Halt();
	}

	public static void StopByName(string name)
	{
		foreach (iTween t in running.ToArray())
			if (t.tweenName == name)
				t.Halt();
	}
	#endregion

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		running.RemoveAll(x => x == null);
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = new Hashtable();
		foreach (DictionaryEntry e in args)
			t.args[e.Key.ToString().ToLowerInvariant()] = e.Value;
		t.tweenName = t.args["name"] as string;
		if (t.args.ContainsKey("time")) t.time = Convert.ToSingle(t.args["time"]);
		if (t.args.ContainsKey("delay")) t.delay = Convert.ToSingle(t.args["delay"]);
		if (t.args.ContainsKey("islocal")) t.isLocal = Convert.ToBoolean(t.args["islocal"]);
		if (kind == "scale" || kind == "shake") t.isLocal = true;
		object e2 = t.args["easetype"];
		if (e2 is EaseType) t.ease = (EaseType)e2;
		else if (e2 is string) t.ease = (EaseType)Enum.Parse(typeof(EaseType), (string)e2, true);
		object l = t.args["looptype"];
		if (l is LoopType) t.loop = (LoopType)l;
		else if (l is string) t.loop = (LoopType)Enum.Parse(typeof(LoopType), (string)l, true);
		running.Add(t);
	}

	void Halt()
	{
		stopped = true;
		running.Remove(this);
		Destroy(this);
	}

	// Takes the start values when the tween begins (after its delay); a newer tween of the same kind on the
	// same object takes over from an older one.
	void Begin()
	{
		foreach (iTween t in running.ToArray())
			if (t != this && t != null && !t.stopped && t.started && t.kind == kind && t.gameObject == gameObject)
				t.Halt();
		started = true;
		Vector3 current = kind == "move" ? (isLocal ? transform.localPosition : transform.position) : transform.localScale;
		from = current;
		to = current;
		if (kind == "shake")
		{
			amount = (Vector3)args["amount"];
			return;
		}
		string key = kind == "move" ? "position" : "scale";
		if (args[key] is Vector3) to = (Vector3)args[key];
		if (args.ContainsKey("x")) to.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) to.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) to.z = Convert.ToSingle(args["z"]);
		Vector3[] p = args["path"] as Vector3[];
		if (kind == "move" && p != null && p.Length > 0)
		{
			path = new Vector3[p.Length + 1];
			path[0] = current;
			Array.Copy(p, 0, path, 1, p.Length);
		}
	}

	void Update()
	{
		if (stopped)
			return;
		if (delay > 0f)
		{
			delay -= Time.deltaTime;
			if (delay > 0f)
				return;
		}
		if (!started)
			Begin();
		elapsed += Time.deltaTime;
		float p = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
		Apply(forward ? p : 1f - p);
		if (p < 1f)
			return;
		if (loop == LoopType.none)
		{
			Complete();
			return;
		}
		elapsed = 0f;
		if (loop == LoopType.pingPong)
			forward = !forward;
	}

	void Apply(float p)
	{
		if (kind == "shake")
		{
			float left = 1f - p;
			transform.localScale = p >= 1f ? from : from + new Vector3(
				UnityEngine.Random.Range(-amount.x, amount.x) * left,
				UnityEngine.Random.Range(-amount.y, amount.y) * left,
				UnityEngine.Random.Range(-amount.z, amount.z) * left);
			return;
		}
		float e = Ease(p);
		Vector3 v = path != null ? PathPoint(e) : from + (to - from) * e;
		if (kind == "scale")
			transform.localScale = v;
		else if (isLocal)
			transform.localPosition = v;
		else
			transform.position = v;
	}

	float Ease(float p)
	{
		switch (ease)
		{
		case EaseType.easeInQuad: return p * p;
		case EaseType.easeOutCubic: float q = 1f - p; return 1f - q * q * q;
		default: return p;
		}
	}

	// A point along the path's straight segments, p in [0,1] over its whole length.
	Vector3 PathPoint(float p)
	{
		// Here the path is followed at even speed by distance along straight lines between the
		// points. iTween itself moves along a curved Catmull-Rom spline through the same points,
		// so positions between two points differ from iTween's.
		float total = 0f;
		for (int i = 1; i < path.Length; i++)
			total += (path[i] - path[i - 1]).magnitude;
		float d = p * total;
		for (int i = 1; i < path.Length; i++)
		{
			float len = (path[i] - path[i - 1]).magnitude;
			if (d <= len && len > 0f)
				return path[i - 1] + (path[i] - path[i - 1]) * (d / len);
			d -= len;
		}
		return path[path.Length - 1];
	}

	void Complete()
	{
		GameObject target = args["oncompletetarget"] as GameObject;
		if (target == null)
			target = gameObject;
		string method = args["oncomplete"] as string;
		object param = args["oncompleteparams"];
		Halt();
		if (!string.IsNullOrEmpty(method))
		{
			if (param != null)
				target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
			else
				target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnDestroy()
	{
		running.Remove(this);
	}
}
