/*
 * On Play, sets renderers to _value: every renderer under the affected transform, inactive
 * children included, when _recursive is set, or else only the transform's own renderer, if any.
 */
using UnityEngine;


[AddComponentMenu("Belderen FX/Effects/Renderer/Enable Set")]
public class DFXRendererEnableEffect : DFXTransformModifyEffect
{
	public bool _recursive = false;
	public bool _value = true;
	
	public override void Play( float i_duration )
	{
		if( _transform != null )
		{
			if( _recursive )
			{
				foreach( Renderer comp in _transform.GetComponentsInChildren< Renderer >( true ) )
				{
					comp.enabled = _value;
				}
			}
			else if( _transform.renderer != null )
			{
				_transform.renderer.enabled = _value;
			}
		}
	}
}
