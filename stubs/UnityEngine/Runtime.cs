// Part of the engine's stand-in (UnityEngine): time, coroutines and yield instructions, the
// application and its scenes, input set by the host (with the project's default axes and buttons on
// keys), screen, logging and PlayerPrefs (a text file).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class Time
	{
		static float sp_time, sp_delta, sp_real, sp_scale = 1f;
		static int sp_frame;
		internal static float p_fixedTime;
		internal static bool p_inFixed;

		public static float time { get { return p_inFixed ? p_fixedTime : sp_time; } }
		public static float deltaTime { get { return p_inFixed ? fixedDeltaTime : sp_delta; } }
		/// <summary>
		/// Real time here only grows by the steps the host passes to Advance, not by the wall clock
		/// as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return sp_real; } }
		public static int frameCount { get { return sp_frame; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get { return sp_scale; } set { sp_scale = Math.Max(0f, value); } }

		internal static void Advance(float step)
		{
			++sp_frame;
			sp_real += step;
			sp_delta = step * sp_scale;
			sp_time += sp_delta;
		}

		internal static void Reset()
		{
			sp_time = sp_delta = sp_real = p_fixedTime = 0f;
			p_inFixed = false;
			sp_scale = 1f;
			sp_frame = 0;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float p_seconds;
		public WaitForSeconds(float seconds) { p_seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour p_owner;
		internal IEnumerator p_routine;
		internal string p_name;
		internal bool p_done;
		internal object p_wait;
		internal float p_resumeAt;
		internal int p_frame;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool p_done;
		public bool isDone { get { return p_done; } }
		/// <summary>
		/// Progress reads 0.9 until the load is done, then 1; Unity's climbs from 0 as the scene
		/// loads.
		/// </summary>
		public float progress { get { return p_done ? 1f : 0.9f; } }
	}

	/// <summary>Runs the coroutines of every script: each resumes when what it yielded is over.</summary>
	internal static class Coroutines
	{
		internal enum Phase { Update, Fixed, EndOfFrame }

		static readonly List<Coroutine> sp_running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { p_owner = owner, p_routine = routine, p_name = name };
			if(routine == null)
			{
				c.p_done = true;
				return c;
			}
			if(!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				c.p_done = true;
				return c;
			}
			Step(c);
			if(!c.p_done)
				sp_running.Add(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try
			{
				more = c.p_routine.MoveNext();
			}
			catch(Exception e)
			{
				Engine.Errors.Add(e);
				Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
				more = false;
			}
			if(!more)
			{
				c.p_done = true;
				sp_running.Remove(c);
				return;
			}
			c.p_wait = c.p_routine.Current;
			c.p_frame = Time.frameCount;
			if(c.p_wait is WaitForSeconds)
				c.p_resumeAt = Time.time + ((WaitForSeconds)c.p_wait).p_seconds;
		}

		static bool Ready(Coroutine c, Phase phase)
		{
			object w = c.p_wait;
			if(w is WaitForFixedUpdate)
				return phase == Phase.Fixed;
			if(w is WaitForEndOfFrame)
				return phase == Phase.EndOfFrame;
			if(phase != Phase.Update)
				return false;
			if(w is WaitForSeconds)
				return Time.time >= c.p_resumeAt;
			if(w is Coroutine)
				return ((Coroutine)w).p_done;
			if(w is AsyncOperation)
				return ((AsyncOperation)w).isDone;
			if(w is WWW)
				return ((WWW)w).isDone;
			return Time.frameCount > c.p_frame;
		}

		internal static void Resume(Phase phase)
		{
			foreach(Coroutine c in sp_running.ToArray())
				if(!c.p_done && sp_running.Contains(c) && Ready(c, phase))
					Step(c);
		}

		internal static void Stop(MonoBehaviour owner, string name)
		{
			foreach(Coroutine c in sp_running.ToArray())
				if(c.p_owner == (object)owner && (name == null || c.p_name == name))
				{
					c.p_done = true;
					sp_running.Remove(c);
				}
		}

		internal static void Clear() { sp_running.Clear(); }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Portuguese = 28, Russian = 30, Spanish = 34, Unknown = 42 }

	public sealed class Application
	{
		internal static int p_loadedLevel;
		internal static string p_loadedLevelName = "";
		internal static bool p_quit;

		/// <summary>Host settings: the platform and language the game sees.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		/// <summary>
		/// Settable here for the host to choose; in Unity both platform and systemLanguage are
		/// read-only.
		/// </summary>
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>The installed package: the program's own file.</summary>
		public static string dataPath
		{
			get
			{
				// Gives the program's own file path, or the working folder, where Unity gives the
				// game's data folder.
				System.Reflection.Assembly a = System.Reflection.Assembly.GetEntryAssembly();
				return a != null ? a.Location : Directory.GetCurrentDirectory();
			}
		}
		/// <summary>
		/// Always true here; Unity reports false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }

		public static int loadedLevel { get { return p_loadedLevel; } }
		public static string loadedLevelName { get { return p_loadedLevelName; } }
		public static int levelCount { get { return Engine.SceneCount; } }

		/// <summary>True once the game asked to quit.</summary>
		public static bool quitRequested { get { return p_quit; } }

		public static void LoadLevel(int index) { Engine.RequestLoad(index, null); }
		public static void LoadLevel(string name) { Engine.RequestLoad(Engine.SceneIndex(name), null); }
		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestLoad(index, op);
			return op;
		}
		public static AsyncOperation LoadLevelAsync(string levelName) { return LoadLevelAsync(Engine.SceneIndex(levelName)); }

		/// <summary>
		/// Only logs the address; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("[Application] OpenURL " + url); }

		public static void Quit()
		{
			// Only records the request and logs it; Unity closes the application, so here the host
			// must check quitRequested.
			p_quit = true;
			Debug.Log("[Application] Quit");
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304, Menu = 319,
		Mouse0 = 323, Mouse1 = 324
	}

	/// <summary>Input as the host set it for this frame (Set* before a frame, edges last one frame).</summary>
	public sealed class Input
	{
		static readonly bool[] sp_mouse = new bool[3];
		static readonly bool[] sp_mouseDown = new bool[3];
		static readonly bool[] sp_mouseUp = new bool[3];
		static readonly HashSet<KeyCode> sp_keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> sp_keysDown = new HashSet<KeyCode>();
		static readonly Queue<Action> sp_queued = new Queue<Action>();

		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; } = new Vector3(0f, 0f, -1f);

		public static bool GetMouseButton(int button) { return sp_mouse[button]; }
		public static bool GetMouseButtonDown(int button) { return sp_mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return sp_mouseUp[button]; }
		public static bool GetKey(KeyCode key) { return sp_keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return sp_keysDown.Contains(key); }
		public static float GetAxisRaw(string axisName)
		{
			// the project's default axes: the arrows and WASD
			if(axisName == "Horizontal")
				return (Held(KeyCode.RightArrow, KeyCode.D) ? 1f : 0f) - (Held(KeyCode.LeftArrow, KeyCode.A) ? 1f : 0f);
			if(axisName == "Vertical")
				return (Held(KeyCode.UpArrow, KeyCode.W) ? 1f : 0f) - (Held(KeyCode.DownArrow, KeyCode.S) ? 1f : 0f);
			// Any other axis name gives 0 here; Unity throws an ArgumentException for an axis that
			// is not set up.
			return 0f;
		}
		// the project's default Jump button is space
		static KeyCode ButtonKey(string buttonName) { return buttonName == "Jump" ? KeyCode.Space : KeyCode.None; }
		static bool Held(KeyCode a, KeyCode b) { return sp_keys.Contains(a) || sp_keys.Contains(b); }
		public static bool GetButton(string buttonName) { return sp_keys.Contains(ButtonKey(buttonName)); }
		public static bool GetButtonDown(string buttonName) { return sp_keysDown.Contains(ButtonKey(buttonName)); }
		/// <summary>
		/// Empty here; Unity sets every axis back to zero.
		/// </summary>
		public static void ResetInputAxes() { }

		// ---- the host's side

		/// <summary>Presses (true) or releases (false) a mouse button at a screen point, in the next frame.</summary>
		public static void SetMouse(int button, bool pressed, Vector3 position)
		{
			sp_queued.Enqueue(() =>
			{
				mousePosition = position;
				if(pressed != sp_mouse[button])
				{
					if(pressed)
						sp_mouseDown[button] = true;
					else
						sp_mouseUp[button] = true;
				}
				sp_mouse[button] = pressed;
			});
		}

		public static void SetKey(KeyCode key, bool pressed)
		{
			sp_queued.Enqueue(() =>
			{
				if(pressed && sp_keys.Add(key))
					sp_keysDown.Add(key);
				if(!pressed)
					sp_keys.Remove(key);
			});
		}

		/// <summary>One queued change a frame, so a press and its release land in different frames.</summary>
		internal static void BeginFrame()
		{
			if(sp_queued.Count > 0)
				sp_queued.Dequeue()();
		}

		internal static void EndFrame()
		{
			Array.Clear(sp_mouseDown, 0, 3);
			Array.Clear(sp_mouseUp, 0, 3);
			sp_keysDown.Clear();
		}

		internal static void Clear()
		{
			EndFrame();
			Array.Clear(sp_mouse, 0, 3);
			sp_keys.Clear();
			sp_queued.Clear();
			mousePosition = Vector3.zero;
			acceleration = new Vector3(0f, 0f, -1f);
		}
	}

	public sealed class Screen
	{
		static int sp_width = 1024, sp_height = 768;

		static Screen()
		{
			string s = Environment.GetEnvironmentVariable("UNITY_SCREEN");
			if(!string.IsNullOrEmpty(s) && s.Contains("x"))
			{
				string[] p = s.Split('x');
				int.TryParse(p[0], out sp_width);
				int.TryParse(p[1], out sp_height);
			}
		}

		public static int width { get { return sp_width; } }
		public static int height { get { return sp_height; } }
		public static Resolution currentResolution { get { return new Resolution { width = sp_width, height = sp_height }; } }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
	}

	public sealed class SystemInfo
	{
		/// <summary>
		/// Settable here for the host; Unity's is read-only.
		/// </summary>
		public static bool supportsAccelerometer { get; set; } = true;
	}

	public sealed class Debug
	{
		static void Write(string s)
		{
			Engine.Log.Add(s);
			if(Engine.Echo)
				Engine.Output.WriteLine(s);
		}

		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogError(object message) { Write("Error: " + message); }
	}

	/// <summary>Kept in a text file: UNITY_PREFS names it, else playerprefs.txt in the working folder.</summary>
	public sealed class PlayerPrefs
	{
		/// <summary>
		/// Values live in a tab-separated text file, read on first use; Unity keeps them in
		/// platform storage such as the registry.
		/// </summary>
		static Dictionary<string, object> sp_values;

		public static string path
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PREFS");
				return string.IsNullOrEmpty(p) ? Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt") : p;
			}
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if(sp_values == null)
					Load();
				return sp_values;
			}
		}

		/// <summary>Reads the file again (host-facing: a new run of the program).</summary>
		public static void Load()
		{
			sp_values = new Dictionary<string, object>();
			if(!File.Exists(path))
				return;
			foreach(string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] p = line.Split('\t');
				if(p.Length != 3)
					continue;
				string key = Unescape(p[1]), v = Unescape(p[2]);
				if(p[0] == "i")
					sp_values[key] = int.Parse(v, CultureInfo.InvariantCulture);
				else if(p[0] == "f")
					sp_values[key] = float.Parse(v, CultureInfo.InvariantCulture);
				else
					sp_values[key] = v;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for(int i = 0; i < s.Length; ++i)
			{
				if(s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else
					b.Append(s[i]);
			}
			return b.ToString();
		}

		public static void Save()
		{
			StringBuilder b = new StringBuilder();
			foreach(KeyValuePair<string, object> p in Values)
			{
				string t = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				string v = p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture);
				b.Append(t).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(path, b.ToString(), new UTF8Encoding(false));
		}

		public static void DeleteAll() { Values.Clear(); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
	}
}

namespace UnityEngine.Internal
{
	// Imported by the game's code (RendererStateCache); nothing in it is used.
	internal static class Namespace { }
}
