/*
 * Moves the affected transform to a destination: the position of a destination transform plus
 * _offset, or _offset alone as a world position when there is no transform. Play either snaps at
 * once (zero duration or _snap), or starts a DFXTimer and enables the component so that Update
 * moves the object each frame. Stop, Pause and Resume drive the timer and the enabled flag. When
 * _destination selects the sequence origin or target, OriginChange and TargetChange keep the
 * destination transform pointing at it.
 */
using UnityEngine;


[AddComponentMenu("Belderen FX/Effects/Transform/Move")]
public class DFXMoveToEffect : DFXTransformModifyEffect
{
	public DFXModifiesObject _destination = DFXModifiesObject.Origin;
	public Transform _targetTransform = null;
	public Vector3 _offset = Vector3.zero;
	/// <summary>
	/// A negative speed makes the move timed, lerping over the play duration; zero or more moves
	/// _speed units per unit of timer delta, never past the destination.
	/// </summary>
	public float _speed = -1;
	public bool _snap = false;
	public bool _lookToDestination = false;
	
	private Vector3 p_originalPos = Vector3.zero;
	
	private float p_duration = 0;
	private float p_elapsed = 0;
	
	private DFXTimer p_timer = null;
	
	public override void Awake()
	{
		base.Awake();
		AutomaticTransformSelect( _destination, ref _targetTransform );
		
		if( p_timer != null )
		{
			enabled = true;
		}	
	}
	
	public void Update()
	{
		float value;
		float delta;

		// The destination is read again each frame, so the object follows a destination transform
		// that moves.
		Vector3 newPos = _targetTransform ? _targetTransform.position + _offset : _offset;
		delta = p_timer.Update( Time.deltaTime );
		
		if( _speed < 0 )
		{
			p_elapsed += delta;
			// For example, duration 2 with 0.5 elapsed gives 0.25, a quarter of the way from the
			// start position; the clamp holds the object at the destination once the duration has
			// passed.
			value = Mathf.Clamp01( p_elapsed / p_duration );
			
			_transform.position = Vector3.Lerp( p_originalPos, newPos, value );
		}
		else
		{
			// Normalised so the step length depends only on speed and time, up to the distance left
			// (it stops at the destination).
			Vector3 direction = newPos - _transform.position;
			direction = direction.normalized;
			// The direction is a world one, whatever the object's rotation.
			_transform.Translate( direction * Mathf.Min( delta * _speed, Vector3.Distance( newPos, _transform.position ) ), Space.World );
		}
		if( _lookToDestination )
		{
			_transform.LookAt( newPos );
		}
	}
	
	public override void Play( float i_duration )
	{
		if( _transform != null )
		{
			if( i_duration > 0 && !_snap )
			{
				p_originalPos = _transform.position;
				
				p_duration = i_duration;
				p_elapsed = 0;
				
				p_timer = new DFXTimer( i_duration, p_realTime );
				
				enabled = true;
			}
			else
			{
				Vector3 newPos = _targetTransform ? _targetTransform.position + _offset : _offset;
				
				if( _lookToDestination )
				{
					_transform.LookAt( newPos );
				}
				_transform.position = newPos;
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
	
	protected override GameObject OriginChange( GameObject i_newOrigin )
	{
		if( _destination == DFXModifiesObject.Origin )
		{
			_targetTransform = i_newOrigin == null ? null : i_newOrigin.transform;
		}
		return base.OriginChange( i_newOrigin );
	}
	
	protected override GameObject TargetChange( GameObject i_newTarget )
	{
		if( _destination == DFXModifiesObject.Target )
		{
			_targetTransform = i_newTarget == null ? null : i_newTarget.transform;
		}
		return base.TargetChange( i_newTarget );
	}
	
	public override void ConsistencyCheck()
	{
		base.ConsistencyCheck();
		
		SpecificTransformCheck( _destination, _targetTransform, "_destination" );
	}
}
