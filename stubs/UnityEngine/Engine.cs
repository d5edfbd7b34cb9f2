// Part of the engine's stand-in (UnityEngine): the host's side of the engine. Engine runs the frame
// loop (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy),
// invokes, destruction at the end of the frame and scene loading; a host program registers scenes,
// sets input and runs frames through it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> sp_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> sp_behaviours = new List<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> sp_awoken = new HashSet<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> sp_started = new HashSet<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> sp_enabledCalled = new HashSet<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> sp_toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<Invocation> sp_invokes = new List<Invocation>();
		static readonly List<KeyValuePair<string, Action>> sp_scenes = new List<KeyValuePair<string, Action>>();
		static int sp_pendingScene = -1;
		static readonly List<AsyncOperation> sp_pendingOps = new List<AsyncOperation>();
		static readonly List<Action> sp_nextFrame = new List<Action>();

		/// <summary>Length of one frame in seconds of real time.</summary>
		public static float FrameStep = 1f / 30f;

		/// <summary>Every line that Debug printed, in order.</summary>
		public static readonly List<string> Log = new List<string>();

		/// <summary>Exceptions thrown by the game's scripts (the engine logs them and goes on).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		/// <summary>When false, Debug does not print (it still keeps the log).</summary>
		public static bool Echo = true;

		/// <summary>Where Debug prints.</summary>
		public static System.IO.TextWriter Output = Console.Out;

		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float time;
		}

		internal static IEnumerable<GameObject> AllObjects() { return sp_objects.ToArray(); }

		internal static void Register(GameObject go)
		{
			sp_objects.Add(go);
			foreach(Transform t in go.transform.p_children)
				Register(t.gameObject);
		}

		internal static void Unregister(GameObject go) { sp_objects.Remove(go); }

		// ---------------------------------------------------------------- lifecycle

		static void CallLife(MonoBehaviour b, string name)
		{
			MethodInfo m = Life(b.GetType(), name);
			if(m == null)
				return;
			object r = Invoke(b, m, null);
			if(r is System.Collections.IEnumerator)
				Coroutines.Start(b, (System.Collections.IEnumerator)r, name);
		}

		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> sp_life = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		static MethodInfo Life(Type type, string name)
		{
			Dictionary<string, MethodInfo> d;
			if(!sp_life.TryGetValue(type, out d))
				sp_life[type] = d = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if(!d.TryGetValue(name, out m))
			{
				m = Messages.Find(type, name);
				if(m != null && m.GetParameters().Length != 0)
					m = null;
				d[name] = m;
			}
			return m;
		}

		internal static object Invoke(Component c, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(c, args);
			}
			catch(TargetInvocationException e)
			{
				Errors.Add(e.InnerException);
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
				return null;
			}
		}

		static void Wake(MonoBehaviour b)
		{
			if(sp_awoken.Add(b))
				CallLife(b, "Awake");
			if(!b.p_destroyed && b.p_enabled && b.gameObject.activeInHierarchy && sp_enabledCalled.Add(b))
				CallLife(b, "OnEnable");
		}

		static void Sleep(MonoBehaviour b)
		{
			if(sp_enabledCalled.Remove(b))
				CallLife(b, "OnDisable");
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if(b == null)
				return;
			sp_behaviours.Add(b);
			if(c.gameObject.activeInHierarchy && !c.gameObject.p_destroyed)
				Wake(b);
		}

		internal static void ComponentDestroyed(Component c, bool wasActive)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if(b != null)
			{
				Sleep(b);
				if(sp_awoken.Remove(b))
					CallLife(b, "OnDestroy");
				sp_started.Remove(b);
				sp_behaviours.Remove(b);
				Coroutines.Stop(b, null);
				CancelInvoke(b, null);
			}
			c.p_destroyed = true;
			c.gameObject.p_components.Remove(c);
		}

		internal static void ActivationChanged(GameObject go, bool now) { ActivationChanged(go, now, true); }

		internal static void ActivationChanged(GameObject go, bool now, bool recurse)
		{
			foreach(Component c in go.p_components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if(b == null)
					continue;
				if(now)
					Wake(b);
				else
				{
					Sleep(b);
					Coroutines.Stop(b, null);
				}
			}
			if(!recurse)
				return;
			foreach(Transform t in go.transform.p_children.ToArray())
				if(t.gameObject.p_activeSelf)
					ActivationChanged(t.gameObject, now, true);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour m = b as MonoBehaviour;
			if(m == null || !m.gameObject.activeInHierarchy)
				return;
			if(m.p_enabled)
				Wake(m);
			else
				Sleep(m);
		}

		/// <summary>Runs an action at the start of the next frame.</summary>
		internal static void NextFrame(Action a) { sp_nextFrame.Add(a); }

		internal static void DestroyLater(Object o, float t)
		{
			sp_toDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}

		// ---------------------------------------------------------------- invokes

		internal static void AddInvoke(MonoBehaviour b, string method, float time)
		{
			sp_invokes.Add(new Invocation { target = b, method = method, time = Time.time + time });
		}

		internal static void CancelInvoke(MonoBehaviour b, string method)
		{
			sp_invokes.RemoveAll(i => i.target == (object)b && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach(Invocation i in sp_invokes.ToArray())
			{
				if(i.time > Time.time || !sp_invokes.Contains(i))
					continue;
				sp_invokes.Remove(i);
				if(i.target.p_destroyed || !i.target.gameObject.activeInHierarchy)
					continue;
				MethodInfo m = Messages.Find(i.target.GetType(), i.method);
				if(m != null)
					Invoke(i.target, m, m.GetParameters().Length == 0 ? null : new object[1]);
				else
					Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		// ---------------------------------------------------------------- the frame

		static void EachActive(string name)
		{
			foreach(MonoBehaviour b in sp_behaviours.ToArray())
				if(!b.p_destroyed && b.p_enabled && sp_started.Contains(b) && b.gameObject.activeInHierarchy)
					CallLife(b, name);
		}

		static void RunStarts()
		{
			foreach(MonoBehaviour b in sp_behaviours.ToArray())
				if(!b.p_destroyed && b.p_enabled && sp_awoken.Contains(b) && b.gameObject.activeInHierarchy && sp_started.Add(b))
					CallLife(b, "Start");
		}

		/// <summary>Runs one frame of the game.</summary>
		public static void Frame()
		{
			// Each frame advances game time by exactly FrameStep however long it really took. In
			// Unity the step follows the real frame time.
			Time.Advance(FrameStep);
			Input.BeginFrame();
			Action[] later = sp_nextFrame.ToArray();
			sp_nextFrame.Clear();
			foreach(Action a in later)
				a();
			RunStarts();
			// Fixed steps catch up with no upper limit, whereas Unity caps the catch-up by
			// Time.maximumDeltaTime. With the default FrameStep of 1/30 and a fixedDeltaTime of
			// 0.02 this gives one or two FixedUpdates a frame. The 1e-5 tolerance keeps float
			// drift from skipping a step.
			while(Time.p_fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
			{
				Time.p_fixedTime += Time.fixedDeltaTime;
				Time.p_inFixed = true;
				try
				{
					EachActive("FixedUpdate");
					Physics.Step();
					Coroutines.Resume(Coroutines.Phase.Fixed);
				}
				finally
				{
					Time.p_inFixed = false;
				}
			}
			EachActive("Update");
			RunInvokes();
			Coroutines.Resume(Coroutines.Phase.Update);
			Animation.TickAll(Time.deltaTime);
			EachActive("LateUpdate");
			Renderer.UpdateVisibility();
			GUI.BeginFrame();
			EachActive("OnGUI");
			GUI.EndFrame();
			Coroutines.Resume(Coroutines.Phase.EndOfFrame);
			// Delayed destruction runs only after OnGUI and end-of-frame coroutines, later than in
			// Unity, which finishes Destroy before rendering. Objects destroyed this frame
			// therefore still answer in OnGUI and WaitForEndOfFrame code here.
			foreach(KeyValuePair<Object, float> p in sp_toDestroy.ToArray())
				if(p.Value <= Time.time)
				{
					sp_toDestroy.Remove(p);
					p.Key.DestroyNow();
				}
			// A load requested anywhere in the frame happens here, after the destructions above,
			// so every object still present is torn down by DoLoad before the new scene's builder
			// runs.
			if(sp_pendingScene >= 0)
			{
				int s = sp_pendingScene;
				sp_pendingScene = -1;
				DoLoad(s);
			}
			Input.EndFrame();
		}

		/// <summary>Runs frames for the given number of seconds of game time.</summary>
		public static void RunSeconds(float seconds)
		{
			float end = Time.realtimeSinceStartup + seconds;
			while(Time.realtimeSinceStartup < end - 1e-5f)
				Frame();
		}

		public static void Frames(int count)
		{
			for(int i = 0; i < count; ++i)
				Frame();
		}

		// ---------------------------------------------------------------- scenes

		/// <summary>Adds a scene to the build, in order; its builder makes its objects.</summary>
		public static void AddScene(string name, Action build)
		{
			sp_scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		internal static int SceneCount { get { return sp_scenes.Count; } }

		internal static int SceneIndex(string name)
		{
			int i = sp_scenes.FindIndex(p => p.Key == name);
			if(i < 0)
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			return i;
		}

		internal static void RequestLoad(int index, AsyncOperation op)
		{
			if(index < 0 || index >= sp_scenes.Count)
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			sp_pendingScene = index;
			if(op != null)
				sp_pendingOps.Add(op);
		}

		/// <summary>Activates a scene's root objects together, then wakes them in order, as a scene load
		/// does: each Awake can find the objects of the others.</summary>
		public static void ActivateRoots(IList<GameObject> roots)
		{
			foreach(GameObject go in roots)
				go.p_activeSelf = true;
			foreach(GameObject go in roots)
				if(go.activeInHierarchy)
					ActivationChanged(go, true);
		}

		/// <summary>Loads a scene at once (the host's first scene).</summary>
		public static void LoadScene(string name) { DoLoad(SceneIndex(name), false); }

		/// <summary>OnLevelWasLoaded goes to a scene loaded by the game, not to the first one.</summary>
		static void DoLoad(int index, bool loaded = true)
		{
			foreach(GameObject go in sp_objects.ToArray())
				if(go.transform.p_parent == null && !go.p_keepOnLoad && !go.p_destroyed)
					go.DestroyNow();
			// Pending destructions of objects that DoLoad has just destroyed are dropped, so none
			// fires on a dead object later.
			sp_toDestroy.RemoveAll(p => !p.Key);
			Application.p_loadedLevel = index;
			Application.p_loadedLevelName = sp_scenes[index].Key;
			// The scene builder runs synchronously, and objects it activates wake during this
			// call. OnLevelWasLoaded then reaches them in the same frame, after their Awake and
			// OnEnable but before Start, which waits for the next frame's RunStarts.
			sp_scenes[index].Value();
			foreach(MonoBehaviour b in sp_behaviours.ToArray())
				if(loaded && !b.p_destroyed && b.gameObject.activeInHierarchy)
				{
					MethodInfo m = Messages.Find(b.GetType(), "OnLevelWasLoaded");
					if(m != null && m.GetParameters().Length == 1)
						Invoke(b, m, new object[] { index });
				}
			foreach(AsyncOperation op in sp_pendingOps)
				op.p_done = true;
			sp_pendingOps.Clear();
		}

		/// <summary>Forgets every object, scene and timer: a fresh engine for the next run.</summary>
		public static void Reset()
		{
			// what OnDestroy makes while everything goes is destroyed in turn
			for(int pass = 0; pass < 10 && sp_objects.Count > 0; ++pass)
				foreach(GameObject go in sp_objects.ToArray())
					if(go.transform.p_parent == null)
						go.DestroyNow();
			sp_objects.Clear();
			sp_behaviours.Clear();
			sp_awoken.Clear();
			sp_started.Clear();
			sp_enabledCalled.Clear();
			sp_toDestroy.Clear();
			sp_invokes.Clear();
			sp_scenes.Clear();
			sp_pendingScene = -1;
			sp_pendingOps.Clear();
			sp_nextFrame.Clear();
			Coroutines.Clear();
			Log.Clear();
			Errors.Clear();
			Time.Reset();
			Input.Clear();
			GUI.Clear();
			Application.p_loadedLevel = 0;
			Application.p_loadedLevelName = "";
			Application.p_quit = false;
		}

		// ---------------------------------------------------------------- application pause

		/// <summary>Sends OnApplicationPause to every active script, as a phone does.</summary>
		public static void Pause(bool paused)
		{
			// Unlike the frame callbacks, this also reaches disabled scripts and scripts that have
			// not started, as long as their object is active.
			foreach(MonoBehaviour b in sp_behaviours.ToArray())
				if(!b.p_destroyed && b.gameObject.activeInHierarchy)
				{
					MethodInfo m = Messages.Find(b.GetType(), "OnApplicationPause");
					if(m != null)
						Invoke(b, m, m.GetParameters().Length == 1 ? new object[] { paused } : null);
				}
		}
	}
}
