/*
 * On Play, destroys the affected game object: with DestroyImmediate when _immediate is set, after
 * _delay seconds when _delay is positive, and otherwise at Unity's usual deferred point in the
 * frame.
 */
using UnityEngine;


[AddComponentMenu("Belderen FX/Effects/Object/Destroy")]
public class DFXObjectDestroyEffect : DFXTransformModifyEffect
{
	public bool _immediate = false;
	public float _delay = 0;
	
	public override void Play( float i_duration )
	{
		if( _transform != null )
		{
			GameObject obj = _transform.gameObject;
			if( _immediate )
			{
				DestroyImmediate( obj );
			}
			else if( _delay > 0 )
			{
				Destroy( obj, _delay );
			}
			else
			{
				Destroy( obj );
			}
		}
	}
}
