/*
 * Stores a plain boolean that starts from _initialValue and fires _onNewValue only when a set
 * actually changes it.
 */
using UnityEngine;

public class ConditionSimple : Condition 
{
  public bool _initialValue = false;
  private bool p_value;

  protected override void Awake()
  {
    // Assigned before base.Awake registers the instance.
    p_value = _initialValue;
    base.Awake();
  }

  protected override bool ValueGet()
  {
    return p_value;
  }

  protected override void ValueSet(bool i_value)
  {
    if (p_value != i_value)
    {
      p_value = i_value;
      if (_onNewValue != null)
      {
        _onNewValue(this, i_value);
      }
    }
  }
}
