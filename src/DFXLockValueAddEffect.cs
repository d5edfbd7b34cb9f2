/*
 * On Play, adds _increment to the LockManager entry keyed by _lockId, through the indexer of the
 * shared instance.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Effects/Extensions/LockValueAdd")]
public class DFXLockValueAddEffect : DFXBaseEffect
{
	public string _lockId;
	public int _increment = 1;
	
	public override void Play( float i_duration )
	{
		Singleton< LockManager, SingletonPersistentPolicy >.Instance[_lockId] += _increment;
	}
}
