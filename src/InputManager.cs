using UnityEngine;

/// <summary>
/// Input front of the platformer and third-person controllers; hands on to the engine's Input.
/// </summary>
public static class InputManager
{
	public static float GetAxisRaw(string i_axis) { return Input.GetAxisRaw(i_axis); }
	public static bool GetButton(string i_button) { return Input.GetButton(i_button); }
	public static bool GetButtonDown(string i_button) { return Input.GetButtonDown(i_button); }
	public static bool GetKey(KeyCode i_key) { return Input.GetKey(i_key); }
	public static void ResetInputAxes() { Input.ResetInputAxes(); }
}
