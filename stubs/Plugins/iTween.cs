// Replacement for iTween (Bob Berkebile's tweening library) and the iTween Visual Editor's iTweenEvent,
// written from the game's calls: MoveTo along a position or a path (a Catmull-Rom curve through its
// points) over a time or at a speed, with ease, orientation to the path and an oncomplete message.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only these three ease types exist in this stub, while iTween's enum has many more. An ease
	/// name outside these three makes Enum.Parse in Configure throw.
	/// </summary>
	public enum EaseType { linear, easeInOutSine, easeOutExpo }

	Vector3[] p_points;
	float p_time = 1f;
	float p_delay;
	float p_elapsed;
	bool p_paused;
	EaseType p_ease = EaseType.easeOutExpo;
	bool p_orient;
	bool p_local;
	string p_onComplete;
	GameObject p_onCompleteTarget;
	object p_onCompleteParams;

	public static Hashtable Hash(params object[] args)
	{
		// Pairs are stored by indexer with lowercased keys, so a repeated key keeps its last value
		// and an odd last argument is dropped. iTween's Hash logs an error and returns null for an
		// odd count.
		Hashtable h = new Hashtable(args.Length / 2);
		for(int i = 0; i + 1 < args.Length; i += 2)
			h[((string)args[i]).ToLowerInvariant()] = args[i + 1];
		return h;
	}

	/// <summary>Moves the target to "position" (or x/y/z) or along "path".</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.p_local = args.ContainsKey("islocal") && (bool)args["islocal"];
		Vector3 start = t.p_local ? target.transform.localPosition : target.transform.position;
		List<Vector3> pts = new List<Vector3> { start };
		if(args.ContainsKey("path"))
		{
			object path = args["path"];
			if(path is Transform[])
				foreach(Transform p in (Transform[])path)
					pts.Add(p.position);
			else
				pts.AddRange((Vector3[])path);
		}
		else
		{
			Vector3 end = args.ContainsKey("position") ? (args["position"] is Transform ? ((Transform)args["position"]).position : (Vector3)args["position"]) : start;
			if(args.ContainsKey("x")) end.x = System.Convert.ToSingle(args["x"]);
			if(args.ContainsKey("y")) end.y = System.Convert.ToSingle(args["y"]);
			if(args.ContainsKey("z")) end.z = System.Convert.ToSingle(args["z"]);
			pts.Add(end);
		}
		t.p_points = pts.ToArray();
		t.Configure(args);
	}

	void Configure(Hashtable args)
	{
		if(args.ContainsKey("speed"))
			p_time = PathLength(p_points) / System.Convert.ToSingle(args["speed"]);
		else if(args.ContainsKey("time"))
			p_time = System.Convert.ToSingle(args["time"]);
		if(args.ContainsKey("delay"))
			p_delay = System.Convert.ToSingle(args["delay"]);
		if(args.ContainsKey("easetype"))
			p_ease = args["easetype"] is EaseType ? (EaseType)args["easetype"] : (EaseType)System.Enum.Parse(typeof(EaseType), (string)args["easetype"], true);
		p_orient = args.ContainsKey("orienttopath") && (bool)args["orienttopath"];
		p_onComplete = args["oncomplete"] as string;
		p_onCompleteTarget = args["oncompletetarget"] as GameObject ?? gameObject;
		p_onCompleteParams = args["oncompleteparams"];
	}

	static float PathLength(Vector3[] pts)
	{
		float l = 0f;
		for(int i = 1; i < pts.Length; ++i)
			l += Vector3.Distance(pts[i - 1], pts[i]);
		return l;
	}

	/// <summary>The point at t (0..1) on the Catmull-Rom curve through the points.</summary>
	static Vector3 Interp(Vector3[] pts, float t)
	{
		if(pts.Length == 2)
			return Vector3.Lerp(pts[0], pts[1], t);
		int sections = pts.Length - 1;
		int cur = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
		float u = t * sections - cur;
		Vector3 a = pts[Mathf.Max(cur - 1, 0)], b = pts[cur], c = pts[cur + 1], d = pts[Mathf.Min(cur + 2, pts.Length - 1)];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	float Ease(float t)
	{
		switch(p_ease)
		{
			case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			default: return t;
		}
	}

	void Apply(float t)
	{
		Vector3 p = Interp(p_points, Ease(t));
		if(p_orient)
		{
			Vector3 ahead = Interp(p_points, Mathf.Min(1f, Ease(t) + 0.01f));
			if((ahead - p).sqrMagnitude > 1e-8f)
				transform.rotation = Quaternion.LookRotation(ahead - p);
		}
		if(p_local)
			transform.localPosition = p;
		else
			transform.position = p;
	}

	void Update()
	{
		if(p_paused)
			return;
		p_elapsed += Time.deltaTime;
		if(p_elapsed < p_delay)
			return;
		float t = p_time > 0f ? Mathf.Clamp01((p_elapsed - p_delay) / p_time) : 1f;
		Apply(t);
		if(t >= 1f)
			Complete();
	}

	void Complete()
	{
		Apply(1f);
		Destroy(this);
		enabled = false;
		if(!string.IsNullOrEmpty(p_onComplete) && p_onCompleteTarget != null)
			p_onCompleteTarget.SendMessage(p_onComplete, p_onCompleteParams, SendMessageOptions.DontRequireReceiver);
	}

	internal void Halt(bool complete)
	{
		if(complete)
			Complete();
		else
			Destroy(this);
	}

	internal bool Paused { set { p_paused = value; } }

	/// <summary>
	/// Draws nothing in this stub, unlike iTween, which draws the path with gizmos.
	/// </summary>
	public static void DrawPath(Vector3[] path, Color color) { }
}

/// <summary>A tween set up on an object (the iTween Visual Editor's component): its kind and arguments.</summary>
public class iTweenEvent : MonoBehaviour
{
	public Hashtable values = new Hashtable();

	iTween p_running;

	public void Play(GameObject target)
	{
		iTween.MoveTo(target, new Hashtable(values));
		iTween[] all = target.GetComponents<iTween>();
		p_running = all[all.Length - 1];
	}

	public void Stop(bool reset)
	{
		if(p_running != null)
			p_running.Halt(reset);
		p_running = null;
	}

	public void Pause() { if(p_running != null) p_running.Paused = true; }
	public void Resume() { if(p_running != null) p_running.Paused = false; }
}
