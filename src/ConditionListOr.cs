/*
 * Logical OR over _conditions that stops at the first true child, so an empty array gives false.
 * Setting the value only logs a warning.
 */
using UnityEngine;

public class ConditionListOr : ConditionList 
{
  protected override bool ValueGet()
  {
    foreach (Condition condition in _conditions)
    {
      if (condition._value == true)
        return true;
    }
    return false;
  }

  protected override void ValueSet(bool i_value)
  {
    Debug.LogWarning("Trying to set value to ConditionListOr. id = '" + _id + "'");
  }
}
