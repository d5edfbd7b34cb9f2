/*
 * Turns presses that fall through the UI into static left-mouse button states. OnPress records the
 * down and up edges plus a held flag. LateUpdate clears the edge flags each frame, so code reading
 * them in Update sees each edge for one frame. SetIgnoreTouch turns this routing off and resets
 * all flags.
 */
using UnityEngine;

public class MouseFallThrough : Singleton<MouseFallThrough>
{
	private static bool s_mouseDown;
	private static bool s_mouseUp;
	private static bool s_mouse;

	public static bool GetMouseButtonUp()
	{
		return s_mouseUp;
	}
	
	public static bool GetMouseButtonDown()
	{
		return s_mouseDown;
	}
	
	public static bool GetMouseButton()
	{
		return s_mouse;
	}

	public static void SetIgnoreTouch(bool i_state)
	{
		UICamera.fallThrough	= (i_state) ? null : MouseFallThrough.Instance.gameObject;
		Camera.main.GetComponent<UICamera>().enabled = !i_state;

		if (i_state)
		{
			s_mouse = false;
			s_mouseDown = false;
			s_mouseUp = false;
		}
	}
	
	public override void Awake()
	{
		base.Awake();

		s_mouse = false;
		s_mouseDown = false;
		s_mouseUp = false;
		
		UICamera.fallThrough	= gameObject;
	}

	private void OnPress(bool i_state)
	{
		if (i_state)
		{
			s_mouseDown = Input.GetMouseButtonDown(0);
			if (s_mouseDown)
				s_mouse = true;
		}
		else
		{
			bool l_mouseUp = Input.GetMouseButtonUp(0);
			if (s_mouse && l_mouseUp)
				s_mouse = false;
			
			s_mouseUp = l_mouseUp;
		}
	}
	
	private void LateUpdate()
	{
		s_mouseUp = false;
		s_mouseDown	= false;
	}
}
