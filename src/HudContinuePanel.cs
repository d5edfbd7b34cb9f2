using UnityEngine;

/// <summary>
/// The game-over "continue?" panel: the offer to continue, or the view for no continues left.
/// </summary>
public class HudContinuePanel : Singleton<HudContinuePanel>
{
	public GameObject _normalView;
	public GameObject _noCoinsView;

	public void ShowNormal()
	{
		Show(true);
	}

	public void ShowNoCoins()
	{
		Show(false);
	}

	private void Show(bool i_normal)
	{
		NGUITools.SetActive(gameObject, true);
		NGUITools.SetActive(_normalView, i_normal);
		NGUITools.SetActive(_noCoinsView, !i_normal);
	}
}
