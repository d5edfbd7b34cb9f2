using UnityEngine;

/// <summary>
/// Content of the level-complete panel: the three trophies (won, and new), the coins each gave, the
/// level's coins, the time against the required time, and the coins and keys held before.
/// </summary>
public class HudLevelComplete : MonoBehaviour
{
	public GameObject _grassTrophy;
	public GameObject _timeTrophy;
	public GameObject _killsTrophy;
	public GameObject _newGrass;
	public GameObject _newTime;
	public GameObject _newKills;
	public UILabel _grassCoins;
	public UILabel _timeCoins;
	public UILabel _killsCoins;
	public UILabel _coins;
	public UILabel _time;
	public UILabel _initialCoins;
	public UILabel _initialKeys;

	public void Show(bool i_grass, bool i_time, bool i_kills, bool i_newGrass, bool i_newTime, bool i_newKills,
					 int i_grassCoins, int i_timeCoins, int i_killsCoins, int i_coins, int i_seconds, int i_requiredSeconds, int i_initialCoins, int i_initialKeys)
	{
		NGUITools.SetActive(_grassTrophy, i_grass);
		NGUITools.SetActive(_timeTrophy, i_time);
		NGUITools.SetActive(_killsTrophy, i_kills);
		NGUITools.SetActive(_newGrass, i_newGrass);
		NGUITools.SetActive(_newTime, i_newTime);
		NGUITools.SetActive(_newKills, i_newKills);
		_grassCoins.text = i_grassCoins.ToString();
		_timeCoins.text = i_timeCoins.ToString();
		_killsCoins.text = i_killsCoins.ToString();
		_coins.text = i_coins.ToString();
		_time.text = Clock(i_seconds) + " / " + Clock(i_requiredSeconds);
		_initialCoins.text = i_initialCoins.ToString();
		_initialKeys.text = i_initialKeys.ToString();
	}

	/// <summary>
	/// Plays the panel's tweens forward when shown, back when hidden.
	/// </summary>
	public void Animate(bool i_value)
	{
		foreach(UITweener l_tween in GetComponentsInChildren<UITweener>(true))
		{
			l_tween.Play(i_value);
		}
	}

	private static string Clock(int i_seconds)
	{
		return (i_seconds / 60) + ":" + (i_seconds % 60).ToString("D2");
	}
}
