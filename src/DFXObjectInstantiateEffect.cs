/*
 * On Play, instantiates _prefab and can place it at the position and rotation of a follow
 * transform. It can then hand the new instance to the owning sequence as its origin or target. The
 * follow transform is chosen from _follow in Awake, and it is replaced when the origin or target
 * changes, as in DFXTransformModifyEffect.
 */
using UnityEngine;


[AddComponentMenu("Belderen FX/Effects/Object/Instantiate")]
public class DFXObjectInstantiateEffect : DFXBaseEffect
{
	public DFXModifiesObject _follow = DFXModifiesObject.None;
	public GameObject _prefab = null;
	public Transform _transform = null;
	public bool _followPosition = false;
	public bool _followRotation = false;
	public DFXObjectInstantiateConversion _convertInto = DFXObjectInstantiateConversion.None;
	
	public override void Awake()
	{
		base.Awake();
		
		AutomaticTransformSelect( _follow, ref _transform );
	}
	
	public override void Play( float i_duration )
	{
		if( _prefab != null )
		{
			GameObject goInstance = InstanceCreate( _prefab );
			
			// Position and rotation are copied once, at spawn; the instance is not parented, so it
			// does not track the follow transform afterwards.
			if( _transform != null )
			{
				Transform instTransf = goInstance.transform;
				if( _followPosition )
				{
					instTransf.position = _transform.position;
				}
				if( _followRotation )
				{
					instTransf.rotation = _transform.rotation;
				}
			}
			
			// The conversion is skipped when the effect has no owning sequence.
			if( _convertInto != DFXObjectInstantiateConversion.None )
			{
				DFXSequence baseSequence = _sequence;
				if( baseSequence != null )
				{
					if( _convertInto == DFXObjectInstantiateConversion.Origin )
					{
						baseSequence.SetOrigin( goInstance );
					}
					else
					{
						baseSequence.SetTarget( goInstance );
					}
				}
			}
		}
	}
	
	protected override GameObject OriginChange( GameObject i_newOrigin )
	{
		if( _follow == DFXModifiesObject.Origin )
		{
			_transform = i_newOrigin == null ? null : i_newOrigin.transform;
		}
		return i_newOrigin;
	}
	
	protected override GameObject TargetChange( GameObject i_newTarget )
	{
		if( _follow == DFXModifiesObject.Target )
		{
			_transform = i_newTarget == null ? null : i_newTarget.transform;
		}
		return i_newTarget;
	}
	
	public override void ConsistencyCheck()
	{
		base.ConsistencyCheck();
		
		SpecificTransformCheck( _follow, _transform, "_follow" );
	}
	
	/// <summary>
	/// Virtual, so a subclass can change how the instance is created.
	/// </summary>
	protected virtual GameObject InstanceCreate( GameObject i_prefab )
	{
		return GameObject.Instantiate( i_prefab ) as GameObject;
	}
}
