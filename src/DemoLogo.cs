/*
 * Moves a UITexture logo clockwise around the edge of the NGUI virtual screen in demo builds.
 * Start hides and disables the logo outside demo builds or on iPhone. It disables only the
 * movement when _moveAround is off. Otherwise it computes half-extents of the virtual screen and
 * of the logo. Update then runs a five-state loop: it places the logo in the top-left corner once,
 * then slides it right, down, left and up, switching sides when the logo passes the next corner.
 */
using UnityEngine;

public class DemoLogo : MonoBehaviour {
	public float _speed = 0.5f;

	public UIRoot _uiRoot;

	public bool _moveAround;

	/// <summary>
	/// Fixed local depth given to the logo when it is placed in its starting corner.
	/// </summary>
	readonly float cp_z = -10.0f;

	UITexture p_logo;

	EState p_state;
	float p_ratio;

	Vector2i p_uiScreen;
	Vector2i p_logoSize;

	private enum EState {
		EStart,
		ETop,
		ERight,
		EBottom,
		ELeft,
	}


	// Use this for initialization
	void Start () {

		p_logo = GetComponent<UITexture> ();

		// Show only in demo builds, never on iPhone
		if(!Singleton<ISC, SingletonPersistentPolicy>.Instance._demoBuild ||
		   Application.platform == RuntimePlatform.IPhonePlayer)
		{
			p_logo.enabled = false;
			this.enabled = false;
			return;
		}

		if(!_moveAround)
		{
			this.enabled = false;
			return;
		}

		p_state = EState.EStart;
		p_ratio = (float)Screen.width / (float)Screen.height;
		// Half width and half height of the UI root's virtual screen, with the width derived from
		// the real aspect ratio; for example, a manualHeight of 720 on a 16:9 screen gives 640 by
		// 360.
		p_uiScreen = new Vector2i (_uiRoot.manualHeight * p_ratio / 2.0f, _uiRoot.manualHeight / 2);
		// Half of the logo's local scale, used as its half size so that the logo's edge, not its
		// centre, meets each screen edge.
		p_logoSize = new Vector2i (p_logo.transform.localScale.x / 2.0f, p_logo.transform.localScale.y / 2.0f);
		enabled = p_logo != null;
	}
	
	// Update is called once per frame
	void Update () {

		if(p_state == EState.EStart)
		{
			// Top-left corner, inset by half the logo size so the whole logo stays on screen.
			p_logo.transform.localPosition = new Vector3 (-p_uiScreen.x + p_logoSize.x, p_uiScreen.y - p_logoSize.y, cp_z);
			p_state = EState.ETop;
		}
		else if(p_state == EState.ETop)
		{
			p_logo.transform.Translate(_speed * Time.deltaTime, 0.0f, 0.0f, Space.Self);
			// The side changes only after the logo passes the corner, so it can overshoot by up to
			// one frame's step; the next side continues from there without snapping back.
			if(p_logo.transform.localPosition.x > p_uiScreen.x - p_logoSize.x)
			{
				p_state = EState.ERight;
			}
		}
		else if(p_state == EState.ERight)
		{
			p_logo.transform.Translate(0.0f, -_speed * Time.deltaTime, 0.0f, Space.Self);
			if(p_logo.transform.localPosition.y < -p_uiScreen.y + p_logoSize.y)
			{
				p_state = EState.EBottom;
			}
		}
		else if(p_state == EState.EBottom)
		{
			p_logo.transform.Translate(-_speed * Time.deltaTime, 0.0f, 0.0f, Space.Self);
			if(p_logo.transform.localPosition.x < -p_uiScreen.x + p_logoSize.x)
			{
				p_state = EState.ELeft;
			}
		}
		else if(p_state == EState.ELeft)
		{
			p_logo.transform.Translate(0.0f, _speed * Time.deltaTime, 0.0f, Space.Self);
			if(p_logo.transform.localPosition.y > p_uiScreen.y - p_logoSize.y)
			{
				p_state = EState.ETop;
			}
		}
	}
}
