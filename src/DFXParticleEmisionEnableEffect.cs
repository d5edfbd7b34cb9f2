/*
 * On Play, turns emission on or off for both legacy ParticleEmitter and ParticleSystem components
 * on the affected transform. With _recursive, this covers all descendants, inactive ones included.
 */
using UnityEngine;


[AddComponentMenu("Belderen FX/Effects/Particles/Emision enable set")]
public class DFXParticleEmisionEnableEffect : DFXTransformModifyEffect
{
	public bool _emitValue = true;
	public bool _recursive = true;

	public override void Play( float i_duration )
	{
		if( _transform != null )
		{
			ParticleEmitter[] emitters;
			ParticleSystem[] unityParticles;
			if( _recursive )
			{
				emitters = _transform.GetComponentsInChildren< ParticleEmitter >( true );
				unityParticles = _transform.GetComponentsInChildren< ParticleSystem >( true );
			}
			else
			{
				emitters = _transform.GetComponents< ParticleEmitter >();
				unityParticles = _transform.GetComponents< ParticleSystem >();
			}
			
			// Both kinds take the same _emitValue, so a hierarchy that mixes them stays in step.
			foreach( ParticleEmitter emt in emitters )
			{
				emt.emit = _emitValue;
			}
			foreach( ParticleSystem unityParticle in unityParticles )
			{
				unityParticle.enableEmission = _emitValue;
			}
		}
	}
}
