/*
 * Button handler that either toggles the player's auto-stop or sets joystick control and diagonal
 * mode from its inspector flags.
 */
using UnityEngine;

public class PlayerControlSetTest : MonoBehaviour
{
	public bool _joystickControl;

	public bool _joystickDiagonal;
	
	public bool _autoStop;

	void Awake()
	{
		p_player = PacManMovement.Instance;

		// Requires a scene object named "Joystick" that carries a JoystickControl.
		p_joystickControl = GameObject.Find("Joystick").GetComponent<JoystickControl>();
	}

	void OnClick()
	{
		if (_autoStop)
		{
			p_player._autoStop = !p_player._autoStop;
		}
		else
		{
			p_player._joystickControlled = _joystickControl;
			p_joystickControl._diagonalMode = _joystickDiagonal;
		}
	}

	JoystickControl p_joystickControl;

	PacManMovement p_player;
}
