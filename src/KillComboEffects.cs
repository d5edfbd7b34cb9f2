/*
 * Shows a combo effect chosen by kill count from the KillComboItem children, and hides it after a
 * timer. ShowCombo picks the first item whose range holds the count. Show starts that item's
 * enable effect; when the effect ends, or if there is none, the _hideTime countdown starts in
 * Update. The component is enabled only while that countdown runs.
 */
using UnityEngine;

public class KillComboEffects : Singleton<KillComboEffects>
{
	public override void Awake()
	{
		base.Awake();

		// Inactive children are included too. Their order decides which item wins when ranges
		// overlap.
		p_items = GetComponentsInChildren<KillComboItem>(true);
		p_currentItem = null;

		enabled = false;
	}

	public void ShowCombo(int i_numKills)
	{
		if(i_numKills < 0)
		{
			return;
		}
		
		// Zero kills hides the current effect, but only while the mower controller's _current is
		// above zero.
		if(i_numKills == 0)
		{
			if (Singleton<LawnMowerController>.Instance._current > 0)
			{
				Hide();
			}
			return;
		}
		
		// A single kill shows nothing; only counts of two or more look for a matching item.
		if(i_numKills > 1)
		{
			foreach(KillComboItem item in p_items)
			{
				if(item._minKills <= i_numKills && item._maxKills >= i_numKills)
				{
					Show(item);
					break;
				}
			}
		}
	}
	
	public float _hideTime = 3.0f;
	
	void Update ()
	{
		p_counter -= Time.deltaTime;
		if(p_counter <= 0.0f)
		{
			Hide();
		}
	}

	void Hide()
	{
		if(p_currentItem != null)
		{
			EnableEffectStop();
			
			if(p_currentItem._disableEffect != null)
			{
				p_currentItem._disableEffect.Play();
			}
			
			p_currentItem = null;
		}
		
		enabled = false;
	}
	
	/// <summary>
	/// Calling again with the item already shown leaves that item and its timer as they are.
	/// </summary>
	void Show(KillComboItem i_item)
	{
		if (p_currentItem != i_item)
		{
			Hide();
			
			p_currentItem = i_item;
			
			EnableEffectStart();
		}
	}
	
	void EnableEffectStop()
	{
		if(p_currentItem != null)
		{
			if(p_currentItem._enableEffect != null)
			{
				p_currentItem._enableEffect.Stop();
			}
		}
	}
	
	void EnableEffectStart()
	{
		if(p_currentItem != null)
		{
			if(p_currentItem._enableEffect != null)
			{
				// The handler is unsubscribed in OnEnableEffectFinished, so each play adds it only
				// once.
				p_currentItem._enableEffect._onStopCallback += OnEnableEffectFinished;
				p_currentItem._enableEffect.Play();
				return;
			}
			else
			{
				HideTimeout();
			}
		}
	}
	
	private void OnEnableEffectFinished(DFXSequence i_seq)
	{
		i_seq._onStopCallback -= OnEnableEffectFinished;
		HideTimeout();
	}
	
	/// <summary>
	/// For example, with _hideTime at 3, Update hides the item after about three seconds of frame
	/// time.
	/// </summary>
	void HideTimeout()
	{
		p_counter = _hideTime;
		enabled = true;
	}

  private KillComboItem[] p_items;
	private KillComboItem p_currentItem;

  float p_counter;
}
