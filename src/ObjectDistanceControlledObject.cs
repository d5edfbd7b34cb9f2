/*
 * Switches a target GameObject on and off with the distance check. The target is _target, else the
 * object tagged _targetTag, else this object's own transform. Its GameObject is cached in p_object
 * for OnActivityChanged.
 */
using UnityEngine;

public class ObjectDistanceControlledObject : ObjectDistanceControlledActions
{
	#region Fields
    
	public Transform _target	 		               = null;
	public string _targetTag     		           = null;

	private GameObject p_object 	           = null;
	                                                      	
    #endregion
    /////////////////////////////////////////////////
    // init
    protected override Transform ControlledTransformGet()
    {
        Transform controlled = _target;
        if (controlled == null)
        {
            controlled = transform;	
            // An empty tag skips the search and keeps this object's transform.
            if (_targetTag.Length > 0)
            {
                GameObject obj = GameObject.FindWithTag(_targetTag);
                if (obj != null)
                {
                    controlled = obj.transform;
                }
            }
        }
        
        if (controlled != null)
        {
            p_object = controlled.gameObject;
        }
        
        return controlled;
    }
    
	/////////////////////////////////////////////////
	// visibility interface
    protected override void OnActivityChanged(bool i_newValue)
    {
        if (p_object != null)
        {
            p_object.SetActive(i_newValue);
        }
    }    
}
