/*
 * Holds a single current PlayerPlane in a static property. CurrentSet raises _onPlayerPlaneChanged
 * only when the value changes and copies the new plane's _cameraBoundsHeight into the CameraBounds
 * singleton. Destroying the current plane clears it to null.
 */
using UnityEngine;

public class PlayerPlane : MonoBehaviour
{
    public static event System.Action<PlayerPlane> _onPlayerPlaneChanged = null;
    
    public  float        _z = 0;
    public  float        _cameraBoundsHeight;
    
	private static PlayerPlane  sp_current = null;
    
    public static PlayerPlane _current 
    {
        get { return sp_current; }
        private set
        {
            if (sp_current != value)
            {
                sp_current = value;
                if (_onPlayerPlaneChanged != null)
                {
                    _onPlayerPlaneChanged(sp_current);
                }
                
                // Clearing to null still raises the event, but the camera bounds keep their
                // previous height.
                if (sp_current != null)
                {
                    Singleton<CameraBounds, SingletonStandardPolicy>.Instance.bounds.height = sp_current._cameraBoundsHeight;
                }
            }
        }
    }
    
	/////////////////////////////////////////////////
	// init
	private void Start()
	{
		enabled = false;
	}
	
	/////////////////////////////////////////////////
	// destroy
	private void OnDestroy()
	{
		if (_current == this)
		{
			CurrentSet( null );
		}
	}
    
    public static void CurrentSet(PlayerPlane i_plane)
    {
        _current = i_plane;
    }
}
