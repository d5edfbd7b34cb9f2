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
			// Without _recursive, only components on the transform itself are affected.
			ParticleEmitter[] _emitters;
			ParticleSystem[] _unityParticles;
			if( _recursive )
			{
				_emitters = _transform.GetComponentsInChildren< ParticleEmitter >( true );
				_unityParticles = _transform.GetComponentsInChildren< ParticleSystem >( true );
			}
			else
			{
				_emitters = _transform.GetComponents< ParticleEmitter >();
				_unityParticles = _transform.GetComponents< ParticleSystem >();
			}
			
			foreach( ParticleEmitter emt in _emitters )
			{
				emt.emit = _emitValue;
			}
			foreach( ParticleSystem unityParticle in _unityParticles )
			{
				unityParticle.enableEmission = _emitValue;
			}
		}
	}
}
