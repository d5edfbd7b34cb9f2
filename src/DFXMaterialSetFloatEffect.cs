/*
 * Blends a float material property from its current value toward the target by progress; original
 * 2, target 4 and progress 0.25 give 2.5.
 */
using UnityEngine;


[AddComponentMenu("Belderen FX/Effects/Material/Set Float")]
public class DFXMaterialSetFloatEffect : DFXMaterialConfig<float>
{
	protected override bool OriginalValueGet( out float o_value )
	{
		o_value = _material.GetFloat( _property );
		return true;
	}
	
	protected override void ValueSet( float i_originalValue, float i_targetValue, float i_progress )
	{
		float value = Mathf.Lerp( i_originalValue, i_targetValue, i_progress );
		_material.SetFloat( _property, value );
	}
}
