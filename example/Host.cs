/*
 * Drives the game from typed commands. Start sends all output to the given writer, resets the
 * engine, loads prefs, sets the ignored layer collisions, registers the scene builders by name,
 * loads one scene and runs a frame, so it must run before Execute. Execute splits a line into
 * words and dispatches on the first. Input commands set simulated mouse, key, tilt or microphone
 * state and then run frames so the scene reacts before the next command. Look walks the active
 * hierarchy and the level's objects and returns a text picture of what is drawn, what takes taps,
 * what sounds and where the player stands.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// The host's part: registers the scenes, loads the first one and runs the typed commands.
/// </summary>
public static class Host
{
	/// <summary>
	/// Starts as the console and is replaced in Start; every message from Execute and Look goes
	/// here.
	/// </summary>
	static TextWriter sp_out = Console.Out;

	/// <summary>Loads the first scene (the menu, or the samples) and runs its first frame.</summary>
	public static void Start(TextWriter i_out, string i_scene = "menu")
	{
		sp_out = i_out;
		Engine.Output = i_out;
		Engine.Reset();
		// the samples keep their own prefs file (their cheater's coins stay out of the game's)
		if(i_scene == "samples" && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_PREFS")))
		{
			Environment.SetEnvironmentVariable("UNITY_PREFS", System.IO.Path.Combine(Directory.GetCurrentDirectory(), "samples-playerprefs.txt"));
		}
		PlayerPrefs.Load();
		// The project's layer collision matrix: monsters do not touch the map's grass and tiles.
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Enemies"), LayerMask.NameToLayer("Ground"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("PlayerNoGrass"), LayerMask.NameToLayer("Ground"));
		// Scenes are registered by name with builder delegates; world1, world2 and samples share
		// WorldScene.Build, and samples passes true as its extra argument. i_scene must be one of
		// these five names.
		Engine.AddScene("menu", MenuScene.Build);
		Engine.AddScene("world1", () => WorldScene.Build(1));
		Engine.AddScene("world2", () => WorldScene.Build(2));
		Engine.AddScene("comic", ComicScene.Build);
		Engine.AddScene("samples", () => WorldScene.Build(1, true));
		Engine.LoadScene(i_scene);
		Engine.Frame();
	}

	/// <summary>Runs one command; false at quit.</summary>
	public static bool Execute(string i_line)
	{
		// Words are split on spaces with empty entries dropped, so "  tap   Pause " gives ["tap",
		// "Pause"] and a blank line does nothing.
		string[] l_words = i_line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if(l_words.Length == 0)
		{
			return true;
		}
		// The trimmed text after the first word, inner spaces kept: for "mic my clip.wav" it is
		// "my clip.wav". tap, mic and gui take it whole, because their arguments may contain
		// spaces.
		string l_rest = i_line.Trim().Substring(l_words[0].Length).Trim();
		try
		{
			switch(l_words[0])
			{
				case "quit": return false;
				case "frames": Engine.Frames(int.Parse(l_words[1])); break;
				case "wait": Engine.RunSeconds(float.Parse(l_words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
				case "tap": Tap(l_rest); break;
				// press and move both go through Finger with the button held, so they only differ
				// in name.
				case "press": Finger(true, l_words); break;
				case "tile": Tile(int.Parse(l_words[1]), int.Parse(l_words[2])); break;
				case "move": Finger(true, l_words); break;
				// release lifts the button where the pointer last was.
				case "release": Input.SetMouse(0, false, Input.mousePosition); Engine.Frames(2); break;
				// Without a second word the key is held for 0 seconds.
				case "key": Key(l_words[1], l_words.Length > 2 ? F(l_words[2]) : 0.0f); break;
				case "tilt": Input.acceleration = new Vector3(F(l_words[1]), F(l_words[2]), F(l_words[3])); Engine.Frame(); break;
				case "mic": Microphone.wavFile = l_rest; break;
				case "gui": GUI.Click(l_rest); Engine.Frame(); break;
				case "pause": Engine.Pause(true); Engine.Frame(); break;
				case "resume": Engine.Pause(false); Engine.Frame(); break;
				case "look": sp_out.Write(Look()); break;
				default: sp_out.WriteLine("unknown command: " + l_words[0]); break;
			}
		}
		catch(Exception e) when(e is FormatException || (e is IndexOutOfRangeException && e.TargetSite.DeclaringType == typeof(Host)))
		{
			sp_out.WriteLine("bad arguments: " + i_line.Trim());
		}
		// Game code can ask to quit too, and this is checked after every command, so the command
		// loop ends either way.
		if(Application.quitRequested)
		{
			return false;
		}
		return true;
	}

	static float F(string i_text)
	{
		// Invariant culture reads "0.5" as one half whatever the machine's locale.
		return float.Parse(i_text, System.Globalization.CultureInfo.InvariantCulture);
	}

	static void Finger(bool i_down, string[] i_words)
	{
		// Coordinates are screen pixels; two frames run after the pointer is set.
		Input.SetMouse(0, i_down, new Vector3(F(i_words[1]), F(i_words[2]), 0.0f));
		Engine.Frames(2);
	}

	/// <summary>A tap on the screen point of a tile of the level being played.</summary>
	static void Tile(int i_x, int i_y)
	{
		// Without a Logic in the scene, or before it has a map, nothing is tapped and "no level"
		// is printed.
		Logic l_logic = UnityEngine.Object.FindObjectOfType(typeof(Logic)) as Logic;
		if(l_logic == null || l_logic.CurrentMap == null)
		{
			sp_out.WriteLine("no level");
			return;
		}
		// The tile's world position goes through the main camera to a screen point; down and up
		// are both set there before any frame runs.
		Vector3 l_screen = Camera.main.WorldToScreenPoint(l_logic.CurrentMap.Tile2World(new Vector2i(i_x, i_y)));
		Input.SetMouse(0, true, l_screen);
		Input.SetMouse(0, false, l_screen);
		Engine.Frames(2);
	}

	static void Key(string i_name, float i_seconds)
	{
		KeyCode l_key;
		// The name is parsed ignoring case, so "space" gives KeyCode.Space; an unknown name prints
		// a message and holds nothing.
		if(!Enum.TryParse(i_name, true, out l_key))
		{
			sp_out.WriteLine("unknown key: " + i_name);
			return;
		}
		// The key stays down for i_seconds of engine time, then is lifted and two frames run.
		Input.SetKey(l_key, true);
		Engine.RunSeconds(i_seconds);
		Input.SetKey(l_key, false);
		Engine.Frames(2);
	}

	/// <summary>As UICamera delivers a tap on a widget: OnPress(true), OnPress(false), OnClick.</summary>
	static void Tap(string i_path)
	{
		GameObject l_go = Find(i_path);
		if(l_go == null)
		{
			sp_out.WriteLine("no object: " + i_path);
			return;
		}
		// Only an object with an enabled collider takes a tap, as only such an object is hit by a
		// UICamera ray.
		if(l_go.collider == null || !l_go.collider.enabled)
		{
			sp_out.WriteLine("does not take taps: " + i_path);
			return;
		}
		// DontRequireReceiver lets an object without OnPress or OnClick handlers take the tap
		// without an error.
		l_go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		l_go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		l_go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Engine.Frame();
	}

	/// <summary>A GameObject.Find path or name, else the first active object whose path ends with it.</summary>
	static GameObject Find(string i_path)
	{
		// An exact path or name wins; otherwise the first object in Hierarchy order whose full
		// path ends in "/" + i_path. The leading slash matches whole names: "Retry" finds
		// "HUD/GameOver/Retry" but not "HUD/OverRetry".
		GameObject l_go = GameObject.Find(i_path);
		if(l_go != null)
		{
			return l_go;
		}
		foreach(Transform l_t in Hierarchy())
		{
			if(Path(l_t).EndsWith("/" + i_path))
			{
				return l_t.gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// Depth-first, parent before children: roots are pushed in reverse so they pop in their found
	/// order, and children likewise pop in index order. A child whose activeSelf is false is
	/// skipped along with everything under it.
	/// </summary>
	static IEnumerable<Transform> Hierarchy()
	{
		List<Transform> l_roots = new List<Transform>();
		foreach(Transform l_t in UnityEngine.Object.FindObjectsOfType<Transform>())
		{
			if(l_t.parent == null)
			{
				l_roots.Add(l_t);
			}
		}
		Stack<Transform> l_stack = new Stack<Transform>();
		for(int i = l_roots.Count - 1; i >= 0; --i)
		{
			l_stack.Push(l_roots[i]);
		}
		while(l_stack.Count > 0)
		{
			Transform l_t = l_stack.Pop();
			yield return l_t;
			for(int i = l_t.childCount - 1; i >= 0; --i)
			{
				if(l_t.GetChild(i).gameObject.activeSelf)
				{
					l_stack.Push(l_t.GetChild(i));
				}
			}
		}
	}

	static string Path(Transform i_t)
	{
		// Names joined from the root down, e.g. "HUD/PausePanel/Continue".
		return i_t.parent == null ? i_t.name : Path(i_t.parent) + "/" + i_t.name;
	}

	/// <summary>The screen: texts, what takes taps, what OnGUI drew, and the player's tile.</summary>
	public static string Look()
	{
		StringBuilder l_b = new StringBuilder();
		// Each report starts with the loaded scene's name, then one line per item seen.
		l_b.AppendLine("--- scene " + Application.loadedLevelName);
		foreach(Transform l_t in Hierarchy())
		{
			GameObject l_go = l_t.gameObject;
			// NGUI draws a widget through the nearest panel above it: a disabled panel draws none.
			UIPanel l_panel = NGUITools.FindInParents<UIPanel>(l_go);
			// An object with no panel above it counts as drawn.
			bool l_drawn = l_panel == null || l_panel.enabled;
			UILabel l_label = l_go.GetComponent<UILabel>();
			// nor is a widget faded out
			UIWidget l_widget = l_go.GetComponent<UIWidget>();
			// A widget with alpha 0 counts as not drawn, so its label, sprite and texture lines
			// are left out.
			l_drawn = l_drawn && (l_widget == null || l_widget.color.a > 0.0f);
			if(l_drawn && l_label != null && l_label.enabled)
			{
				l_b.AppendLine(Path(l_t) + ": " + l_label.text);
			}
			UISprite l_sprite = l_go.GetComponent<UISprite>();
			// A sprite with no sprite name is not reported.
			if(l_drawn && l_sprite != null && l_sprite.enabled && !string.IsNullOrEmpty(l_sprite.spriteName))
			{
				l_b.AppendLine(Path(l_t) + " [sprite] " + l_sprite.spriteName);
			}
			UITexture l_texture = l_go.GetComponent<UITexture>();
			if(l_drawn && l_texture != null && l_texture.enabled)
			{
				l_b.AppendLine(Path(l_t) + " [texture]" + (l_texture.material != null && l_texture.material.mainTexture != null ? " " + l_texture.material.mainTexture.name : ""));
			}
			GUIText l_text = l_go.GetComponent<GUIText>();
			// GUIText is not drawn through a panel, so it is reported without the l_drawn check.
			if(l_text != null && l_text.enabled)
			{
				l_b.AppendLine(Path(l_t) + ": " + l_text.text);
			}
			// Only objects with one of these tap components and an enabled collider are listed as
			// tappable; a checkbox also shows its state.
			bool l_taps = l_go.GetComponent<UIButton>() != null || l_go.GetComponent<UIImageButton>() != null || l_go.GetComponent<UICheckbox>() != null
				|| l_go.GetComponent<GuiNotify>() != null || l_go.GetComponent<HudNotify>() != null;
			if(l_taps && l_go.collider != null && l_go.collider.enabled)
			{
				UICheckbox l_check = l_go.GetComponent<UICheckbox>();
				l_b.AppendLine("[tap] " + Path(l_t) + (l_check != null ? (l_check.isChecked ? " (on)" : " (off)") : ""));
			}
		}
		foreach(AudioSource l_source in UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)))
		{
			// The last clip in played is reported, and a muted source shows volume 0.00.
			if(l_source.isPlaying && l_source.played.Count > 0)
			{
				l_b.AppendLine("[sound] " + Path(l_source.transform) + ": " + l_source.played[l_source.played.Count - 1] + " volume " + (l_source.mute ? 0.0f : l_source.volume).ToString("0.00"));
			}
		}
		foreach(Condition l_condition in UnityEngine.Object.FindObjectsOfType(typeof(Condition)))
		{
			l_b.AppendLine("[condition] " + l_condition._id + " " + l_condition._value);
		}
		foreach(GameObject l_sample in GameObject.FindGameObjectsWithTag("Sample"))
		{
			Renderer l_renderer = l_sample.GetComponentInChildren<Renderer>();
			string l_playing = Playing(l_sample.GetComponents<Animation>());
			Material l_material = l_renderer != null ? l_renderer.sharedMaterial : null;
			// The heading is the y angle rounded, so 89.6 shows as 90; hidden means the first
			// renderer found is disabled.
			l_b.AppendLine("[sample] " + l_sample.name + " at " + l_sample.transform.position + " turned " + Mathf.RoundToInt(l_sample.transform.eulerAngles.y) + " scale " + l_sample.transform.localScale.x + l_playing
				+ (l_material != null && l_material.name != "" ? " material " + l_material.name : "") + (l_renderer != null && !l_renderer.enabled ? " hidden" : ""));
		}
		ImageEffectBase l_effect = Camera.main != null ? Camera.main.GetComponent<ImageEffectBase>() : null;
		if(l_effect != null && l_effect.enabled)
		{
			l_b.AppendLine("[camera] image effect on");
		}
		foreach(string l_drawn in GUI.Drawn)
		{
			l_b.AppendLine("[gui] " + l_drawn);
		}
		GVars l_vars = UnityEngine.Object.FindObjectOfType(typeof(GVars)) as GVars;
		if(l_vars != null)
		{
			l_b.AppendLine("[level] running " + l_vars._levelRunning + " health " + l_vars._health + " coins " + l_vars._coins + " fuel " + l_vars._fuel
				+ " grass " + l_vars._grassCount + (l_vars._time >= 0.0f ? " time " + Mathf.CeilToInt(l_vars._time) : ""));
		}
		Logic l_logic = UnityEngine.Object.FindObjectOfType(typeof(Logic)) as Logic;
		TiledMap l_map = l_logic != null ? l_logic.CurrentMap : null;
		// Monsters are reported only when a map exists and they sit on the Enemies layer, and
		// tiles come from the map's World2Tile.
		foreach(GameObject l_monster in GameObject.FindGameObjectsWithTag("Enemy"))
		{
			if(l_map != null && l_monster.layer == LayerMask.NameToLayer("Enemies"))
			{
				Renderer l_body = l_monster.GetComponentInChildren<Renderer>();
				l_b.AppendLine("[monster] " + l_monster.name + " tile " + l_map.World2Tile(l_monster.transform.position) + (l_body != null && !l_body.enabled ? " hidden" : ""));
			}
		}
		foreach(PowerUp l_powerUp in UnityEngine.Object.FindObjectsOfType(typeof(PowerUp)))
		{
			if(l_map != null)
			{
				l_b.AppendLine("[power-up] tile " + l_map.World2Tile(l_powerUp.transform.position));
			}
		}
		foreach(Onomatopeia l_word in UnityEngine.Object.FindObjectsOfType(typeof(Onomatopeia)))
		{
			if(l_word.enabled && l_word._config != null)
			{
				l_b.AppendLine("[word] " + l_word._config._name);
			}
		}
		Twister l_twister = UnityEngine.Object.FindObjectOfType(typeof(Twister)) as Twister;
		if(l_twister != null && l_twister.enabled && l_map != null)
		{
			l_b.AppendLine("[twister] tile " + l_map.World2Tile(l_twister.transform.position));
		}
		GameObject l_player = GameObject.FindWithTag("Player");
		if(l_player != null)
		{
			PacManMovement l_move = l_player.GetComponent<PacManMovement>();
			if(l_move != null)
			{
				// This needs a main camera whenever a player with PacManMovement exists.
				Vector3 l_screen = Camera.main.WorldToScreenPoint(l_player.transform.position);
				l_b.AppendLine("[player] tile " + l_move.TileCoord + " at screen " + Mathf.RoundToInt(l_screen.x) + " " + Mathf.RoundToInt(l_screen.y)
					+ " mower " + l_player.GetComponent<LawnMowerController>()._current + (l_move.IsGod ? " god" : "") + (l_move.IsInvisible ? " invisible" : "") + Playing(l_player.GetComponentsInChildren<Animation>()));
			}
		}
		return l_b.ToString();
	}

	/// <summary>
	/// One " playing &lt;state&gt;" for each state playing across all the animations given; empty
	/// when none plays.
	/// </summary>
	static string Playing(Animation[] i_animations)
	{
		string l_playing = "";
		foreach(Animation l_animation in i_animations)
		{
			foreach(AnimationState l_state in l_animation)
			{
				l_playing += l_animation.IsPlaying(l_state.name) ? " playing " + l_state.name : "";
			}
		}
		return l_playing;
	}
}
