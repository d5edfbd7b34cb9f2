/*
 * Turns the affected transform to face the direction _targetRotation, easing toward it each frame
 * in Update. Play sets the target and starts a DFXTimer. Stop snaps to the target; Pause and
 * Resume hold and restart the timer along with the enabled flag.
 */
using UnityEngine;


[AddComponentMenu("Belderen FX/Effects/Transform/Rotate To")]
public class DFXRotateToEffect : DFXTransformModifyEffect
{
	public Vector3 _targetRotation = Vector3.back;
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
		// Each frame slerps the timer delta times _rotationSmoothing of the remaining angle, so
		// the turn slows as it nears the target.
		_transform.rotation = Quaternion.Slerp( _transform.rotation, p_targetQuaternion, p_timer.Update( Time.deltaTime ) * _rotationSmoothing );
	}
	
	public override void Play( float i_duration )
	{
		if( _transform != null )
		{
			// _targetRotation is used as a facing direction, not as Euler angles; the default back
			// vector faces world -Z.
			p_targetQuaternion = Quaternion.LookRotation( _targetRotation );
	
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
