/*
 * Raises enter, stay and exit events for a device shake. A shake is detected when the
 * accelerometer reading departs from a low-pass filtered average by at least a threshold, or
 * emulated with a key when there is no accelerometer. Start picks the mode and precomputes the
 * filter factor and squared threshold; Update classifies each frame and fires the events according
 * to the shaking flag.
 */
using UnityEngine;

public class ShakeDetect : Singleton<ShakeDetect>
{
	public KeyCode _emulationKey;
	public float _accelerometerUpdateInterval = 1.0f/60.0f;
	// The greater the value of LowPassKernelWidthInSeconds, the slower the
	// filtered value will converge towards current input sample (and vice versa).
	public float _lowPassKernelWidthInSeconds = 1.0f;
	// This next parameter is initialized to 2.0.
	public float _shakeDetectionThreshold = 2.0f;

	public event System.Action _onShakeEnter;
	public event System.Action _onShakeStay;
	public event System.Action _onShakeExit;
	
	private bool p_shaking = false;
	private bool p_emulating = false;
	private float p_lowPassFilterFactor;
	private float p_threshold;
	private Vector3 p_lowPassValue = Vector3.zero;
	private Vector3 p_acceleration;
	private Vector3 p_deltaAcceleration;
	
	public bool _shaking
	{
		get{ return p_shaking; }
	}
	
	public void Start()
	{
		if( SystemInfo.supportsAccelerometer )
		{
			p_emulating = false;
			// Lerp weight per frame: 1/60 over a 1 second kernel gives about 0.0167.
			p_lowPassFilterFactor = _accelerometerUpdateInterval / _lowPassKernelWidthInSeconds;
			// Squared so it can be compared with sqrMagnitude without a square root; a threshold
			// of 2 becomes 4.
			p_threshold = _shakeDetectionThreshold * _shakeDetectionThreshold;
			p_lowPassValue = Input.acceleration;
		}
		else
		{
			p_emulating = true;
			// With no accelerometer and no emulation key, the component stays off.
			this.enabled = ( _emulationKey != KeyCode.None );
		}			
	}
	
	public void Update()
	{
		bool shaked = false;
		if( p_emulating )
		{
			// GetKeyDown is true for one frame only, so a key press gives enter and stay, then
			// exit on the next frame.
			shaked = Input.GetKeyDown( _emulationKey );
		}
		else
		{
			p_acceleration = Input.acceleration;
			p_lowPassValue = Vector3.Lerp(p_lowPassValue, p_acceleration, p_lowPassFilterFactor);
			p_deltaAcceleration = p_acceleration - p_lowPassValue;
			shaked = (p_deltaAcceleration.sqrMagnitude >= p_threshold);
		}
		
		if( shaked )
		{
			if( !p_shaking )
			{
				if( _onShakeEnter != null )
				{
					_onShakeEnter();
				}				
				p_shaking = true;
			}
			if( _onShakeStay != null )
			{
				_onShakeStay();
			}
		}
		else if( p_shaking )
		{
			p_shaking = false;
			if( _onShakeExit != null )
			{
				_onShakeExit();
			}
		}
	}
}
