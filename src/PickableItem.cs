/*
 * Base class for collectables. Each frame it compares the player's horizontal distance with
 * _pickupDistance, and when the player is close enough it plays the optional pickup effect and
 * then calls the PickedUp hook that subclasses override. A click collects the item at once and
 * skips the effect.
 */
using UnityEngine;

public class PickableItem : MonoBehaviour
{
	public float _pickupDistance;

	public DFXSequence _pickupEffect;

	protected virtual void Awake()
	{
		p_playerTransform = PacManMovement.Instance.transform;
		p_me = transform;
		p_picking = false;
		p_pickable = true;
		// The distance is squared only here, so later changes to _pickupDistance are not seen; a
		// distance of 1.5 gives 2.25.
		p_sqrDist = _pickupDistance*_pickupDistance;
	}
	
	protected virtual void Update()
	{
		if (p_picking)
			return;

		if (!p_pickable)
			return;

		Vector3 playerPos = p_playerTransform.position;
		Vector3 myPos = p_me.position;
		// Only x and z count, so a height difference never affects pickup.
		float dx = myPos.x-playerPos.x;
		float dz = myPos.z-playerPos.z;
		float sqrDist = dx*dx+dz*dz;
		if (p_sqrDist > sqrDist)
		{
			// Set before PickUp so that frames during the effect cannot start a second pickup.
			p_picking = true;
			PickUp();
		}
	}

	void OnClick()
	{
		if (p_pickable)
		{
			p_picking = true;
			PickedUp();
		}
	}

	void PickUp()
	{
		if (_pickupEffect == null)
		{
			PickedUp();
		}
		else
		{
			_pickupEffect._onStopCallback += OnPickupEffectFinished;

			_pickupEffect.Play(p_me.gameObject, p_playerTransform.gameObject);
		}
	}

	void OnPickupEffectFinished(DFXSequence i_seq)
	{
		i_seq._onStopCallback -= OnPickupEffectFinished;
		
		PickedUp();
	}

	protected virtual void PickedUp()
	{
	}

	protected Transform p_playerTransform;

	protected Transform p_me;

	protected bool p_picking;

	protected bool p_pickable;

	float p_sqrDist;
}
