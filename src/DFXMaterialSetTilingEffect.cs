/*
 * Blends the texture scale (tiling) of a material property toward the target by progress; going
 * from (1,1) to (3,1) at 0.5 gives (2,1).
 */
using UnityEngine;


[AddComponentMenu("Belderen FX/Effects/Material/Set Tiling")]
public class DFXMaterialSetTilingEffect : DFXMaterialConfig<Vector2>
{
	protected override bool OriginalValueGet( out Vector2 o_value )
	{
		o_value = _material.GetTextureScale( _property );
		return true;
	}
	
	protected override void ValueSet( Vector2 i_originalValue, Vector2 i_targetValue, float i_progress )
	{
		Vector2 value = Vector2.Lerp( i_originalValue, i_targetValue, i_progress );
		_material.SetTextureScale( _property, value );
	}
}
