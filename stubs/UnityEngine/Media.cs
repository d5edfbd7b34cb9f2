// Part of the engine's stand-in (UnityEngine): what renders, lights, plays sound or animates. Nothing is
// drawn or heard; each keeps the state the game sets and reads (materials by property name, pixels,
// clips that play for their length, spectra computed from a clip's samples), and the camera projects.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ScriptableObject : Object { }
	public class TrackedReference { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float depth;
		public int cullingMask = -1;
		public float[] layerCullDistances = new float[32];
		public bool layerCullSpherical;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach(Object o in FindObjectsOfType(typeof(Camera)))
					if(((Camera)o).enabled && ((Camera)o).CompareTag("MainCamera"))
						return (Camera)o;
				return null;
			}
		}

		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float aspect { get { Rect p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; } }

		// half extents of the view at distance 1 (perspective) or absolute (orthographic)
		float HalfH { get { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hh = HalfH, hw = hh * aspect;
			float d = orthographic ? 1f : (Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z);
			return new Vector3((l.x / d / hw + 1f) * 0.5f, (l.y / d / hh + 1f) * 0.5f, l.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float hh = HalfH, hw = hh * aspect;
			float d = orthographic ? 1f : position.z;
			Vector3 l = new Vector3((position.x * 2f - 1f) * hw * d, (position.y * 2f - 1f) * hh * d, position.z);
			return transform.position + transform.rotation * l;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect p = pixelRect;
			return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Rect p = pixelRect;
			Vector3 v = new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, 0f);
			if(orthographic)
			{
				v.z = nearClipPlane;
				return new Ray(ViewportToWorldPoint(v), transform.forward);
			}
			v.z = 1f;
			return new Ray(transform.position, ViewportToWorldPoint(v) - transform.position);
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader carrying that name in this stub. Unity's Shader.Find returns
		/// null when no shader of that name exists.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, object> p_props = new Dictionary<string, object>();

		public Material() { }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			p_props = new Dictionary<string, object>(source.p_props);
		}

		T Get<T>(string name, T def)
		{
			object v;
			return p_props.TryGetValue(name, out v) && v is T ? (T)v : def;
		}

		/// <summary>
		/// This is true only for properties set on this material or copied from its source. In
		/// Unity, HasProperty reports whether the shader declares the property.
		/// </summary>
		public bool HasProperty(string propertyName) { return p_props.ContainsKey(propertyName); }
		public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetColor(string propertyName, Color color) { p_props[propertyName] = color; }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetFloat(string propertyName, float value) { p_props[propertyName] = value; }
		public Matrix4x4 GetMatrix(string propertyName) { return Get(propertyName, Matrix4x4.identity); }
		public void SetMatrix(string propertyName, Matrix4x4 matrix) { p_props[propertyName] = matrix; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetTexture(string propertyName, Texture texture) { p_props[propertyName] = texture; }
		public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + "_ST.offset", Vector2.zero); }
		public void SetTextureOffset(string propertyName, Vector2 offset) { p_props[propertyName + "_ST.offset"] = offset; }
		public Vector2 GetTextureScale(string propertyName) { return Get(propertyName + "_ST.scale", Vector2.one); }
		public void SetTextureScale(string propertyName, Vector2 scale) { p_props[propertyName + "_ST.scale"] = scale; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
	}

	public class Renderer : Component
	{
		bool p_enabled = true;
		public Material[] sharedMaterials = new Material[0];
		public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);
		[NonSerialized] bool p_visible;
		[NonSerialized] bool p_instanced;

		public bool enabled { get { return p_enabled; } set { p_enabled = value; } }

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set
			{
				if(sharedMaterials.Length == 0)
					sharedMaterials = new Material[1];
				sharedMaterials[0] = value;
				p_instanced = false;
			}
		}

		/// <summary>This renderer's own copy of its material, made on first use.</summary>
		public Material material
		{
			get
			{
				if(!p_instanced)
				{
					Material m = sharedMaterial;
					sharedMaterial = m != null ? new Material(m) { name = m.name + " (Instance)" } : new Material();
					p_instanced = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				p_instanced = true;
			}
		}

		public Bounds bounds
		{
			get
			{
				// Only the transformed min and max corners are enclosed here. Unity's
				// Renderer.bounds encloses the whole transformed shape, so the two can differ once
				// the transform rotates.
				Bounds l = localBounds;
				Bounds b = new Bounds(transform.TransformPoint(l.min), Vector3.zero);
				b.Encapsulate(transform.TransformPoint(l.max));
				return b;
			}
		}

		/// <summary>Seen by a camera: enabled, active, and its centre inside some camera's view.</summary>
		public bool isVisible { get { return p_visible; } }

		bool ComputeVisible(Object[] cameras)
		{
			if(!p_enabled || p_destroyed || !gameObject.activeInHierarchy)
				return false;
			foreach(Object o in cameras)
			{
				Camera c = (Camera)o;
				if(!c.enabled || (c.cullingMask & (1 << gameObject.layer)) == 0)
					continue;
				Vector3 v = c.WorldToViewportPoint(bounds.center);
				// Only the bounds centre is tested, against the viewport widened by 0.1 on each
				// side. In Unity a renderer counts as visible when any camera, the Scene view
				// included, renders it.
				if(v.z > 0f && v.x >= -0.1f && v.x <= 1.1f && v.y >= -0.1f && v.y <= 1.1f)
					return true;
			}
			return false;
		}

		internal static void UpdateVisibility()
		{
			Object[] cameras = FindObjectsOfType(typeof(Camera));
			foreach(Object o in FindObjectsOfType(typeof(Renderer)))
			{
				Renderer r = (Renderer)o;
				bool v = r.ComputeVisible(cameras);
				if(v == r.p_visible)
					continue;
				r.p_visible = v;
				r.gameObject.SendMessage(v ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Texture : Object
	{
		protected int p_width, p_height;
		public int width { get { return p_width; } set { p_width = value; } }
		public int height { get { return p_height; } set { p_height = value; } }
	}

	public class Texture2D : Texture
	{
		Color[] p_pixels;

		public Texture2D(int width, int height)
		{
			p_width = width;
			p_height = height;
			p_pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if(x >= 0 && y >= 0 && x < p_width && y < p_height)
				p_pixels[y * p_width + x] = color;
		}
		public void SetPixels(Color[] colors) { Array.Copy(colors, p_pixels, Math.Min(colors.Length, p_pixels.Length)); }
		/// <summary>
		/// Apply does nothing in this stub. Unity's Apply uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
	}

	public sealed class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public class GUIElement : Behaviour { }

	public class GUIText : GUIElement
	{
		public string text = "";
	}

	public class GUITexture : GUIElement
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		public Texture texture;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class TextAsset : Object
	{
		string p_text;
		public TextAsset() { p_text = ""; }
		/// <summary>Host-facing: an asset with this text.</summary>
		public TextAsset(string text) { p_text = text; }
		public string text { get { return p_text; } }
	}

	public sealed class Gizmos
	{
		public static Color color { get; set; }
		/// <summary>
		/// Nothing is drawn here. Unity draws a wireframe box in the Scene view.
		/// </summary>
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	// ---------------------------------------------------------------- sound

	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
	public enum FFTWindow { Rectangular = 0, Triangle = 1, Hamming = 2, Hanning = 3, Blackman = 4, BlackmanHarris = 5 }

	public sealed class AudioSettings
	{
		public static int outputSampleRate { get; set; } = 44100;
	}

	public class AudioClip : Object
	{
		internal float[] p_samples = new float[0];
		int p_frequency = 44100;
		int p_channels = 1;
		float p_length;

		/// <summary>Host-facing: a clip of the given samples (interleaved by channel).</summary>
		public static AudioClip Create(string name, float[] samples, int channels, int frequency)
		{
			AudioClip c = new AudioClip { name = name, p_samples = samples, p_channels = channels, p_frequency = frequency };
			c.p_length = (float)samples.Length / channels / frequency;
			return c;
		}

		/// <summary>Host-facing: a silent clip of this length (art is not part of the stand-in).</summary>
		public static AudioClip Silent(string name, float length)
		{
			AudioClip c = new AudioClip { name = name, p_length = length };
			return c;
		}

		public float length { get { return p_length; } }
		public int frequency { get { return p_frequency; } }
		public int channels { get { return p_channels; } }
		public int samples { get { return p_channels > 0 ? p_samples.Length / p_channels : 0; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		float p_volume = 1f;
		public float volume { get { return p_volume; } set { p_volume = Mathf.Clamp01(value); } }
		public float pitch = 1f;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
		[NonSerialized] float p_startedAt = -1f;
		[NonSerialized] readonly List<KeyValuePair<AudioClip, float>> p_shots = new List<KeyValuePair<AudioClip, float>>();

		/// <summary>Host-facing: every clip this source has started, by name, in order.</summary>
		[NonSerialized] public readonly List<string> played = new List<string>();

		float Elapsed { get { return (Time.realtimeSinceStartup - p_startedAt) * Math.Abs(pitch); } }

		public bool isPlaying
		{
			get
			{
				if(p_startedAt >= 0f && clip != null && (loop || Elapsed < clip.length))
					return true;
				p_shots.RemoveAll(s => Time.realtimeSinceStartup - s.Value >= s.Key.length);
				return p_shots.Count > 0;
			}
		}

		public float time
		{
			get { return p_startedAt < 0f || clip == null || clip.length <= 0f ? 0f : Elapsed % clip.length; }
		}

		public void Play()
		{
			p_startedAt = Time.realtimeSinceStartup;
			if(clip != null)
				played.Add(clip.name);
		}

		public void Stop() { p_startedAt = -1f; }

		public void PlayOneShot(AudioClip clip)
		{
			if(clip == null)
				return;
			p_shots.Add(new KeyValuePair<AudioClip, float>(clip, Time.realtimeSinceStartup));
			played.Add(clip.name);
		}

		/// <summary>The samples now playing, as the mixer outputs them (volume applied).</summary>
		public void GetOutputData(float[] samples, int channel)
		{
			Array.Clear(samples, 0, samples.Length);
			if(p_startedAt < 0f || clip == null || clip.channels == 0 || !isPlaying)
				return;
			int ch = clip.channels, pos = (int)(time * clip.frequency) - samples.Length;
			float v = mute ? 0f : volume;
			for(int i = 0; i < samples.Length; ++i)
			{
				int s = pos + i;
				if(loop && clip.samples > 0)
					s = ((s % clip.samples) + clip.samples) % clip.samples;
				int k = s * ch + Math.Min(channel, ch - 1);
				samples[i] = k >= 0 && k < clip.p_samples.Length ? clip.p_samples[k] * v : 0f;
			}
		}

		/// <summary>Magnitude spectrum of the last 2 * samples.Length output samples, windowed.</summary>
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
		{
			// This stub does not check the array length. Unity's GetSpectrumData requires a power
			// of two from 64 to 8192 and logs an error otherwise.
			int n = samples.Length * 2;
			float[] data = new float[n];
			GetOutputData(data, channel);
			double[] re = new double[n], im = new double[n];
			for(int i = 0; i < n; ++i)
				re[i] = data[i] * Window(window, i, n);
			Fft(re, im);
			for(int i = 0; i < samples.Length; ++i)
				samples[i] = (float)(Math.Sqrt(re[i] * re[i] + im[i] * im[i]) / samples.Length);
		}

		static double Window(FFTWindow w, int i, int n)
		{
			double x = 2.0 * Math.PI * i / (n - 1);
			switch(w)
			{
				case FFTWindow.Triangle: return 1.0 - Math.Abs((i - (n - 1) / 2.0) / ((n - 1) / 2.0));
				case FFTWindow.Hamming: return 0.54 - 0.46 * Math.Cos(x);
				case FFTWindow.Hanning: return 0.5 - 0.5 * Math.Cos(x);
				case FFTWindow.Blackman: return 0.42 - 0.5 * Math.Cos(x) + 0.08 * Math.Cos(2 * x);
				case FFTWindow.BlackmanHarris: return 0.35875 - 0.48829 * Math.Cos(x) + 0.14128 * Math.Cos(2 * x) - 0.01168 * Math.Cos(3 * x);
				default: return 1.0;
			}
		}

		/// <summary>In-place radix-2 FFT (n a power of two).</summary>
		static void Fft(double[] re, double[] im)
		{
			int n = re.Length;
			for(int i = 1, j = 0; i < n; ++i)
			{
				int bit = n >> 1;
				for(; (j & bit) != 0; bit >>= 1)
					j ^= bit;
				j ^= bit;
				if(i < j)
				{
					double t = re[i]; re[i] = re[j]; re[j] = t;
					t = im[i]; im[i] = im[j]; im[j] = t;
				}
			}
			for(int len = 2; len <= n; len <<= 1)
			{
				double ang = -2 * Math.PI / len;
				for(int i = 0; i < n; i += len)
					for(int k = 0; k < len / 2; ++k)
					{
						double wr = Math.Cos(ang * k), wi = Math.Sin(ang * k);
						int a = i + k, b = i + k + len / 2;
						double xr = re[b] * wr - im[b] * wi, xi = re[b] * wi + im[b] * wr;
						re[b] = re[a] - xr; im[b] = im[a] - xi;
						re[a] += xr; im[a] += xi;
					}
			}
		}
	}

	// ---------------------------------------------------------------- animation

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public class AnimationState : TrackedReference
	{
		internal AnimationClip p_clip;
		internal bool p_playing;
		public string name;
		public float time;
		public float speed = 1f;
		public float weight;
		public int layer;
		public WrapMode wrapMode;
		public bool enabled { get { return p_playing; } set { p_playing = value; } }
		public float length { get { return p_clip.length; } }
		public AnimationClip clip { get { return p_clip; } }
		public float normalizedTime
		{
			get { return p_clip.length > 0f ? time / p_clip.length : 0f; }
			set { time = value * p_clip.length; }
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		public List<AnimationClip> clips = new List<AnimationClip>();
		[NonSerialized] List<AnimationState> p_states;

		List<AnimationState> States
		{
			get
			{
				if(p_states == null)
				{
					p_states = new List<AnimationState>();
					foreach(AnimationClip c in clips)
						p_states.Add(new AnimationState { p_clip = c, name = c.name, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode });
				}
				return p_states;
			}
		}

		/// <summary>Adds a clip under a name (as the inspector's list does).</summary>
		public void AddClip(AnimationClip clip, string newName)
		{
			clip.name = newName;
			clips.Add(clip);
			p_states = null;
		}

		public AnimationState this[string name] { get { return States.Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }

		public bool isPlaying { get { return States.Exists(s => s.p_playing); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.p_playing; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = this[animation];
			if(s == null)
				return false;
			foreach(AnimationState o in States)
				if(o != s && (mode == PlayMode.StopAll || o.layer == s.layer))
					o.p_playing = false;
			s.p_playing = true;
			s.weight = 1f;
			if(s.time >= s.length || s.time < 0f || s.wrapMode != WrapMode.ClampForever)
				s.time = s.speed < 0f ? s.length : 0f;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }
		/// <summary>
		/// fadeLength is ignored, so the state starts at full weight at once. Unity fades it in,
		/// and fades the others out, over that time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

		public void Blend(string animation, float targetWeight)
		{
			AnimationState s = this[animation];
			if(s == null)
				return;
			// The weight is set at once here. Unity's Blend moves the weight towards targetWeight
			// over a fade time.
			s.weight = targetWeight;
			s.p_playing = targetWeight > 0f;
		}

		public AnimationState PlayQueued(string animation)
		{
			AnimationState s = this[animation];
			// Unity queues a copy of the state to start after the current animations. Here the
			// clip starts only when nothing is playing; otherwise the call just returns the state.
			if(s != null && !isPlaying)
				Play(animation);
			return s;
		}

		public void Stop() { foreach(AnimationState s in States) { s.p_playing = false; s.time = 0f; } }
		public void Stop(string name) { AnimationState s = this[name]; if(s != null) { s.p_playing = false; s.time = 0f; } }
		public void Rewind() { foreach(AnimationState s in States) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = this[name]; if(s != null) s.time = 0f; }

		void Tick(float dt)
		{
			foreach(AnimationState s in States)
			{
				if(!s.p_playing)
					continue;
				s.time += dt * s.speed;
				bool over = s.speed >= 0f ? s.time >= s.length : s.time <= 0f;
				if(over && (s.wrapMode == WrapMode.Once || s.wrapMode == WrapMode.Default))
				{
					s.p_playing = false;
					s.time = 0f;
				}
			}
		}

		internal static void TickAll(float dt)
		{
			foreach(Object o in FindObjectsOfType(typeof(Animation)))
				if(((Animation)o).enabled)
					((Animation)o).Tick(dt);
		}
	}

	// ---------------------------------------------------------------- particles

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float duration = 1f;
		[NonSerialized] float p_startedAt = -1f;
		[NonSerialized] float p_time;

		public bool isPlaying { get { return p_startedAt >= 0f; } }
		public float time { get { return p_startedAt >= 0f ? Time.time - p_startedAt : p_time; } set { p_time = value; if(p_startedAt >= 0f) p_startedAt = Time.time - value; } }
		public void Play() { p_startedAt = Time.time - p_time; }
		public void Stop() { p_time = time; p_startedAt = -1f; }
		/// <summary>
		/// Clear does nothing in this stub, which holds no particles. Unity's Clear removes all
		/// live particles.
		/// </summary>
		public void Clear() { }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}
}

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
}
