/*
 * Base for effects that act on one transform. In Awake, _transform is picked from _affects. When
 * the sequence origin or target changes and _affects selects it, the new object's transform
 * replaces _transform, or null if the new object is null.
 */
using UnityEngine;


public class DFXTransformModifyEffect : DFXBaseEffect
{
	public DFXModifiesObject _affects;
	public Transform _transform = null;
	
	public override void Awake()
	{
		base.Awake();
		
		AutomaticTransformSelect( _affects, ref _transform );
	}
	
	protected override GameObject OriginChange( GameObject i_newOrigin )
	{
		if( _affects == DFXModifiesObject.Origin )
		{
			_transform = i_newOrigin == null ? null : i_newOrigin.transform;
		}
		return i_newOrigin;
	}
	
	protected override GameObject TargetChange( GameObject i_newTarget )
	{
		if( _affects == DFXModifiesObject.Target )
		{
			_transform = i_newTarget == null ? null : i_newTarget.transform;
		}
		return i_newTarget;
	}
	
	public override void ConsistencyCheck()
	{
		base.ConsistencyCheck();
		
		SpecificTransformCheck( _affects, _transform, "_affects" );
	}
}
