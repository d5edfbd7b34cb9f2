/*
 * Base for components that react when a reference transform comes within _distance of a controlled
 * transform. Start resolves the reference, asks the subclass for the controlled transform through
 * ControlledTransformGet and reports the initial state through OnActivityChanged. Update then
 * reports only changes. If no controlled transform is found, the component turns itself off.
 */
using UnityEngine;

public class ObjectDistanceControlledActions : MonoBehaviour
{
    #region Fields
    
    public string   _tag          = "Player";
    public Transform _controller   = null;
    public float    _distance     = 1.0f;
    
    protected Transform p_transform    = null;
    private float p_sqrDistance        = 0;
    
    private bool p_wasActive           = false;
    
    private Transform p_controlled     = null;
    
    #endregion
    /////////////////////////////////////////////////
    // init
    public virtual void Start()
    {
        // The reference is _controller, else the object tagged _tag, else this object's own
        // transform. It is set before ControlledTransformGet because subclasses read p_transform
        // there.
        p_transform = _controller;
        if (p_transform == null)
        {
            p_transform = transform;
            if (_tag.Length > 0)
            {
                GameObject obj = GameObject.FindWithTag(_tag);
                if (obj != null)
                {
                    p_transform = obj.transform;
                }
            }
        }
        
        p_controlled = ControlledTransformGet();
        if (p_controlled == null)
        {
            enabled = false;
        }
        else if (p_transform == p_controlled)
        {
            // always active
            p_wasActive = true;
            ActivityChanged();
            enabled = false;
        }
        else
        {
            // The squared distance saves a square root per frame. With _distance 1, a separation
            // of 0.9 gives 0.81 < 1 and counts as active, while exactly 1 does not.
            p_sqrDistance = _distance * _distance;
            p_wasActive = DistanceCheck();
            ActivityChanged();
        }
    }
    
    /////////////////////////////////////////////////
    // update check
    public virtual void Update()
    {
        ActivitySet(DistanceCheck());
    }
    
    /////////////////////////////////////////////////
    // querys
    private bool DistanceCheck()
    {
        return ((p_transform.position - p_controlled.position).sqrMagnitude < p_sqrDistance);
    }
    
    /////////////////////////////////////////////////
    // visibility interface
    private void ActivitySet(bool i_newValue)
    {
        if (p_wasActive != i_newValue)
        {
            p_wasActive = i_newValue;
            ActivityChanged();
        }
    }
    
    private void ActivityChanged()
    {
        OnActivityChanged(p_wasActive);
    }
    
    /////////////////////////////////////////////////
    // virtuals
    protected virtual Transform ControlledTransformGet()
    {
        return null;
    }
    
    protected virtual void OnActivityChanged(bool i_newValue)
    {        
    }
}
