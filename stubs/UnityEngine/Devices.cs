// Part of the engine's stand-in (UnityEngine): devices and outside services, as plain stand-ins.
// Microphone (samples from a WAV file the host names, else silence), Handheld's movie player (pauses
// and resumes the app, as a phone does), Social (a local user; achievements kept in memory), the Java
// bridge (no Java here: calls are logged; the billing SDK behind it answers unpaid) and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public sealed class Microphone
	{
		static string sp_wavFile = Environment.GetEnvironmentVariable("UNITY_MIC_WAV");

		/// <summary>Host setting: a 16-bit PCM WAV file whose samples the microphone hears (UNITY_MIC_WAV);
		/// a recording already running hears the new file from then on.</summary>
		public static string wavFile
		{
			get { return sp_wavFile; }
			set
			{
				sp_wavFile = value;
				foreach(KeyValuePair<AudioClip, float> r in sp_recording.Values)
					Fill(r.Key.p_samples, r.Key.frequency);
			}
		}

		static readonly Dictionary<string, KeyValuePair<AudioClip, float>> sp_recording = new Dictionary<string, KeyValuePair<AudioClip, float>>();
		static readonly Dictionary<string, bool> sp_loop = new Dictionary<string, bool>();

		/// <summary>
		/// Unity lists the machine's capture devices, but this stub always reports this one name.
		/// Key maps a null or empty name onto it, so "" and this name share one recording.
		/// </summary>
		public static string[] devices { get { return new string[] { "Built-in Microphone" }; } }

		static string Key(string deviceName) { return string.IsNullOrEmpty(deviceName) ? devices[0] : deviceName; }

		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			float[] data = new float[lengthSec * frequency];
			Fill(data, frequency);
			AudioClip clip = AudioClip.Create("Microphone", data, 1, frequency);
			sp_recording[Key(deviceName)] = new KeyValuePair<AudioClip, float>(clip, Time.realtimeSinceStartup);
			sp_loop[Key(deviceName)] = loop;
			return clip;
		}

		/// <summary>The WAV's samples over and over, else silence.</summary>
		static void Fill(float[] data, int frequency)
		{
			float[] wav = ReadWav(sp_wavFile, frequency);
			for(int i = 0; i < data.Length; ++i)
				data[i] = wav != null && wav.Length > 0 ? wav[i % wav.Length] : 0f;
		}

		public static void End(string deviceName) { sp_recording.Remove(Key(deviceName)); }

		public static bool IsRecording(string deviceName)
		{
			KeyValuePair<AudioClip, float> r;
			if(!sp_recording.TryGetValue(Key(deviceName), out r))
				return false;
			// A looping recording counts as running until End. One without loop stops counting
			// once its clip length of real time has passed, for example 10 s after Start for
			// lengthSec 10.
			return sp_loop[Key(deviceName)] || Time.realtimeSinceStartup - r.Value < r.Key.length;
		}

		/// <summary>The sample the recording has reached.</summary>
		public static int GetPosition(string deviceName)
		{
			KeyValuePair<AudioClip, float> r;
			if(!sp_recording.TryGetValue(Key(deviceName), out r) || r.Key.samples == 0)
				return 0;
			// The position comes from elapsed real time, not from captured audio. For example, 0.5
			// s at 44100 Hz gives 22050. A looping clip of 441000 samples wraps by modulo, and
			// without loop the position stays at the last sample.
			int pos = (int)((Time.realtimeSinceStartup - r.Value) * r.Key.frequency);
			return sp_loop[Key(deviceName)] ? pos % r.Key.samples : Math.Min(pos, r.Key.samples);
		}

		/// <summary>First channel of a 16-bit PCM WAV file, resampled to the frequency.</summary>
		static float[] ReadWav(string path, int frequency)
		{
			if(string.IsNullOrEmpty(path) || !File.Exists(path))
				return null;
			byte[] b = File.ReadAllBytes(path);
			int channels = 1, rate = frequency, bits = 16, pos = 12;
			while(pos + 8 <= b.Length)
			{
				string id = System.Text.Encoding.ASCII.GetString(b, pos, 4);
				int size = BitConverter.ToInt32(b, pos + 4);
				if(id == "fmt ")
				{
					channels = BitConverter.ToInt16(b, pos + 10);
					rate = BitConverter.ToInt32(b, pos + 12);
					bits = BitConverter.ToInt16(b, pos + 22);
				}
				else if(id == "data" && bits == 16)
				{
					int n = Math.Min(size, b.Length - pos - 8) / 2 / channels;
					int outN = (int)((long)n * frequency / rate);
					float[] o = new float[outN];
					for(int i = 0; i < outN; ++i)
						o[i] = BitConverter.ToInt16(b, pos + 8 + (int)((long)i * rate / frequency) * 2 * channels) / 32768f;
					return o;
				}
				pos += 8 + size + (size & 1);
			}
			return null;
		}
	}

	public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
	public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

	public sealed class Handheld
	{
		/// <summary>Logs the movie; the app pauses in the next frame and resumes in the one after.</summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("[Handheld] PlayFullScreenMovie " + path);
			Engine.NextFrame(() =>
			{
				Engine.Pause(true);
				Engine.NextFrame(() => Engine.Pause(false));
			});
			return true;
		}
	}

	public sealed class Social
	{
		internal class LocalUser : ILocalUser
		{
			internal bool p_authenticated;
			public string id { get { return "local"; } }
			public string userName { get { return "Player"; } }
			public bool authenticated { get { return p_authenticated; } }
			public IUserProfile[] friends { get { return new IUserProfile[0]; } }
			public void Authenticate(Action<bool> callback)
			{
				p_authenticated = true;
				callback(true);
			}
			public void LoadFriends(Action<bool> callback) { callback(p_authenticated); }
			public override string ToString() { return userName; }
		}

		internal class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public bool completed { get { return percentCompleted >= 100.0; } }
			public override string ToString() { return id + " " + percentCompleted + "%"; }
		}

		internal class Description : IAchievementDescription
		{
			public string id { get; set; }
			public string title { get; set; }
			public override string ToString() { return id + " (" + title + ")"; }
		}

		static LocalUser sp_user = new LocalUser();
		static readonly Dictionary<string, Achievement> sp_achievements = new Dictionary<string, Achievement>();

		/// <summary>Host-facing: the achievements the platform knows (id, title).</summary>
		public static readonly Dictionary<string, string> descriptions = new Dictionary<string, string>();

		public static ILocalUser localUser { get { return sp_user; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = sp_user.p_authenticated;
			if(ok)
			{
				Achievement a;
				if(!sp_achievements.TryGetValue(achievementID, out a))
					sp_achievements[achievementID] = a = new Achievement { id = achievementID };
				a.percentCompleted = Math.Max(a.percentCompleted, progress);
				Debug.Log("[Social] ReportProgress " + achievementID + " " + progress);
			}
			if(callback != null)
				callback(ok);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			List<IAchievement> l = new List<IAchievement>();
			foreach(Achievement a in sp_achievements.Values)
				l.Add(new Achievement { id = a.id, percentCompleted = a.percentCompleted });
			callback(l.ToArray());
		}

		public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
		{
			List<IAchievementDescription> l = new List<IAchievementDescription>();
			foreach(KeyValuePair<string, string> d in descriptions)
				l.Add(new Description { id = d.Key, title = d.Value });
			callback(l.ToArray());
		}

		/// <summary>Host-facing: signed out, no achievements (a new device).</summary>
		public static void Reset()
		{
			sp_user = new LocalUser();
			sp_achievements.Clear();
		}
	}

	/// <summary>No Java here: calls are logged and return defaults. The billing plug-in's instance exists,
	/// and its purchase is answered unpaid a frame later, as the SDK's reply would come.</summary>
	public class AndroidJavaObject : IDisposable
	{
		protected string p_className;

		public AndroidJavaObject(string className, params object[] args) { p_className = className; }

		public void Call(string methodName, params object[] args)
		{
			Debug.Log("[Java] " + p_className + "." + methodName + "(" + string.Join(", ", args) + ")");
			if(methodName == "Unity_purchase" && args.Length > 0)
			{
				string payCode = Convert.ToString(args[0]);
				Engine.NextFrame(() =>
				{
					GameObject go = GameObject.Find("UnisocialNativeBinding");
					if(go != null)
						go.SendMessage("MMIapHandler", "result=0&paycode=" + payCode + "&code=0", SendMessageOptions.DontRequireReceiver);
				});
			}
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			Debug.Log("[Java] " + p_className + "." + methodName + "(" + string.Join(", ", args) + ")");
			return default(ReturnType);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			Debug.Log("[Java] " + p_className + "." + methodName + "(" + string.Join(", ", args) + ")");
			if(typeof(ReturnType) == typeof(AndroidJavaObject) && methodName == "instance")
				return (ReturnType)(object)new AndroidJavaObject(p_className);
			return default(ReturnType);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	/// <summary>HTTP GET in the background. Every http(s) address goes to the host UNITY_WWW_HOST names
	/// (default 127.0.0.1), so no run reaches an address the code names.</summary>
	public class WWW : IDisposable
	{
		/// <summary>
		/// Unity's WWW has no time limit, but in this stub a request still running after three
		/// seconds fails and error reports it.
		/// </summary>
		static readonly HttpClient sp_client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };
		readonly Task<string> p_task;
		string p_error;

		public WWW(string url)
		{
			this.url = url;
			string host = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
			UriBuilder u = new UriBuilder(url);
			if(u.Scheme == "http" || u.Scheme == "https")
				u.Host = string.IsNullOrEmpty(host) ? "127.0.0.1" : host;
			p_task = sp_client.GetStringAsync(u.Uri);
		}

		public string url { get; private set; }

		public bool isDone
		{
			// Unity's isDone only reads the state. Here, reading it while the request is pending
			// blocks the calling thread for up to three seconds, so one poll can already see the
			// reply.
			get
			{
				if(!p_task.IsCompleted)
					((IAsyncResult)p_task).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(3));
				return p_task.IsCompleted;
			}
		}

		public string error
		{
			get
			{
				if(!isDone)
					return null;
				if(p_task.IsFaulted)
					p_error = p_task.Exception.InnerException.Message;
				else if(p_task.IsCanceled)
					p_error = "timed out";
				return p_error;
			}
		}

		/// <summary>
		/// Until the request succeeds, text is empty rather than null.
		/// </summary>
		public string text { get { return isDone && p_task.Status == TaskStatus.RanToCompletion ? p_task.Result : ""; } }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace("+", " ")); }

		public void Dispose() { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string id { get; }
		string userName { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		IUserProfile[] friends { get; }
		void Authenticate(System.Action<bool> callback);
		void LoadFriends(System.Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
	}

	public interface IAchievementDescription
	{
		string id { get; set; }
		string title { get; set; }
	}
}
