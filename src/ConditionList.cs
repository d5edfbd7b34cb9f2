/*
 * Combines child conditions into one result. It subscribes to each child's _onNewValue in Awake
 * and unsubscribes on destroy. It recomputes its own _value whenever a child reports, and raises
 * its own _onNewValue only when the combined result differs from the cached p_lastValue.
 */
using UnityEngine;

public abstract class ConditionList : Condition 
{
  public Condition[] _conditions;
  private bool p_lastValue;

  protected override void Awake()
  {
    base.Awake();
    foreach (Condition condition in _conditions)
    {
			condition._onNewValue += ChildValueChanged;
    }
  }

  protected override void Start()
  {
    base.Start();
    // Caches the starting result so the first child change is compared against it.
    p_lastValue = _value;
  }

  protected override void OnDestroy()
  {
    foreach (Condition condition in _conditions)
    {
			condition._onNewValue -= ChildValueChanged;
    }
    base.OnDestroy();
  }

  private void ChildValueChanged(Condition i_child, bool i_newValue)
  {
    bool lastValue = _value;
    if (p_lastValue != lastValue)
    {
      p_lastValue = lastValue;
      if (_onNewValue != null)
      {
        _onNewValue(this, lastValue);
      }
    }
  }
}
