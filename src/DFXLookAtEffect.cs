/*
 * Turns _transform toward _lookTransform over time. Play creates a timer and enables the
 * component. Update then slerps from the current rotation toward a look rotation at the target's
 * current position, using the timer's value times _rotationSmoothing as the factor. Stop snaps to
 * a direct LookAt and disables the component, while Pause and Resume toggle the timer and the
 * component together.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Effects/Transform/Look At")]
public class DFXLookAtEffect : DFXTransformModifyEffect
{
  public DFXModifiesObject _lookTarget = DFXModifiesObject.Origin;
  public Transform _lookTransform;
  public float _rotationSmoothing = 10;
  private DFXTimer p_timer;

  #region DFXTransformModifyEffect implementation
  public override void Awake()
  {
    base.Awake();
    AutomaticTransformSelect(_lookTarget, ref _lookTransform);
    // Base Awake disables the component, so it is enabled again here if Play already ran before
    // Awake.
    if (p_timer != null)//Play has been called
    {
      enabled = true;
    }
  }

  public void Update()
  {
    // The rotation is recomputed every frame, so a moving target is followed.
    Quaternion targetRotation = Quaternion.LookRotation(_lookTransform.position - _transform.position);
    // Slerp clamps its factor to 0..1. With smoothing 10, a timer value of 0.05 moves half-way,
    // and 0.1 or more reaches the target rotation at once.
    _transform.rotation = Quaternion.Slerp(_transform.rotation, targetRotation, p_timer.Update(Time.deltaTime) * _rotationSmoothing);
  }

  public override void Play(float i_duration)
  {
    if (_transform != null && _lookTransform != null)
    {
      p_timer = new DFXTimer(i_duration, p_realTime);
      enabled = true;
    }
  }

  public override void Stop()
  {
    if (_transform != null && _lookTransform != null)
    {
      _transform.LookAt(_lookTransform);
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

  protected override GameObject OriginChange(GameObject i_newOrigin)
  {
    if (_lookTarget == DFXModifiesObject.Origin)
		{
      // Only the Origin and Player choices follow object changes; other choices keep the transform
      // set in Awake or the inspector.
      _lookTransform = (i_newOrigin == null) ? null : i_newOrigin.transform;
		}
    return base.OriginChange(i_newOrigin);
  }

  protected override GameObject TargetChange(GameObject i_newTarget)
  {
    if (_lookTarget == DFXModifiesObject.Player)
		{
			_lookTransform = (i_newTarget == null) ? null : i_newTarget.transform;
		}
    return base.TargetChange(i_newTarget);
  }

  public override void ConsistencyCheck()
  {
    base.ConsistencyCheck();
    SpecificTransformCheck(_lookTarget, _lookTransform, "_lookTarget");
  }
  #endregion
}
