/*
 * Flickers the shared material of the renderers under the affected transform between _newValue and
 * the original, using the DFXToggleConfig cadence.
 */
using UnityEngine;


[AddComponentMenu("Belderen FX/Effects/Renderer/Material Toggle")]
public class DFXMaterialToggleEffect : DFXToggleConfig<Material>
{
	public bool _recursive = true;
	
	protected override bool OriginalValueGet( out Material o_value )
	{
		bool foundRenderer = false;
		
		o_value = null;
		if( _transform != null )
		{
			// The original is read from the first renderer found, inactive children included, in
			// both modes. An object with no renderer returns false, so nothing toggles.
			Renderer[] renderers = _transform.GetComponentsInChildren< Renderer >( true );
			
			if( renderers.Length > 0 )
			{
				foundRenderer = true;
				o_value = renderers[ 0 ].sharedMaterial;
			}
		}
		
		return foundRenderer;
	}
	
	protected override void ValueSet( Material i_newValue )
	{
		if( _recursive )
		{
			foreach( Renderer comp in _transform.GetComponentsInChildren< Renderer >( true ) )
			{
				comp.sharedMaterial = i_newValue;
			}
		}
		else if( _transform.renderer != null )
		{
			_transform.renderer.sharedMaterial = i_newValue;
		}
	}
}
