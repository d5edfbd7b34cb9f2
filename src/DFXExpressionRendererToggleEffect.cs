/*
 * Flickers the renderers of an ExpressionManager on the affected transform on and off, using the
 * DFXToggleConfig cadence.
 */
using UnityEngine;


[AddComponentMenu("Belderen FX/Effects/Expression/Renderer Toggle")]
public class DFXExpressionRendererToggleEffect : DFXToggleConfig<bool>
{
	private ExpressionManager p_expressions;
	
	/// <summary>
	/// Caches the manager for ValueSet and reports the original as enabled (true); returning false
	/// when there is no manager stops the base from toggling anything.
	/// </summary>
	protected override bool OriginalValueGet( out bool o_value )
	{
		bool foundExpression = false;
		
		o_value = false;
		if( _transform != null )
		{
			p_expressions = _transform.GetComponent<ExpressionManager>();
			
			if( p_expressions != null )
			{
				o_value = true;
				foundExpression = true;
			}
		}
		
		return foundExpression;
	}
	
	protected override void ValueSet( bool i_newValue )
	{
		p_expressions.RendererEnableSet( i_newValue );
	}
}
