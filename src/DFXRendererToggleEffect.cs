/*
 * Flickers the enabled state of the renderers under the affected transform between _newValue and
 * the original, using the DFXToggleConfig cadence.
 */
using UnityEngine;


[AddComponentMenu("Belderen FX/Effects/Renderer/Enable Toggle")]
public class DFXRendererToggleEffect : DFXToggleConfig<bool>
{
	public bool _recursive = true;
	
	protected override bool OriginalValueGet( out bool o_value )
	{
		bool foundRenderer = false;
		
		o_value = false;
		if( _transform != null )
		{
			// The original comes from the first renderer found, inactive children included, even
			// when not recursive. On restore, that single value is written to every renderer that
			// ValueSet reaches.
			Renderer[] renderers = _transform.GetComponentsInChildren< Renderer >( true );
			
			if( renderers.Length > 0 )
			{
				foundRenderer = true;
				o_value = renderers[ 0 ].enabled;
			}
		}
		
		return foundRenderer;
	}
	
	protected override void ValueSet( bool i_newValue )
	{
		if( _recursive )
		{
			foreach( Renderer comp in _transform.GetComponentsInChildren< Renderer >( true ) )
			{
				comp.enabled = i_newValue;
			}
		}
		else if( _transform.renderer != null )
		{
			_transform.renderer.enabled = i_newValue;
		}
	}
}
