/*
 * Button handler that spawns a random power-up at the Player-tagged object.
 */
using UnityEngine;

public class PowerUpGenerateTest : MonoBehaviour
{
	void OnClick()
	{
		PowerUps.Instance.Generate();
	}
}
