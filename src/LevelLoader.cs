/*
 * Persistent singleton that shows a loading screen while Unity loads a scene asynchronously. Load
 * starts the async load, picks a random background texture and a random localized tip, and enables
 * the component. While enabled, OnGUI draws a black full-screen cover, the background scaled to
 * screen height and centred, the tip, and a progress bar whose fill is cropped to the load
 * progress. Update disables the component once the operation is done, which stops the drawing.
 */
using UnityEngine;

public class LevelLoader : Singleton<LevelLoader, SingletonPersistentPolicy> {

	/// <summary>
	/// A negative component centres the bar image inside the bar background on that axis; zero or a
	/// positive value is used as a pixel offset.
	/// </summary>
	public Vector2 _offset = new Vector2(-1.0f, -1.0f);

	public Texture2D[] _mainTexture;

	public Vector2 _barCenter;
	public bool _barCenterIsRelative;
	public Texture2D _barBackground;
	public Texture2D _barImage;

	public string[] _tips;
	public Rect _tipRect;
	public GUIStyle _tipStyle;


	string p_tip = string.Empty;


	Texture2D p_nullTexture;
	Texture2D p_mainTexture;

	AsyncOperation p_operation;

	Vector2 p_barCenter;


	protected override void OnDoubleInstanceDetected()
	{
		Destroy(this);
	}


	public void Start()
	{
		// A null texture for covering the screen
		var t_pixels = new Color[16];
		for(int i = 0; i < 16; i++)
		{
			t_pixels[i] = Color.black;
		}
		p_nullTexture = new Texture2D(4, 4);
		p_nullTexture.SetPixels(t_pixels);
		p_nullTexture.Apply();

		// When relative, _barCenter is a fraction of the screen size; for example, (0.5, 0.8) on a
		// 1280x720 screen gives (640, 576).
		p_barCenter = _barCenter;
		if(_barCenterIsRelative)
		{
			p_barCenter = new Vector2(_barCenter.x * Screen.width, _barCenter.y * Screen.height);
		}

		// Drawing stays off unless a load was already started before Start ran.
		if(p_operation == null)
		{
			this.enabled = false;
		}


		if(_mainTexture != null && _mainTexture.Length > 0)
		{
			p_mainTexture = _mainTexture[0];
		}
		else
		{
			p_mainTexture = null;
		}
	}


	public void Update()
	{
		if(p_operation == null || p_operation.isDone)
		{
			p_operation = null;
			this.enabled = false;
		}
	}

	public void OnGUI()
	{
		Rect t_screen = CommonUtils.ScreenRect();
		Rect t_mainTexture = new Rect(t_screen);
		// Keeps the texture's aspect at full screen height: a 1024x768 texture on a 720-high
		// screen becomes 960 wide, then is centred.
		t_mainTexture.width = (p_mainTexture.width * t_screen.height) / p_mainTexture.height;
		t_mainTexture.center = t_screen.center;

		Rect t_barBackground = new Rect(0.0f, 0.0f, _barBackground.width, _barBackground.height);

		Rect t_barImage = new Rect(0.0f, 0.0f, _barImage.width, _barImage.height);
		t_barImage.x += _offset.x < 0 ? Mathf.Floor((t_barBackground.width - t_barImage.width) / 2.0f) : _offset.x;
		t_barImage.y += _offset.y < 0 ? Mathf.Floor((t_barBackground.height - t_barImage.height) / 2.0f) : _offset.y;

		Rect t_barRect = new Rect(p_barCenter.x - (t_barBackground.width/2.0f), p_barCenter.y - (t_barBackground.height/2.0f), t_barBackground.width, t_barBackground.height);

		Rect t_barCropRect;

		// _tipRect holds screen fractions that are scaled to pixels here.
		Rect t_textRect = new Rect(t_screen.width * _tipRect.xMin, t_screen.height * _tipRect.yMin, t_screen.width * _tipRect.width, t_screen.height * _tipRect.height);

		GUI.BeginGroup(t_screen);
		GUI.DrawTexture(t_screen, p_nullTexture);
		GUI.DrawTexture(t_mainTexture, p_mainTexture);
		
		GUI.Label(t_textRect, p_tip, _tipStyle);

		GUI.BeginGroup(t_barRect);

		GUI.DrawTexture(t_barBackground, _barBackground);

		t_barCropRect = new Rect(t_barImage);
		// Cropping the group's width hides the right part of the bar image; at progress 0.5 only
		// the left half shows.
		t_barCropRect.width *= p_operation == null ? 0.0f : p_operation.progress;
		GUI.BeginGroup(t_barCropRect);
		GUI.DrawTexture(new Rect(0.0f, 0.0f, t_barImage.width, t_barImage.height), _barImage);
		GUI.EndGroup();

		GUI.EndGroup();
		
		GUI.EndGroup();
	}



	public void Load(int i_level)
	{
		Load(Application.LoadLevelAsync(i_level));
	}

	public void Load(string i_level)
	{
		Load(Application.LoadLevelAsync(i_level));
	}

	void Load(AsyncOperation i_operation)
	{
		p_operation = i_operation;
		
		if(p_operation != null)
		{
			// Pick a random texture
			int t_rnd = Random.Range(0, _mainTexture.Length);
			p_mainTexture = _mainTexture[t_rnd];

			// Set a random tip
			p_tip = string.Empty;
			if(_tips.Length > 0)
			{
				t_rnd = Random.Range(0, _tips.Length);
				p_tip = GLang.TextGet(_tips[t_rnd]);
			}

			this.enabled = true;
		}
	}
}
