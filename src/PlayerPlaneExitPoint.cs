/*
 * A trigger that moves the player from _origin to _destination. Its collider is enabled only while
 * _origin is the current PlayerPlane. Entering it either switches planes at once or, when a
 * _button is set, shows that button, and clicking it switches. With an _effect, the switch waits
 * for the effect's stop callback.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class PlayerPlaneExitPoint : MonoBehaviour
{
	#region Fields

	public  PlayerPlane        _origin   = null;
	public  PlayerPlane        _destination   = null;
	public  DFXSequence      _effect   = null;				
	public  CameraPanelButton  _button   = null;				
	public  Material[]         _buttonMaterials = null;				
							            
	private bool               p_configured = false;
	private bool               p_buttonEnabled = false;
	
    #endregion
	
	/////////////////////////////////////////////////
	// init
	public void Awake()
	{
		p_configured = false;
		if (_origin != null && _destination != null)
		{
			// A button needs at least two materials. Without a valid setup the exit point never
			// subscribes, and its collider stays off.
			if (_button == null || _buttonMaterials.Length >= 2)
			{
				p_configured = true;
	            PlayerPlane._onPlayerPlaneChanged += PlayerPlaneChanged;
			}
		}
	}
	
	
    public void OnDestroy()
    {
        if (p_configured)
        {
            PlayerPlane._onPlayerPlaneChanged -= PlayerPlaneChanged;
        }
    }
    
    public void Start()
    {
        // The trigger stays off until PlayerPlaneChanged finds the player on _origin.
        collider.enabled = false;
        collider.isTrigger = true;
        enabled = false;
        
        if (p_configured)
        {
            PlayerPlaneChanged(PlayerPlane._current);
        }
    }
    
    public void OnTriggerEnter()
    {
		if (_button == null)
		{
			PlaneChange();
		}
        else
        {
            ButtonEnable();
        }
    }
    
    public void OnTriggerExit()
    {
		if (_button != null)
		{
			ButtonDisable();
		}
    }
    
    private void PlayerPlaneChanged(PlayerPlane i_plane)
    {
        collider.enabled = (i_plane == _origin);
    }
	
	private void EffectStopped(DFXSequence i_seq)
	{
		// Unsubscribing first makes the callback fire once per PlaneChange.
		i_seq._onStopCallback -= EffectStopped;
		PlayerPlane.CurrentSet(_destination);
	}
	
	private void ButtonEnable()
	{
		// p_buttonEnabled stops repeated trigger entries from adding ButtonClicked more than once.
		if (!p_buttonEnabled)
		{
			_button.SetMaterials(_buttonMaterials, 0, _buttonMaterials.Length);
			_button._panel._hideEffect.Stop();
			_button._panel._showEffect.Play();
			_button._onClicked += ButtonClicked;
			p_buttonEnabled = true;
		}
	}
	
	private void ButtonDisable()
	{
		if (p_buttonEnabled)
		{
			_button._onClicked -= ButtonClicked;
			_button._panel._showEffect.Stop();
			_button._panel._hideEffect.Play();
			p_buttonEnabled = false;
		}
	}
	
	private void ButtonClicked()
	{
		ButtonDisable();
		PlaneChange();
	}
	
	private void PlaneChange()
	{
		if (_effect == null)
		{
			PlayerPlane.CurrentSet(_destination);
		}
		else
		{
			_effect._onStopCallback += EffectStopped; 
			_effect.Play();
		}
	}
}
