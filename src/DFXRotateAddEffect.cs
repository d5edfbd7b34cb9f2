/*
 * Rotates the affected transform by _rotation degrees, added to its Euler angles at Play, easing
 * toward that target each frame in Update. Play fixes the target and starts a DFXTimer. Stop snaps
 * to the target; Pause and Resume hold and restart the timer along with the enabled flag.
 */
using UnityEngine;


[AddComponentMenu("Belderen FX/Effects/Transform/Rotate Add")]
public class DFXRotateAddEffect : DFXTransformModifyEffect
{
	public Vector3 _rotation = Vector3.back;
	public float _rotationSmoothing = 10;

	private Quaternion p_targetQuaternion;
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
		// Each frame slerps a fraction of the remaining angle, equal to the timer delta times
		// _rotationSmoothing, so the motion eases out; a delta of 0.02 with smoothing 10 covers
		// 20% of what is left.
		_transform.rotation = Quaternion.Slerp( _transform.rotation, p_targetQuaternion, p_timer.Update( Time.deltaTime ) * _rotationSmoothing );
	}
	
	public override void Play( float i_duration )
	{
		if( _transform != null )
		{
			Vector3 targetRot = _transform.eulerAngles + _rotation;
			p_targetQuaternion = Quaternion.Euler( targetRot );
	
			p_timer = new DFXTimer( i_duration, p_realTime );
	
			enabled = true;
		}
	}
	
	public override void Stop()
	{
		// A Stop with no Play before it (a step stopped in its delay) leaves the rotation.
		if( _transform != null && p_timer != null )
		{
			_transform.rotation = p_targetQuaternion;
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
