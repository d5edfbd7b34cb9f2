/*
 * Enables _target, or the first collider in the children when none is set, while the reference
 * transform is within range, and disables it otherwise.
 */
using UnityEngine;

public class ObjectDistanceControlledCollider : ObjectDistanceControlledActions
{
	#region Fields

	public Collider _target = null;
    
	#endregion
    /////////////////////////////////////////////////
    // init
    protected override Transform ControlledTransformGet()
    {
		// The lookup is stored back into _target so OnActivityChanged toggles the same collider.
		if (_target == null)
		_target = GetComponentInChildren<Collider>();
        
        return (_target == null) ? null : _target.transform;
    }
	
	/////////////////////////////////////////////////
	// visibility interface
    protected override void OnActivityChanged(bool i_newValue)
    {
        if (_target != null)
		_target.enabled = i_newValue;
    }
}
