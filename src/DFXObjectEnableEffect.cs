/*
 * On Play, sets the active state of the affected object to _activeValue; with _recursive, every
 * descendant, inactive ones included, is set too.
 */
using UnityEngine;


[AddComponentMenu("Belderen FX/Effects/Object/Enable Set")]
public class DFXObjectEnableEffect : DFXTransformModifyEffect
{
	public bool _upwards = false;
	public bool _activeValue = true;
	public bool _recursive = true;
	
	public override void Play( float i_duration )
	{
		if( _transform != null )
		{
			if( _recursive )
			{
				foreach( Transform trans in _transform.GetComponentsInChildren< Transform >( true ) )
	         	{
	         		ActiveValueChange( trans.gameObject );
	         	}
			}
			else
			{
				ActiveValueChange( _transform.gameObject );
			}
			
			// When activating upwards, ancestors are set active one by one from the nearest parent
			// up. The loop stops once the object is active in the hierarchy or the root is passed;
			// for example, an inactive grandparent under an active parent gets both set active.
			if( _activeValue == true && _upwards == true )
			{
				for( Transform parentTrans = _transform.parent; parentTrans != null && _transform.gameObject.activeInHierarchy == false; parentTrans = parentTrans.parent )
				{
					parentTrans.gameObject.SetActive( true );
				}
			}
		}
	}
	
	private void ActiveValueChange( GameObject i_go )
	{
		i_go.SetActive( _activeValue );
	}
}
