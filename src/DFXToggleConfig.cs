/*
 * Base for effects that flicker a value between _newValue and its original. Play reads the
 * original through OriginalValueGet, applies the new value and starts Co_ValueToggle, which swaps
 * the values at random intervals. Stop ends the coroutines and writes the original back when asked
 * to restore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class DFXToggleConfig< T > : DFXTransformModifyEffect
{
	public T _newValue;
	
	public float _cadenceMin = 0.1f;
	public float _cadenceMax = 0.1f;
	
	public bool _restoreOnStop = true;
	
	private T p_originalValue;
	private bool p_restoreOnStop = false;
	private bool p_originalFound = false;
	
	public override void Play( float i_duration )
	{
		p_restoreOnStop = false;
		// A zero-length play that would restore on stop is skipped entirely.
		if( i_duration > 0 || !_restoreOnStop )
		{
			if( OriginalValueGet( out p_originalValue ) )
			{
				p_restoreOnStop = _restoreOnStop;
				p_originalFound = true;
			
				ValueSet( _newValue );
				
				StartCoroutine( Co_ValueToggle() );
			}
		}
	}
	
	public override void Stop()
	{
		StopAllCoroutines();
	
		if( _transform != null && p_restoreOnStop )
		{
			ValueSet( p_originalValue );
		}
		p_originalFound = false;
	}
	
	public override void Pause()
	{
		// The original goes back even with no restore on stop, so Resume finds it again.
		if( _transform != null && p_originalFound )
		{
			ValueSet( p_originalValue );
		}
		Stop();
	}
	
	public override void Resume()
	{
		// Resume restarts with a short positive duration so that Play's duration check passes.
		Play( 0.1f );
	}
	
	protected IEnumerator Co_ValueToggle()
	{
		T nextValue = p_originalValue;
		int i = 0;
		while( true )
		{
			float cadence = Random.Range( _cadenceMin, _cadenceMax );
			
			yield return StartCoroutine( DFXTimer.WaitForSeconds( cadence, p_realTime ) );
				
			ValueSet( nextValue );
			
			// After the first wait the original is applied, and the values then alternate:
			// original, new, original, new.
			nextValue = ( i == 0 ) ? _newValue : p_originalValue;
			i = ( i == 0 ) ? 1 : 0;
		}
	}
	
	protected abstract bool OriginalValueGet( out T o_value );
	protected abstract void ValueSet( T i_newValue );
}
