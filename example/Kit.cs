using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers for the scene builders: objects are made inactive and woken together at the end, as a
/// scene load does, so each Awake sees its fields set and the other objects present.
/// </summary>
public static class Kit
{
	static readonly List<GameObject> sp_roots = new List<GameObject>();
	static GameObject sp_prefabs;
	static GameObject sp_assets;

	public const int c_uiLayer = 5;

	public static GameObject Root(string i_name)
	{
		GameObject l_go = new GameObject(i_name);
		l_go.SetActive(false);
		sp_roots.Add(l_go);
		return l_go;
	}

	/// <summary>A root for widgets: on the UI layer, far from the world's colliders (as a UI root is).</summary>
	public static GameObject UiRoot(string i_name)
	{
		GameObject l_go = Root(i_name);
		l_go.layer = c_uiLayer;
		l_go.transform.position = new Vector3(0.0f, 1000.0f, 0.0f);
		return l_go;
	}

	public static GameObject Obj(string i_name, GameObject i_parent)
	{
		GameObject l_go = new GameObject(i_name);
		l_go.transform.parent = i_parent.transform;
		l_go.transform.localPosition = Vector3.zero;
		l_go.layer = i_parent.layer;
		return l_go;
	}

	public static T Add<T>(GameObject i_parent, string i_name) where T : Component
	{
		return Obj(i_name, i_parent).AddComponent<T>();
	}

	/// <summary>An asset (a font): under an inactive holder that lasts across scenes.</summary>
	public static GameObject Asset(string i_name)
	{
		if(sp_assets == null)
		{
			sp_assets = new GameObject("Assets");
			sp_assets.SetActive(false);
			Object.DontDestroyOnLoad(sp_assets);
		}
		return Obj(i_name, sp_assets);
	}

	/// <summary>A template object: under an inactive holder, copied by Instantiate.</summary>
	public static GameObject Prefab(string i_name)
	{
		if(sp_prefabs == null)
		{
			sp_prefabs = new GameObject("Prefabs");
			sp_prefabs.SetActive(false);
		}
		return Obj(i_name, sp_prefabs);
	}

	public static UILabel Label(GameObject i_parent, string i_name, string i_text)
	{
		UILabel l_label = Add<UILabel>(i_parent, i_name);
		l_label.text = i_text;
		l_label.font = Font;
		return l_label;
	}

	public static UISprite Sprite(GameObject i_parent, string i_name)
	{
		return Add<UISprite>(i_parent, i_name);
	}

	/// <summary>A widget that takes taps: a box collider and a button.</summary>
	public static UIButton Button(GameObject i_parent, string i_name)
	{
		GameObject l_go = Obj(i_name, i_parent);
		l_go.layer = c_uiLayer;
		l_go.AddComponent<BoxCollider>();
		return l_go.AddComponent<UIButton>();
	}

	/// <summary>A button that sends a function to a target by name when clicked.</summary>
	public static UIButton Button(GameObject i_parent, string i_name, GameObject i_target, string i_function)
	{
		UIButton l_button = Button(i_parent, i_name);
		UIButtonMessage l_message = l_button.gameObject.AddComponent<UIButtonMessage>();
		l_message.target = i_target;
		l_message.functionName = i_function;
		return l_button;
	}

	public static GuiNotify Notify(GameObject i_parent, string i_name, GuiNotifyTarget i_target, int i_parameter)
	{
		GuiNotify l_notify = Button(i_parent, i_name).gameObject.AddComponent<GuiNotify>();
		l_notify._target = i_target;
		l_notify._parameter = i_parameter;
		return l_notify;
	}

	public static T Tween<T>(GameObject i_go, float i_duration) where T : UITweener
	{
		T l_tween = i_go.AddComponent<T>();
		l_tween.duration = i_duration;
		l_tween.enabled = false;
		return l_tween;
	}

	/// <summary>An animation with the given looping clips, and the manager that plays them by name.</summary>
	public static T Moves<T>(GameObject i_go, params string[] i_clips) where T : AnimationManager
	{
		Animation l_animation = i_go.AddComponent<Animation>();
		T l_manager = i_go.AddComponent<T>();
		l_manager._animations = new AnimationItem[i_clips.Length];
		for(int i = 0; i < i_clips.Length; ++i)
		{
			l_animation.AddClip(new AnimationClip { length = 1.0f, name = i_clips[i] }, i_clips[i]);
			l_manager._animations[i] = new AnimationItem { _clipName = i_clips[i], _wrapMode = WrapMode.Loop };
		}
		return l_manager;
	}

	/// <summary>The effect's step switches the target on or off (its children with it).</summary>
	public static DFXObjectEnableEffect Switch(DFXSequence i_effect, GameObject i_target, bool i_active)
	{
		DFXObjectEnableEffect l_switch = i_effect.transform.GetChild(0).gameObject.AddComponent<DFXObjectEnableEffect>();
		l_switch._affects = DFXModifiesObject.Specific;
		l_switch._transform = i_target.transform;
		l_switch._activeValue = i_active;
		return l_switch;
	}

	/// <summary>An effect: a sequence with one step that logs its message and lasts the duration.</summary>
	public static DFXSequence Effect(GameObject i_parent, string i_name, string i_message, float i_duration)
	{
		GameObject l_go = Obj(i_name, i_parent);
		DFXSequence l_sequence = l_go.AddComponent<DFXSequence>();
		GameObject l_step = Obj(i_name + "Step", l_go);
		l_step.AddComponent<DFXTimedStep>()._duration = i_duration;
		l_step.AddComponent<DFXDebugEffect>()._message = i_message;
		return l_sequence;
	}

	static UIFont sp_font;
	public static UIFont Font
	{
		get
		{
			if(sp_font == null)
			{
				sp_font = Asset("Font").AddComponent<UIFont>();
			}
			return sp_font;
		}
	}

	public static Texture2D Texture()
	{
		return new Texture2D(4, 4) { name = "blank" };
	}

	public static AudioClip Clip(string i_name)
	{
		return AudioClip.Silent(i_name, 1.0f);
	}

	public static TextAsset Text(string i_file)
	{
		string l_path = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Data", i_file);
		return new TextAsset(System.IO.File.ReadAllText(l_path)) { name = i_file };
	}

	/// <summary>Ends the builder: every root made since the last call is woken.</summary>
	public static void Wake()
	{
		if(sp_prefabs != null)
		{
			sp_prefabs = null;
		}
		Engine.ActivateRoots(sp_roots);
		sp_roots.Clear();
	}
}
