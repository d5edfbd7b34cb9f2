/*
 * Base for components that react to whether a renderer is drawn by any camera. Start takes the
 * renderer from _renderer or the children and reports the initial visibility. Update then polls
 * isVisible and calls OnVisibilityChanged only on a change. Without a renderer the component turns
 * itself off.
 */
using UnityEngine;

public class RendererControlledActions : MonoBehaviour
{
    #region Fields
    
    public Renderer _renderer = null;
    
    private bool p_wasVisible = false;
    
    #endregion
    /////////////////////////////////////////////////
    // init
    public virtual void Start()
    {
        if (_renderer == null)
        {
            _renderer = GetComponentInChildren<Renderer>();
            if (_renderer == null)
            {
                // Turning off here keeps Update from reading a null _renderer every frame.
                enabled = false;
                return;
            }
        }
       
        p_wasVisible = _renderer.isVisible;
        VisibilityChanged();
    }
    
    /////////////////////////////////////////////////
    // update check
    public virtual void Update()
    {
        VisibilitySet(_renderer.isVisible);
    }
    
    /////////////////////////////////////////////////
    // visibility interface
    private void VisibilitySet(bool i_newValue)
    {
        if (p_wasVisible != i_newValue)
        {
            p_wasVisible = i_newValue;
            VisibilityChanged();
        }
    }
    
    private void VisibilityChanged()
    {
        OnVisibilityChanged(p_wasVisible);
    }
    
    /////////////////////////////////////////////////
    // virtuals
    protected virtual void OnVisibilityChanged(bool i_newValue)
    {        
    }
}
