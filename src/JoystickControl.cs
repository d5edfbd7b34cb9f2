using UnityEngine;

/// <summary>
/// On-screen joystick: a press that falls through the interface (on the stick's area, or anywhere in
/// full-screen mode) and its drag become the player's movement requests, one axis at a time unless
/// in diagonal mode. A release stops the player (when it auto-stops).
/// </summary>
public class JoystickControl : Singleton<JoystickControl>
{
	public bool _diagonalMode;
	public bool _fullScreenMode;
	public Vector2 _center = new Vector2(150f, 150f); // stick's centre on screen, in pixels
	public float _radius = 150f;                       // stick's area around it
	public float _deadZone = 10f;                      // drag needed to move

	private bool p_enabled = true;
	private bool p_pressed;
	private Vector2 p_origin;

	public void EnableSet(bool i_enable)
	{
		p_enabled = i_enable;
		if(!i_enable && p_pressed)
		{
			p_pressed = false;
			Request(0f, 0f);
		}
	}

	private void Update()
	{
		if(!p_enabled)
		{
			return;
		}
		Vector2 l_mouse = Input.mousePosition;
		if(MouseFallThrough.GetMouseButtonDown())
		{
			p_pressed = _fullScreenMode || Vector2.Distance(l_mouse, _center) <= _radius;
			p_origin = _fullScreenMode ? l_mouse : _center;
		}
		if(!p_pressed)
		{
			return;
		}
		if(!MouseFallThrough.GetMouseButton())
		{
			p_pressed = false;
			Request(0f, 0f);
			return;
		}
		Vector2 l_drag = l_mouse - p_origin;
		if(l_drag.magnitude < _deadZone)
		{
			return;
		}
		float l_x = Mathf.Abs(l_drag.x) > _deadZone ? Mathf.Sign(l_drag.x) : 0f;
		float l_y = Mathf.Abs(l_drag.y) > _deadZone ? Mathf.Sign(l_drag.y) : 0f;
		if(!_diagonalMode)
		{
			if(Mathf.Abs(l_drag.x) >= Mathf.Abs(l_drag.y))
			{
				l_y = 0f;
			}
			else
			{
				l_x = 0f;
			}
		}
		Request(l_x, l_y);
	}

	private void Request(float i_x, float i_y)
	{
		PacManMovement l_player = PacManMovement.Instance;
		if(i_y == 0f || i_x != 0f)
		{
			l_player.MoveRequestX = i_x;
		}
		if(i_y != 0f)
		{
			l_player.MoveRequestY = i_y;
		}
	}
}
