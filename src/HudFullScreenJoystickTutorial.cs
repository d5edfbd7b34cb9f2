using UnityEngine;

/// <summary>
/// Overlay explaining the full-screen joystick.
/// </summary>
public class HudFullScreenJoystickTutorial : MonoBehaviour
{
	public void Show()
	{
		NGUITools.SetActive(gameObject, true);
	}

	public void Hide()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
