/*
 * Scales the affected transform's localScale to _targetScale. This happens at once for a zero
 * duration or _snap, or else gradually in Update while a DFXTimer runs. Stop, Pause and Resume
 * manage the timer and the enabled flag.
 */
using UnityEngine;


[AddComponentMenu("Belderen FX/Effects/Transform/Scale")]
public class DFXScaleToEffect : DFXTransformModifyEffect
{
	public Vector3 _targetScale = Vector3.one;
	public float _speed = 1;
	public bool _snap = false;
	
	private float p_duration = 0;
	private float p_elapsed = 0;
	private Vector3 p_initialScale = Vector3.zero;
	private Vector3 p_targetScale = Vector3.zero;
	
	private DFXTimer p_timer = null;
	
	public override void Awake()
	{
		base.Awake();
		
		if( p_timer != null )
		{
			enabled = true;
		}
	}
	
	public void Update()
	{
		float value;

		float delta = p_timer.Update( Time.deltaTime );
		
		// A negative _speed spreads the change over the play duration. Otherwise progress grows by
		// delta times _speed, so a speed of 2 finishes after half a unit of timer time, whatever
		// the duration.
		if( _speed < 0 )
		{
			p_elapsed += delta;
			value = Mathf.Clamp01( p_elapsed / p_duration );
		}
		else
		{
			p_elapsed += delta * _speed;
			value = Mathf.Clamp01( p_elapsed );
		}
		
		_transform.localScale = Vector3.Lerp( p_initialScale, p_targetScale, value );
	}
	
	public override void Play( float i_duration )
	{
		if( _transform != null )
		{
			if( i_duration > 0 && !_snap )
			{
				// The start scale is captured at Play, so the lerp begins from wherever the object
				// was.
				p_initialScale = _transform.localScale;
				p_targetScale = _targetScale;
				
				p_duration = i_duration;
				p_elapsed = 0;
				
				p_timer = new DFXTimer( i_duration, p_realTime );
				
				enabled = true;
			}
			else
			{
				_transform.localScale = _targetScale;
			}
		}
	}
	
	public override void Stop()
	{
		if( _transform != null )
		{
			p_timer = null;
			
			enabled = false;
		}
	}
	
	public override void Pause()
	{
		if( p_timer != null )
		{
			p_timer.Pause();
			
			enabled = false;
		}
	}
	
	public override void Resume()
	{
		if( p_timer != null )
		{
			p_timer.Resume();
			
			enabled = true;
		}
	}
}
