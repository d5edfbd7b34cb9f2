/*
 * Sets the enabled state of the collider on _transform to _enableValue when played; objects
 * without a collider are left alone.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Effects/Collider/Enable Set")]
public class DFXColliderEnableEffect : DFXTransformModifyEffect
{
  public bool _enableValue = true;
  
  public override void Play(float i_duration)
  {
    if (_transform != null && _transform.collider != null)//if no collider don't do anything
    {
      _transform.collider.enabled = _enableValue;
    }
  }
}
