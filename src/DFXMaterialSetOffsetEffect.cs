/*
 * Blends the material's texture offset toward the target by progress; going from (0,0) to (1,0) at
 * 0.5 gives (0.5,0).
 */
using UnityEngine;


public class DFXMaterialSetOffsetEffect : DFXMaterialConfig<Vector2>
{
	protected override bool OriginalValueGet( out Vector2 o_value )
	{
		o_value = _material.GetTextureOffset( _property );
		return true;
	}
	
	protected override void ValueSet( Vector2 i_originalValue, Vector2 i_targetValue, float i_progress )
	{
		Vector2 value = Vector2.Lerp( i_originalValue, i_targetValue, i_progress );
		_material.SetTextureOffset( _property, value );
	}
}
