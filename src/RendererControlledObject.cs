/*
 * Activates _target while the renderer is visible and deactivates it otherwise; with no _target it
 * does nothing.
 */
using UnityEngine;

public class RendererControlledObject : RendererControlledActions
{
	#region Fields

	public GameObject _target = null;
    
	#endregion
	
	/////////////////////////////////////////////////
	// visibility interface
    protected override void OnVisibilityChanged(bool i_newValue)
    {
        if (_target != null)
		{
			_target.SetActive(i_newValue);
		}
    }
}
