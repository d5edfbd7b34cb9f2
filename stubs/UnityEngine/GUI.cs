// Part of the engine's stand-in (UnityEngine): the immediate-mode GUI of OnGUI. Nothing is drawn;
// each frame records the texts drawn, so the host can print them, and a button returns true once
// when the host has queued a click on its text.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle { }
	public class GUISkin : ScriptableObject { }
	public sealed class GUILayoutOption { }

	public class GUI
	{
		public delegate void WindowFunction(int id);

		static readonly List<string> sp_drawn = new List<string>();
		static readonly List<string> sp_last = new List<string>();
		static readonly List<string> sp_clicks = new List<string>();

		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static GUISkin skin { get; set; }

		/// <summary>Host-facing: the texts drawn by OnGUI in the last frame.</summary>
		public static IList<string> Drawn { get { return sp_last.AsReadOnly(); } }

		/// <summary>Host-facing: clicks the button with this text in the next OnGUI.</summary>
		public static void Click(string text) { sp_clicks.Add(text); }

		internal static void BeginFrame() { sp_drawn.Clear(); }
		internal static void EndFrame()
		{
			sp_last.Clear();
			sp_last.AddRange(sp_drawn);
		}
		internal static void Clear()
		{
			sp_drawn.Clear();
			sp_last.Clear();
			sp_clicks.Clear();
		}

		internal static void Record(string kind, string text)
		{
			if(!string.IsNullOrEmpty(text))
				sp_drawn.Add(kind + text);
		}

		internal static bool Pressed(string text)
		{
			Record("[button] ", text);
			return sp_clicks.Remove(text);
		}

		public static bool Button(Rect position, string text) { return Pressed(text); }
		public static void Label(Rect position, string text) { Record("", text); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("", text); }
		public static void Box(Rect position, string text) { Record("[box] ", text); }
		public static void DrawTexture(Rect position, Texture image) { }
		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Record("[window] ", text);
			func(id);
			return clientRect;
		}
	}

	public class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("", text); }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(); }

		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
		{
			return GUI.Window(id, screenRect, func, text);
		}
	}
}
