/*
 * Rotates _transform toward a fixed facing given by the direction _targetRotation. It eases in
 * Update with a timer-driven Slerp and snaps to the exact rotation on Stop.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Effects/Transform/Look To")]
public class DFXLookToEffect : DFXTransformModifyEffect
{
  /// <summary>
  /// A direction passed to LookRotation, not Euler angles; the default back makes the object face
  /// -Z.
  /// </summary>
  public Vector3 _targetRotation = Vector3.back;
  public float _rotationSmoothing = 10;
  private DFXTimer p_timer;
  private Quaternion p_targetQuaternion;

  #region DFXTransformModifyEffect implementation
  public override void Awake()
  {
    base.Awake();
    // Base Awake disables the component, so it is enabled again if Play already ran.
    if (p_timer != null)//Play has been called
    {
      enabled = true;
    }
  }

  public void Update()
  {
    _transform.rotation = Quaternion.Slerp(_transform.rotation, p_targetQuaternion, p_timer.Update(Time.deltaTime) * _rotationSmoothing);
  }

  public override void Play(float i_duration)
  {
    if (_transform != null)
    {
      p_targetQuaternion = Quaternion.LookRotation(_targetRotation);
      p_timer = new DFXTimer(i_duration, p_realTime);
      enabled = true;
    }
  }

  public override void Stop()
  {
    if (_transform != null)
    {
      _transform.rotation = p_targetQuaternion;
      p_timer = null;
      enabled = false;
    }
  }

  public override void Pause()
  {
    if (p_timer != null)
    {
      p_timer.Pause();
      enabled = false;
    }
  }

  public override void Resume()
  {
    if (p_timer != null)
    {
      p_timer.Resume();
      enabled = true;
    }
  }
  #endregion
}
