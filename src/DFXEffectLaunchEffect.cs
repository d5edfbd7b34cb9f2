/*
 * Starts another DFXSequence when played, optionally passing on this effect's origin and target
 * first. Stop, Pause and Resume are forwarded to that sequence only when _stopFollow or
 * _pauseFollow is set; otherwise it runs on independently.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Effects/Launch effect")]
public class DFXEffectLaunchEffect : DFXBaseEffect
{
  public DFXSequence _effectToLaunch;
  public bool _originCopy;
  public bool _targetCopy;
  public bool _stopFollow;
  public bool _pauseFollow;

  #region DFXBaseEffect implementation
  public override void Play(float i_duration)
  {
    if (_effectToLaunch != null)
    {
      if (_originCopy == true)
      {
        // Copied before Play so the launched sequence starts with these objects.
        _effectToLaunch.SetOrigin(p_origin);
      }
      if (_targetCopy == true)
      {
        _effectToLaunch.SetTarget(p_target);
      }
      _effectToLaunch.Play();
    }
  }
  
  public override void Stop()
  {
    if (_effectToLaunch != null && _stopFollow == true)
    {
      _effectToLaunch.Stop();
    }
  }

  public override void Pause()
  {
    if (_effectToLaunch != null && _pauseFollow == true)
    {
      _effectToLaunch.Pause();
    }
  }
  
  public override void Resume()
  {
    if (_effectToLaunch != null && _pauseFollow == true)
    {
      _effectToLaunch.Resume();
    }
  }
  #endregion
}
