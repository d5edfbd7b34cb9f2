/*
 * Animates a named property of _material from its value at Play time to _targetValue. Subclasses
 * read the current value and write an interpolated one for a progress from 0 to 1. Update
 * accumulates time from a DFXTimer and passes elapsed time divided by duration. Stop writes the
 * final value at once.
 */
using UnityEngine;

public abstract class DFXMaterialConfig<T> : DFXBaseEffect
{
	public Material _material;
	public string _property;
	public T _targetValue;
	public bool _snap = false;
	/// <summary>
	/// Captured at each Play, so repeated plays start from the property's current value.
	/// </summary>
	private T p_originalValue;
  private float p_duration;
  private float p_elapsed;
  private DFXTimer p_timer;

  protected abstract bool OriginalValueGet(out T o_value);
  protected abstract void ValueSet(T i_originalValue, T i_targetValue, float i_progress);

  #region DFXBaseEffect implementation

  public override void Awake()
  {
    base.Awake();
    if (p_timer != null)//Play has been called
    {
      enabled = true;
    }
  }

  public void Update()
  {
    p_elapsed += p_timer.Update(Time.deltaTime);
    // Example: a duration of 2 with 0.5 elapsed gives progress 0.25; any overshoot is clamped to
    // 1.
    float progress = Mathf.Clamp01(p_elapsed / p_duration);
    ValueSet(p_originalValue, _targetValue, progress);
  }

  public override void Play(float i_duration)
	{
    if (_material != null && _material.HasProperty(_property) == true)
    {
      if (OriginalValueGet(out p_originalValue) == true)
      {
        // A zero or negative duration, or _snap, applies the target immediately without a timer,
        // so a later Stop does nothing.
        if (i_duration > 0 && _snap == false)
        {
          p_duration = i_duration;
          p_elapsed = 0;
          p_timer = new DFXTimer(i_duration, p_realTime);
          enabled = true;
        }
        else
        {
          ValueSet(p_originalValue, _targetValue, 1);
        }
      }
    }
	}

  public override void Stop()
  {
    if (_material != null && p_timer != null)
    {
      ValueSet(p_originalValue, _targetValue, 1);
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
