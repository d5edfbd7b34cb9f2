// Replacement for NGUI (Tasharen's UI plugin, 2.x API): the widgets, panels, buttons, checkbox, slider,
// grid, drag panel, events and tweens that the game calls, written from its callers. Nothing is drawn;
// widgets keep what the code sets, UICamera turns the host's presses into OnPress/OnClick/OnDrag on the
// widget hit, and tweens really interpolate over frames.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public Material material;

	public Transform cachedTransform { get { return transform; } }

	/// <summary>Snaps the widget to whole pixels.</summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(Mathf.Round(s.x), Mathf.Round(s.y), s.z);
	}
}

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle { None, Uncolored, Colored }

	/// <summary>Line height in pixels; glyphs are half as wide.</summary>
	public int size = 32;
	public UIFont replacement;

	static readonly Regex sp_codes = new Regex(@"\[([0-9a-fA-F]{6}|-)\]");

	/// <summary>Printed size relative to the font size: width of the longest line (glyphs half a line
	/// high), height in lines. With encoding, colour codes take no room.</summary>
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		if(replacement != null && replacement != this)
			return replacement.CalculatePrintedSize(text, encoding, symbolStyle);
		if(string.IsNullOrEmpty(text))
			return Vector2.zero;
		if(encoding)
			text = sp_codes.Replace(text, "");
		string[] lines = text.Split('\n');
		int longest = 0;
		foreach(string l in lines)
			longest = Math.Max(longest, l.Length);
		return new Vector2(longest * 0.5f, lines.Length);
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;
	[SerializeField] int mLineWidth;
	[SerializeField] int mMaxLineCount;
	public Color effectColor = Color.black;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public UIFont font { get { return mFont; } set { mFont = value; } }
	public int lineWidth { get { return mLineWidth; } set { mLineWidth = value; } }
	public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = value; } }

	/// <summary>The printed text's size relative to the font size (lines wrapped at lineWidth).</summary>
	public Vector2 relativeSize
	{
		get
		{
			if(mFont == null)
				return Vector2.zero;
			Vector2 s = mFont.CalculatePrintedSize(mText, true, UIFont.SymbolStyle.None);
			float scale = transform.localScale.x;
			if(mLineWidth > 0 && scale > 0f && s.x * scale > mLineWidth)
			{
				float lines = Mathf.Ceil(s.x * scale / mLineWidth);
				s = new Vector2(mLineWidth / scale, s.y * lines);
			}
			return s;
		}
	}
}

public class UIAtlas : MonoBehaviour { }

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UISlicedSprite : UISprite { }

public class UITexture : UIWidget
{
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);
	public Rect uvRect { get { return mRect; } set { mRect = value; } }
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] Vector4 mClipRange;
	/// <summary>Centre x, y and size x, y of the clipped area.</summary>
	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UIAnchor : MonoBehaviour { }

public class UIStretch : MonoBehaviour
{
	public enum Style { None, Horizontal, Vertical, Both, BasedOnHeight }
	public Style style;
}

/// <summary>Disabling the button disables its collider, so presses no longer reach it.</summary>
public class UIButton : MonoBehaviour
{
	public bool isEnabled
	{
		get { Collider c = collider; return c != null && c.enabled; }
		set
		{
			Collider c = collider;
			if(c != null)
				c.enabled = value;
		}
	}
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
}

/// <summary>Holds a checked state; a click toggles it. A change is sent to the receiver's function
/// and to onStateChange; the state set before Start is announced once at Start.</summary>
public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public UISprite checkSprite;
	public bool startsChecked = true;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public OnStateChange onStateChange;
	/// <summary>The checkboxes under it are a radio group: checking one clears the others.</summary>
	public Transform radioButtonRoot;

	bool mChecked = true;
	bool mStarted;

	public bool isChecked { get { return mChecked; } set { Set(value); } }

	void Start()
	{
		mStarted = true;
		mChecked = !startsChecked;
		Set(startsChecked);
	}

	void OnClick()
	{
		// a checked box of a radio group stays checked
		if(enabled && (radioButtonRoot == null || !mChecked))
			isChecked = !isChecked;
	}

	void Set(bool state)
	{
		if(!mStarted)
		{
			mChecked = state;
			startsChecked = state;
			Show();
			return;
		}
		if(mChecked == state)
			return;
		mChecked = state;
		Show();
		if(state && radioButtonRoot != null)
			foreach(UICheckbox l_other in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
				if(l_other != this)
					l_other.Set(false);
		if(eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		if(onStateChange != null)
			onStateChange(mChecked);
	}

	void Show()
	{
		if(checkSprite != null)
			checkSprite.color = new Color(checkSprite.color.r, checkSprite.color.g, checkSprite.color.b, mChecked ? 1f : 0f);
	}
}

/// <summary>Holds a value from 0 to 1; a change is sent to the receiver's function.</summary>
public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	[SerializeField] float rawValue = 1f;

	public float sliderValue
	{
		get { return rawValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if(v == rawValue)
				return;
			rawValue = v;
			if(eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, v, SendMessageOptions.DontRequireReceiver);
		}
	}
}

/// <summary>Lays its children out in cells, in rows of maxPerLine.</summary>
public class UIGrid : MonoBehaviour
{
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if(repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		foreach(Transform t in transform)
			if(!hideInactive || t.gameObject.activeSelf)
				list.Add(t);
		int x = 0, y = 0;
		foreach(Transform t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, depth);
			if(++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

/// <summary>A panel moved by drags: the object moves and its clip range moves the other way, so the
/// clipped window stays put while the contents scroll.</summary>
public class UIDraggablePanel : MonoBehaviour
{
	public Vector3 scale = new Vector3(1f, 0f, 0f);

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel panel = GetComponent<UIPanel>();
		if(panel != null)
		{
			Vector4 c = panel.clipRange;
			panel.clipRange = new Vector4(c.x - relative.x, c.y - relative.y, c.z, c.w);
		}
	}

	public void Drag(Vector2 delta)
	{
		SpringPanel spring = GetComponent<SpringPanel>();
		if(spring != null)
			spring.enabled = false;
		MoveRelative(Vector3.Scale(new Vector3(delta.x, delta.y, 0f), scale));
	}
}

/// <summary>Contents of a draggable panel: drags on it move the panel.</summary>
public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void OnDrag(Vector2 delta)
	{
		if(enabled && draggablePanel != null)
			draggablePanel.Drag(delta);
	}
}

/// <summary>Springs a draggable panel to a target position.</summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	void Update()
	{
		float dt = Time.timeScale > 0f ? Time.deltaTime / Time.timeScale : Engine.FrameStep;
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - (float)Math.Exp(-strength * dt));
		if((after - target).magnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		UIDraggablePanel drag = GetComponent<UIDraggablePanel>();
		if(drag != null)
			drag.MoveRelative(after - before);
		else
			transform.localPosition = after;
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick()
	{
		if(onClick != null)
			onClick(gameObject);
	}

	public static UIEventListener Get(GameObject go)
	{
		return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
	}
}

/// <summary>Where the host's presses reach the game. Each frame it casts the mouse through its camera
/// at the colliders of its layers: a press sends OnPress(true) to the object hit (or to fallThrough
/// when none is hit), moving while pressed sends OnDrag, and the release sends OnPress(false) and,
/// over the same object, OnClick. The deepest camera is asked first.</summary>
public class UICamera : MonoBehaviour
{
	public static GameObject fallThrough;

	public int eventReceiverMask = -1;
	public float mouseClickThreshold = 10f;

	static readonly List<UICamera> sp_list = new List<UICamera>();
	static GameObject sp_pressed;
	static Vector3 sp_pressPos;
	static Vector3 sp_lastPos;
	static bool sp_dragged;
	static int sp_frame = -1;

	Camera cachedCamera { get { return GetComponent<Camera>(); } }

	void OnEnable() { sp_list.Add(this); }
	void OnDisable() { sp_list.Remove(this); }

	public static UICamera FindCameraForLayer(int layer)
	{
		foreach(UICamera c in sp_list)
			if(c.cachedCamera != null && (c.cachedCamera.cullingMask & (1 << layer)) != 0)
				return c;
		return null;
	}

	/// <summary>The object under a screen point, through every UI camera, deepest first.</summary>
	public static GameObject Raycast(Vector3 screenPos)
	{
		List<UICamera> cams = sp_list.FindAll(c => c.enabled && c.cachedCamera != null && c.cachedCamera.enabled);
		cams.Sort((a, b) => b.cachedCamera.depth.CompareTo(a.cachedCamera.depth));
		foreach(UICamera c in cams)
		{
			Camera cam = c.cachedCamera;
			if(!cam.pixelRect.Contains(screenPos))
				continue;
			RaycastHit hit;
			if(Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit, cam.farClipPlane, cam.cullingMask & c.eventReceiverMask))
				return hit.collider.gameObject;
		}
		return null;
	}

	void Update()
	{
		// every UICamera shares one pointer: handle it once a frame
		if(sp_frame == Time.frameCount)
			return;
		sp_frame = Time.frameCount;
		Vector3 pos = Input.mousePosition;
		if(Input.GetMouseButtonDown(0))
		{
			sp_pressed = Raycast(pos) ?? fallThrough;
			sp_pressPos = sp_lastPos = pos;
			sp_dragged = false;
			Notify(sp_pressed, "OnPress", true);
		}
		else if(Input.GetMouseButton(0) && sp_pressed != null && pos != sp_lastPos)
		{
			if((pos - sp_pressPos).magnitude > mouseClickThreshold)
				sp_dragged = true;
			Notify(sp_pressed, "OnDrag", (Vector2)(pos - sp_lastPos));
			sp_lastPos = pos;
		}
		if(Input.GetMouseButtonUp(0))
		{
			GameObject pressed = sp_pressed;
			sp_pressed = null;
			Notify(pressed, "OnPress", false);
			if(pressed != null && !sp_dragged && (Raycast(pos) ?? fallThrough) == pressed)
				Notify(pressed, "OnClick", null);
		}
	}

	static void Notify(GameObject go, string message, object arg)
	{
		if(go != null)
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}
}

public static class NGUITools
{
	/// <summary>Activates the object (and its children too when none of them is active, as NGUI does),
	/// or deactivates it.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		if(go == null)
			return;
		if(!state)
		{
			go.SetActive(false);
			return;
		}
		go.SetActive(true);
		bool anyActive = false;
		foreach(Transform t in go.transform)
			anyActive |= t.gameObject.activeSelf;
		if(!anyActive)
			foreach(Transform t in go.transform)
				SetActive(t.gameObject, true);
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		if(parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for(Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if(c != null)
				return c;
		}
		return null;
	}

	static AudioSource sp_source;

	/// <summary>Plays the clip once on a listener-side source.</summary>
	public static AudioSource PlaySound(AudioClip clip)
	{
		if(clip == null)
			return null;
		if(sp_source == null)
		{
			GameObject go = new GameObject("NGUI sound");
			UnityEngine.Object.DontDestroyOnLoad(go);
			sp_source = go.AddComponent<AudioSource>();
		}
		sp_source.PlayOneShot(clip);
		return sp_source;
	}
}

/// <summary>Reads "key = value" lines of a text asset; lines starting with a comment character and
/// lines without '=' are skipped.</summary>
public class ByteReader
{
	readonly string mText;

	public ByteReader(TextAsset asset) { mText = asset != null ? asset.text : ""; }

	public Dictionary<string, string> ReadDictionary(string commentChars)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		AddToDictionary(dict, commentChars);
		return dict;
	}

	public void AddToDictionary(Dictionary<string, string> dict, string commentChars)
	{
		foreach(string raw in mText.Split('\n'))
		{
			string line = raw.TrimEnd('\r');
			string trimmed = line.TrimStart();
			if(trimmed.Length == 0 || (!string.IsNullOrEmpty(commentChars) && commentChars.IndexOf(trimmed[0]) >= 0))
				continue;
			int eq = line.IndexOf('=');
			if(eq < 0)
				continue;
			dict[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
	}
}

/// <summary>Sends its function to the target (this object when none) when clicked, with this object as
/// the argument.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if(enabled && !string.IsNullOrEmpty(functionName))
			(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
