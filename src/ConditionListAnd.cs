/*
 * Logical AND over _conditions that stops at the first false child, so an empty array gives true.
 * Setting the value only logs a warning.
 */
using UnityEngine;

public class ConditionListAnd : ConditionList 
{
  protected override bool ValueGet()
  {
    foreach (Condition condition in _conditions)
    {
      if (condition._value == false)
        return false;
    }
    return true;
  }

  protected override void ValueSet(bool i_value)
  {
    Debug.LogWarning("Trying to set value to ConditionListAnd. id = '" + _id + "'");
  }
}
