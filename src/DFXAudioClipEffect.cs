/*
 * Plays _clip at _transform with the configured volume, pitch, distances and rolloff. If
 * _transform or a child has an AudioSource, that source is stopped, reconfigured and reused, and
 * it is kept in p_source so Stop can halt it unless _keepRunning is set. Otherwise the clip is
 * handed to CommonUtils.OneShotAudio at the transform's position, with SourceConfigure as the
 * setup callback.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Effects/Audio/Clip")]
public class DFXAudioClipEffect : DFXTransformModifyEffect
{
  public AudioClip _clip;
  public float _volume = 1;
  public float _pitch = 1;
  public float _minDistance = 1;
  public float _maxDistance = 500;
  public bool _keepRunning = false;

  public AudioRolloffMode _rolloff;
  private AudioSource p_source;

  #region DFXTransformModifyEffect implementation
  public override void Play(float i_duration)
  {
    p_source = null;
    if (_transform != null)
    {
      p_source = _transform.GetComponentInChildren<AudioSource>();
      if (p_source != null)
      {
        // Any existing sound is stopped even when _clip is null, so a null clip silences the
        // source.
        p_source.Stop();
      }

      if (_clip != null)
      {
        if (p_source != null)
        {
          SourceConfigure(p_source);
          p_source.clip = _clip;
          p_source.Play();
        }
        else
        {
          CommonUtils.OneShotAudio(_clip, _transform.position, SourceConfigure);
        }
      }
      else
      {
        // Clearing the source means a later Stop does nothing.
        p_source = null;
      }
    }
  }

  public override void Stop()
  {
    if (p_source != null)
    {
      if (_keepRunning == false)
      {
        p_source.Stop();
      }
      p_source = null;
    }
  }

  private void SourceConfigure(AudioSource i_source)
  {
    i_source.rolloffMode = _rolloff;
    i_source.minDistance = _minDistance;
    i_source.maxDistance = _maxDistance;      
    i_source.volume = _volume;
    i_source.pitch = _pitch;
  }
  #endregion
}
