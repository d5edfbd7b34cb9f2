/*
 * Marker that ties a child renderer to a power-up kind and its take and drop effects, read by
 * PowerUp.ConfigSet.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class PowerUpVisualObject : MonoBehaviour
{
	public PowerUps.EPowerUp _powerUpKind;

	public DFXSequence _takeEffect;
	public DFXSequence _dropEffect;

	public void Awake()
	{
		enabled = false;
	}
}
