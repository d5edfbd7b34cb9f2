/*
 * Enables _target, or the first collider in the children, while the renderer is visible, and
 * disables it otherwise.
 */
using UnityEngine;

public class RendererControlledCollider : RendererControlledActions
{
	#region Fields

	public Collider _target = null;
    
	#endregion
    /////////////////////////////////////////////////
    // init
    public override void Start()
    {
		// The collider is found before base.Start so the initial visibility callback already has
		// it.
		if (_target == null)
		{
			_target = GetComponentInChildren<Collider>();
		}
				
        base.Start();
    }
	
	/////////////////////////////////////////////////
	// visibility interface
    protected override void OnVisibilityChanged(bool i_newValue)
    {
        if (_target != null)
		{
			_target.enabled = i_newValue;
		}
    }
}
