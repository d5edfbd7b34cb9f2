/*
 * Adds one unit of progress to _achievement through SocialWrapper each time _condition reports a
 * change to true; changes to false are ignored.
 */
using UnityEngine;

public class OnConditionAchievement : MonoBehaviour
{
  public Condition _condition;
  public string _achievement;

  private void Start()
  {
    // The component only reacts to events, so it disables itself while its subscription stays
    // active.
    enabled = false;
    if (_condition != null)
    {
      _condition._onNewValue += ConditionValueChanged;
    }
  }

  private void OnDestroy()
  {
    if (_condition != null)
    {
      _condition._onNewValue -= ConditionValueChanged;
    }
  }

  private void ConditionValueChanged(Condition i_cond, bool i_newValue)
  {
    if (i_newValue == true)
    {
      SocialWrapper.Instance.AchievmentProgressAdd(_achievement, 1);
    }
  }
}
