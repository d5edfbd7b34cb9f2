/*
 * Logs the GameObject's name followed by _message each time the effect is played.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Effects/Debug Log")]
public class DFXDebugEffect : DFXBaseEffect
{
  public string _message;

  public override void Play(float i_duration)
  {
    Debug.Log(gameObject.name + ": " + _message);
  }
}
