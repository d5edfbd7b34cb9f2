/*
 * Shows a lock's value and enables the button only at 10 or more; 9 leaves it disabled.
 */
using UnityEngine;

public class GuiLevelSpecialBox : MonoBehaviour 
{
	public UILabel _lockValueLabel;

	public void UpdateValue(string i_lockName)
	{
		int value = Singleton<LockManager, SingletonPersistentPolicy>.Instance[i_lockName];
		bool enableSpecial = value >= 10;
		GetComponent<UIButton>().isEnabled = enableSpecial;
		_lockValueLabel.text = value.ToString();
	}
}
