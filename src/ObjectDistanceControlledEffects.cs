/*
 * Plays one DFXSequence when the reference comes within range and another when it leaves. The
 * target is resolved by ObjectDistanceControlledObject, but OnActivityChanged is replaced, so the
 * controlled object itself is not activated or deactivated.
 */
using UnityEngine;

public class ObjectDistanceControlledEffects : ObjectDistanceControlledObject
{
	#region Fields
    
	public DFXSequence _onActiveEffect	   = null;
	public DFXSequence _onInactiveEffect	 = null;		

    #endregion

    /////////////////////////////////////////////////
    // init
    protected override Transform ControlledTransformGet()
    {
        // This runs inside the base Start after p_transform is resolved, so each effect goes from
        // the reference object to the controlled object.
        Transform controlled = base.ControlledTransformGet();
        if (controlled != null)
        {
            // set effect params
            if (_onActiveEffect != null)
            {
                _onActiveEffect.SetOrigin(p_transform.gameObject);
                _onActiveEffect.SetTarget(controlled.gameObject);
            }
            
            if (_onInactiveEffect != null)
            {
                _onInactiveEffect.SetOrigin(p_transform.gameObject);
                _onInactiveEffect.SetTarget(controlled.gameObject);
            }                
        }
        
        return controlled;
    }
    
    /////////////////////////////////////////////////
    // visibility interface
    protected override void OnActivityChanged(bool i_newValue)
    {
        // stop effects
        if (_onActiveEffect != null)
        {
            // Both effects are stopped first so a quick change of state never leaves the other one
            // running.
            _onActiveEffect.Stop();
        }
        
        if (_onInactiveEffect != null)
        {
            _onInactiveEffect.Stop();
        }
        
        // start new effect
        if (i_newValue)
        {
            if (_onActiveEffect != null)
            {
                _onActiveEffect.Play();
            }
        }
        else
        {
            if (_onInactiveEffect != null)
            {
                _onInactiveEffect.Play();
            }
        }
    }
}
