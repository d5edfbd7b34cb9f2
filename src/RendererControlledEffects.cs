/*
 * Plays one DFXSequence when the renderer becomes visible and another when it stops being visible.
 * Both are stopped before the one for the new state starts. Each effect runs from the renderer's
 * object to this object.
 */
using UnityEngine;

public class RendererControlledEffects : RendererControlledActions
{
    #region Fields
    
	public DFXSequence _onVisibleEffect 	= null;
	public DFXSequence _onInvisibleEffect  = null;
		
    #endregion

    /////////////////////////////////////////////////
    // init
    public override void Start()
    {
        if (_onVisibleEffect != null)
        {
            _onVisibleEffect.SetTarget(gameObject);
    		_onVisibleEffect.SetOrigin(_renderer.gameObject);				
        }
        
        if (_onInvisibleEffect != null)
        {
            _onInvisibleEffect.SetTarget(gameObject);
    		_onInvisibleEffect.SetOrigin(_renderer.gameObject);				
        }
        
        // The base Start runs last so the initial visibility callback plays an effect whose origin
        // and target are already set.
        base.Start();
    }
    
    /////////////////////////////////////////////////
    // visibility interface
    protected override void OnVisibilityChanged(bool i_newValue)
    {
        // stop effects
        if (_onVisibleEffect != null)
        {
            _onVisibleEffect.Stop();
        }
        
        if (_onInvisibleEffect != null)
        {
            _onInvisibleEffect.Stop();
        }
        
        // start new effect
        if (i_newValue)
        {
            if (_onVisibleEffect != null)
            {
                _onVisibleEffect.Play();
            }
        }
        else
        {
            if (_onInvisibleEffect != null)
            {
                _onInvisibleEffect.Play();
            }
        }
    }
}
