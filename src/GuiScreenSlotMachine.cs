/*
 * Runs the slot machine screen: it decides whether a play is free, otherwise charges one key or
 * offers a key pack, then spins the attached SlotMachine and shows the win or loss. The free daily
 * play is tracked by a play count in LockManager plus a matching ObscuredPrefs record of the form
 * "<count> - lock - <date>"; mayBeUsedForFree reads that pair and WriteLock advances it. PlaySlots
 * picks the prize line before the spin, and OnFinishPlayingSlots, called back by the machine,
 * awards it. p_playing and the disabled play and back buttons block a second spin until the result
 * effect ends.
 */
using UnityEngine;
using System;

/// <summary>
/// Awake reads this SlotMachine with GetComponent, and this attribute makes sure the component
/// exists.
/// </summary>
[RequireComponent(typeof(SlotMachine))]
/// <summary>
/// Visual controller for the free slot machine
/// </summary>
public class GuiScreenSlotMachine : GuiScreen
{
    #region references

    public UILabel _messageLabel;
    public string _textOnFreeUse;
    public string _textOnPayingUse;
    public GameObject _backButton;
    public UIImageButtonEx _playButton;
    public UITweener _playButtonTween;
    public UISprite _winItemHalo;
    public UISprite _winItemSprite;
    public UILabel _winPanelLabel;

    public DFXSequence _playStartEffect;
    public DFXSequence _looseEffect;
    public DFXSequence _winEffect;
    public DFXSequence _winPanelOffEffect;

    public SlotMachineLine[] _lines;

    #endregion

    #region data
    private SlotMachine p_machine;
    private float[] p_probs;

    private int p_prize;
    /// <summary>
    /// True from the start of a spin until its win or loss effect ends; PlaySlots returns at once
    /// while it is set.
    /// </summary>
    private bool p_playing;
    #endregion

    #region monobehaviour

    private void Awake()
    {
        p_machine = GetComponent<SlotMachine>();
        p_probs = new float[_lines.Length];

        // The machine gets its item count from the number of lines, so prize indices and lines
        // match.
        p_machine._numItems = _lines.Length;

        p_machine._onRunFinished += OnFinishPlayingSlots;
    }

    public override void Activate()
    {
        base.Activate();

        // The label shows whether a free play is left each time the screen opens.
        LabelUpdate();

        if (_winPanelOffEffect != null)
        {
            _winPanelOffEffect.Play();
        }
    }
    
    void LabelUpdate()
    {
        if(_messageLabel != null)
        {
            int l_lockNum;
            if(mayBeUsedForFree(out l_lockNum))
            {
                _messageLabel.text = GLang.TextGet(_textOnFreeUse);
            }
            else
            {
                _messageLabel.text = GLang.TextGet(_textOnPayingUse);
            }
        }
    }
    #endregion

    #region private

    /// <summary>
    /// returns true if the player may use the machine for free
    /// </summary>
    /// <returns><c>true</c> if this instance may be used for free; otherwise, <c>false</c>.</returns>
    private bool mayBeUsedForFree(out int o_index)
    {
        o_index = -1;
        var l_lm = Singleton<LockManager, SingletonPersistentPolicy>.Instance;

        var l_lockNum = l_lm["slots.lock.num"];
        var l_lockInfo = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString(LockManager.IdRework("slots.last.date"), string.Empty);

        // Prefix the stored record must start with for the current count, for example "2 - lock -
        // " when the count is 2; a record written for another count fails the check below.
        var l_needidle = l_lockNum.ToString() + " - " + "lock" + " - ";

        //if nothing is in there and we have no count yet
        if (string.IsNullOrEmpty(l_lockInfo) && l_lockNum == 0)
        {
            // First use: no record and a zero count make the play free with index 0.
            o_index = 0;
            return true;
        }

        //if our running string is not the expected one
        if (!l_lockInfo.StartsWith(l_needidle))
        {
            return false;
        }

        // From here o_index carries the count, even if the result is false.
        o_index = l_lockNum;

        //get the datetime
        var l_dateStr = l_lockInfo.Substring(l_needidle.Length);
        DateTime l_date;

        // "s" is the sortable pattern WriteLock writes; text that fails to parse counts as not
        // free.
        if (!DateTime.TryParseExact(l_dateStr, "s", null, System.Globalization.DateTimeStyles.None, out l_date))
        {
            return false;
        }

        //we only use the date part
        return l_date.Date < DateTime.Today.Date;
    }

    /// <summary>
    /// Records free plays only: the count goes up by one and the record is rewritten with the new
    /// count and today's date, so a later check on the same day fails the date test. For example,
    /// count 0 with no record writes count 1 and "1 - lock - " followed by today's date. Paid plays
    /// leave both values as they are.
    /// </summary>
    private void WriteLock()
    {
        int l_lockNum;
        if (mayBeUsedForFree(out l_lockNum))
        {
            if (l_lockNum >= 0)
            {
                ++l_lockNum;
                var l_conjure = l_lockNum.ToString() + " - " + "lock" + " - " + DateTime.Today.Date.ToString("s");
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(LockManager.IdRework("slots.last.date"), l_conjure);
                Singleton<LockManager, SingletonPersistentPolicy>.Instance["slots.lock.num"] = l_lockNum;
            }
            else
            {
                return;
            }
        }
    }
    
    /// <summary>
    /// Payment order: the free daily play first, then one key from the keys lock, and only with no
    /// keys the purchase offer.
    /// </summary>
    void OnPlayClicked()
    {
        int l_index;
        //first we will look into the free plays and try to decrement them
        if (mayBeUsedForFree(out l_index))
        {
            AnalyticsWrapper.DesignEvent("slots:play-free");
            PlaySlots();
        }
        else
        {
            //if we have enough money or keys, use those, charge and play
            //otherwise present popup
            if (Singleton<LockManager, SingletonPersistentPolicy>.Instance[MoneyPrice.c_keysLockName] > 0)
            {
                AnalyticsWrapper.DesignEvent("slots:play-pay");
                Singleton<LockManager, SingletonPersistentPolicy>.Instance[MoneyPrice.c_keysLockName]--;
                PlaySlots();
            }
            else
            {
                NotEnoughPremiumCurrency( 1 );
            }
        }
    }

    private void NotEnoughPremiumCurrency( int i_cost )
    {
        // Keys still missing for the cost, 1 when the cost is 1 and no keys are held; it selects
        // the pack to offer and the price and key texts for the popup.
        var l_need = i_cost - Singleton<LockManager, SingletonPersistentPolicy>.Instance[MoneyPrice.c_keysLockName];
        var l_sku = MoneyPrice.FindPackToBuy(l_need);
        var l_moneyTxt = MoneyPrice.Get(l_sku);
        var l_keysTxt = MoneyPrice.GetNumKeys(l_sku);

        //show confirmation popup
        var l_confirmPopup = Singleton<NoKeysPopup, SingletonStandardPolicy>.Instance;
        if (l_confirmPopup != null)
        {
            l_confirmPopup.ConfigSet(l_need, l_keysTxt, l_moneyTxt, string.Empty, PurchasePremiumCurrencyConfirmed);
        }

        // Opened through GuiLogic so its popup state is recorded there and the next button press
        // is routed to the popup.
        GuiLogic.Instance.NoKeysPopup(true);

    }

    private void PurchasePremiumCurrencyConfirmed( int i_value )
    {
        MoneyPrice.Purchase(i_value, PurchaseKeysResult);
    }

    private void PurchaseKeysResult(int i_keys, bool i_result)
    {
        if (i_result)
        {
            AnalyticsWrapper.DesignEvent("slots:play-purchased");
            // One key of the bought pack pays for this play, so a pack of 5 adds 4 keys before the
            // spin.
            Singleton<LockManager, SingletonPersistentPolicy>.Instance[MoneyPrice.c_keysLockName] += i_keys - 1; ;
            PlaySlots();
        }
    }

    private void PlaySlots()
    {
        if (p_playing)
        {
            return;
        }

        PlayButtonDisable();
        p_playing = true;

        if(_messageLabel != null)
        {
            _messageLabel.enabled = false;
        }

        //count this play
        WriteLock();

        //the probabilities (difficulty is controlled from here)
        for (int i = 0; i < _lines.Length; ++i)
        {
            // Probabilities are read from each line again on every spin.
            p_probs[i] = _lines[i].GetProbability();
        }
        // A negative result, or one past the lines, is treated as no prize in OnFinishPlayingSlots.
        p_prize = CommonUtils.ProbabilitiesSelect(p_probs);

        AnalyticsWrapper.DesignEvent("slots:play", 1);
        AnalyticsWrapper.DesignEvent("slots:result:" + p_prize.ToString(), 1);

        // The result is chosen before the spin; the machine receives the index and reports back
        // through OnFinishPlayingSlots.
        p_machine.Run(p_prize);

        if (_playStartEffect != null)
        {
            _playStartEffect.Play();
        }
    }

    /// <summary>
    /// The label is refreshed first, because a free play may just have been used.
    /// </summary>
    private void OnFinishPlayingSlots(SlotMachine i_machine)
    {
        //machine finished spinning
        LabelUpdate();

        if (_messageLabel != null)
        {
            _messageLabel.enabled = true;
        }

        SlotMachinePrize l_prize = null;
        // A draw past the summed line probabilities (index _lines.Length) is no prize.
        if (p_prize >= 0 && p_prize < _lines.Length)
        {
            // GivePrize may also return null, which the code below handles as a loss.
            l_prize = _lines[p_prize].GivePrize();
        }

        if (l_prize != null)
        {
            if (_winPanelLabel != null)
            {
                _winPanelLabel.text = l_prize._prizeText;
            }

            // Without a sprite name the halo and item image are hidden, leaving only the prize
            // text.
            if (!string.IsNullOrEmpty(l_prize._spriteName))
            {
                if (_winItemHalo != null)
                {
                    _winItemHalo.enabled = true;
                }

                if (_winItemSprite != null)
                {
                    _winItemSprite.enabled = true;
                    _winItemSprite.spriteName = l_prize._spriteName;
                    _winItemSprite.MakePixelPerfect();
                    _winItemSprite.cachedTransform.localPosition = new Vector3(0, l_prize._spriteVerticalCenter, 0);
                }
            }
            else
            {
                if (_winItemHalo != null)
                {
                    _winItemHalo.enabled = false;
                }

                if (_winItemSprite != null)
                {
                    _winItemSprite.enabled = false;
                }
            }

            if (_winEffect != null)
            {
                // WinEffectFinished removes this handler, so each win adds it for that one run
                // only.
                _winEffect._onStopCallback += WinEffectFinished;
                _winEffect.Play();
            }
            else
            {
                // Without an effect the play ends at once.
                PlayButtonEnable();
                p_playing = false;
            }
        }
        else
        {
            if (_looseEffect != null)
            {
                _looseEffect._onStopCallback += LooseEffectFinished;
                _looseEffect.Play();
            }
            else
            {
                PlayButtonEnable();
                p_playing = false;
            }
        }
    }

    private void LooseEffectFinished(DFXSequence i_seq)
    {
        i_seq._onStopCallback -= LooseEffectFinished;
        PlayButtonEnable();
        p_playing = false;
    }

    private void WinEffectFinished(DFXSequence i_seq)
    {
        i_seq._onStopCallback -= WinEffectFinished;

        if (_winPanelOffEffect != null)
        {
            _winPanelOffEffect.Play();
        }

        PlayButtonEnable();
        p_playing = false;
    }

    private void PlayButtonEnable()
    {
        _playButton.enabled = true;
        _playButton.collider.enabled = true;
        _playButtonTween.enabled = true;

        NGUITools.SetActive(_backButton, true);
    }

    private void PlayButtonDisable()
    {
        _playButton.enabled = false;
        _playButton.collider.enabled = false;
        _playButtonTween.enabled = false;

        // Sampling at 0 puts the button's tween back at its start pose while it is disabled.
        _playButtonTween.Sample(0.0f, false);

        // The back button is hidden during a spin, so the screen cannot be left before the result.
        NGUITools.SetActive(_backButton, false);
    }

    #endregion
}
