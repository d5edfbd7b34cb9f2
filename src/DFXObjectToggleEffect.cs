/*
 * Flickers the active state of the affected object, and with _recursive of all its descendants,
 * between _newValue and the original, using DFXToggleConfig.
 */
using UnityEngine;


[AddComponentMenu("Belderen FX/Effects/Object/Enable Toggle")]
public class DFXObjectToggleEffect : DFXToggleConfig<bool>
{
	public bool _recursive = true;
	
	private Transform[] p_transforms = null;
	
	public override void Play( float i_duration )
	{
		// The descendants, inactive ones included, are collected once per Play before base.Play
		// starts toggling, so every ValueSet reuses that same list.
		p_transforms = null;
		if( _transform != null && _recursive )
		{
			p_transforms = _transform.GetComponentsInChildren< Transform >( true );
		}
		
		base.Play( i_duration );
	}
	
	protected override bool OriginalValueGet( out bool o_value )
	{
		bool foundObject = false;
		
		o_value = false;
		if( _transform != null )
		{
			// The original is the object's own activeSelf; on restore, this one value is also
			// written to every descendant.
			o_value = _transform.gameObject.activeSelf;
			foundObject = true;
		}
		
		return foundObject;
	}
	
	protected override void ValueSet( bool i_value )
	{
		if( _recursive )
		{
			foreach( Transform trans in p_transforms )
			{
				ActiveValueChange( trans.gameObject, i_value );
			}
		}
		else
		{
			ActiveValueChange( _transform.gameObject, i_value );
		}
	}
	
	private void ActiveValueChange( GameObject i_go, bool i_value )
	{
		i_go.SetActive( i_value );
	}
}
