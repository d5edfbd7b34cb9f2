/*
 * On Play, restarts the ParticleSystems on the affected transform from time zero; with _recursive,
 * this covers all descendants, inactive ones included.
 */
using UnityEngine;


[AddComponentMenu("Belderen FX/Effects/Particles/System rewind")]
public class DFXParticleSystemRewindEffect : DFXTransformModifyEffect
{
	public bool _clear = false;
	public bool _recursive = true;

	public override void Play( float i_duration )
	{
		if( _transform != null )
		{
			ParticleSystem[] unityParticles;
			if( _recursive )
			{
				unityParticles = _transform.GetComponentsInChildren< ParticleSystem >( true );
			}
			else
			{
				unityParticles = _transform.GetComponents< ParticleSystem >();
			}
			
			foreach( ParticleSystem unityParticle in unityParticles )
			{
				// With _clear, live particles are stopped and removed first; otherwise the
				// existing particles remain while the system restarts.
				if( _clear )
				{
					unityParticle.Stop();
					unityParticle.Clear();
				}
				unityParticle.time = 0;
				unityParticle.Play();
			}
		}
	}
}
