/*
 * Blends a colour material property from its current value to the target by progress, through the
 * DFXMaterialConfig hooks; progress 0.5 between black and white gives mid grey.
 */
using UnityEngine;


[AddComponentMenu("Belderen FX/Effects/Material/Set Color")]
public class DFXMaterialSetColorEffect : DFXMaterialConfig<Color>
{
	protected override bool OriginalValueGet( out Color o_value )
	{
		o_value = _material.GetColor( _property );
		return true;
	}
	
	protected override void ValueSet( Color i_originalValue, Color i_targetValue, float i_progress )
	{
		Color value = Color.Lerp( i_originalValue, i_targetValue, i_progress );
		_material.SetColor( _property, value );
	}
}
