/*
 * Sets its own GameObject's active state from _activeOnAndroid whenever the component is enabled
 * or Refresh is called.
 */
using UnityEngine;

public class PlatformDepObj : MonoBehaviour
{
	#region Fields
	
	public bool _activeOnAndroid = false;
	public bool _activeOnIOS     = false;
	public bool _activeOnOther   = false;
	
	#endregion
	/////////////////////////////////////////////////
	// init
	void OnEnable()
	{
		Refresh();
	}
	
	/////////////////////////////////////////////////
	// interface
	public void Refresh()
	{					
		ActiveValueSet(_activeOnAndroid);
	}
	
	/////////////////////////////////////////////////
	// actions
	private void ActiveValueSet( bool i_newValue )
	{					
		// Reactivating the GameObject fires OnEnable, which runs Refresh again.
		gameObject.SetActive(i_newValue);
	}
}
