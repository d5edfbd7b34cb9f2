/*
 * Sets a named expression on an ExpressionManager during Play and restores it on Stop when
 * _restoreOnStop is set. The manager defaults to the one on the object tagged Player, found in
 * Awake. A new target replaces it only if the target carries its own manager; otherwise the
 * previous manager stays.
 */
using UnityEngine;


[AddComponentMenu("Belderen FX/Effects/Expression/Set")]
public class DFXExpressionSetEffect : DFXBaseEffect
{
	public string _expressionName;
	public bool _restoreOnStop = true;
	public bool _manualRestore = false;
	
	private ExpressionManager p_expressions;
	
	public override void Awake()
	{
		base.Awake();
		
		GameObject player = GameObject.FindWithTag("Player");
		if (player != null)
		{
			p_expressions = player.GetComponent<ExpressionManager>();
		}
	}
	
	protected override GameObject TargetChange( GameObject i_newTarget )
	{
		ExpressionManager expressions = i_newTarget == null ? null : i_newTarget.GetComponent<ExpressionManager>();
		
		if( expressions != null )
		{
			p_expressions = expressions;
		}
		
		return i_newTarget;
	}
	
	public override void Play( float i_duration )
	{
		if (p_expressions != null)
		{
			// The second argument is true only for an instant play without manual restore; for
			// example, duration 0 with _manualRestore false gives true.
			p_expressions.ExpressionSet( _expressionName, i_duration <= 0 && !_manualRestore );
		}
	}
	
	public override void Stop()
	{
		if (p_expressions != null && _restoreOnStop)
		{
			p_expressions.ExpressionRestore();
		}
	}
}
