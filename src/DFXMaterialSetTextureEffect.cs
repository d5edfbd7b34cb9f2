/*
 * Sets a texture material property; the progress is ignored, and each call applies the target
 * texture straight away.
 */
using UnityEngine;


[AddComponentMenu("Belderen FX/Effects/Material/Set Texture")]
public class DFXMaterialSetTextureEffect : DFXMaterialConfig<Texture>
{
	protected override bool OriginalValueGet( out Texture o_value )
	{
		o_value = _material.GetTexture( _property );
		return true;
	}
	
	protected override void ValueSet( Texture i_originalValue, Texture i_targetValue, float i_progress )
	{
		_material.SetTexture( _property, i_targetValue );
	}
}
