/*
 * On Play, copies _value into the Condition component on the affected transform; a missing
 * transform or component makes Play do nothing.
 */
using UnityEngine;


[AddComponentMenu("Belderen FX/Effects/Extensions/Condition Value Set")]
public class DFXConditionValueSetEffect : DFXTransformModifyEffect
{
	public bool _value = true;
	
	public override void Play( float i_duration )
	{
		if( _transform != null )
		{
			Condition condition = _transform.GetComponent<Condition>();
			if( condition != null )
			{
				condition._value = _value;
			}
		}
	}
}
