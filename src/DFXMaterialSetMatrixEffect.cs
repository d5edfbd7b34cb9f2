/*
 * Writes a matrix material property; the progress is ignored, so each call sets the target matrix
 * at once, with no blend.
 */
using UnityEngine;


[AddComponentMenu("Belderen FX/Effects/Material/Set Matrix")]
public class DFXMaterialSetMatrixEffect : DFXMaterialConfig<Matrix4x4>
{
	protected override bool OriginalValueGet( out Matrix4x4 o_value )
	{
		o_value = _material.GetMatrix( _property );
		return true;
	}
	
	protected override void ValueSet( Matrix4x4 i_originalValue, Matrix4x4 i_targetValue, float i_progress )
	{
		_material.SetMatrix( _property, i_targetValue );
	}
}
