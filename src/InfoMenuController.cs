/*
 * Shows an InfoMenuData as a set of link entries and follows the same show, transition and hide
 * chain as the collection view, with p_inTransition keeping IsShown true until the hide finishes.
 * Its transition effects are chosen by entry count, so each menu size can have its own animation.
 * InfoUpdate on a shown menu runs a full transition so the entries change while hidden; otherwise
 * the entries are refreshed directly. EffectLaunch stores only one pending callback at a time.
 */
using UnityEngine;
using System;

#region class InfoMenuController
public class InfoMenuController : InfoManualController {

    #region Interface
    public DFXSequence _transitionHideEffect;
    public DFXSequence _transitionShowEffect;

    public DFXSequence[] _transitionHideEffects;
    public DFXSequence[] _transitionShowEffects;

    public InfoLinkController[] _entries;

    public InfoLinkController _collectionLink;

    public Collider _backButtonCollider;
    public Collider _closeButtonCollider;
    #endregion

    #region Attributes
    private InfoMenuData p_currentData;
    private Action p_callback;
    private bool p_inTransition;
    private int p_nEntries;
    #endregion

    #region MonoBehaviour methods
    protected override void Awake() {
        // Base
        base.Awake();

        // Interface defaults
        if(_collectionLink) {
            // Pointing this link at c_collectionId makes a click open the collection view through
            // InfoManual.
            _collectionLink.InfoUpdate(string.Empty, string.Empty, InfoManual.c_collectionId);
        }
    }
    #endregion

    #region InfoManualController
    protected override bool GetIsShown() {// With transition
        return p_shown || p_inTransition;
    }

	public override void Show() {
        // Global show
		if(!p_shown) {
			// Set flag
			p_shown = true;
			
			// Efffect and callback
			EffectLaunch(_showEffect, MenuHasBeenShown);
		}
	}

	public override void Hide() {
        // Global hide
		if(p_shown) {
			// Set flag
			p_shown = false;
			
			// Start transitions
			TransitionStart();
		}
	}
    #endregion

    #region Connect
	private void MenuHasBeenShown() {
        // Show
        gameObject.SetActive(true);
        
        // Enter in transition
        p_inTransition = true;
        CollidersEnableSet(false);

        // Start transition (one page)
        TransitionHideFinished();
    }

	private void MenuHasBeenHidden() {
        // Hide
        gameObject.SetActive(false);
        
        // Leave of transition
        p_inTransition = false;
	}

    public void InfoUpdate(InfoMenuData i_data) {
        // Set data
        p_currentData = i_data;
        
        // Show/Hide menu
        if (p_shown) {
            // Entries are refreshed inside TransitionHideFinished, after the old entries have
            // animated out.
            TransitionStart();
        } else {
            EntriesInfoUpdate();
        }
    }
    #endregion

    #region Common
    private void CollidersEnableSet(bool i_enable) {
        if (_backButtonCollider) {
            _backButtonCollider.enabled = i_enable;
        }
        if(_closeButtonCollider) {
            _closeButtonCollider.enabled = i_enable;
        }
        if(_collectionLink) {
            _collectionLink.collider.enabled = i_enable;
        }

        // Concretos
        foreach(InfoLinkController entry in _entries) {
            entry.collider.enabled = i_enable;
        }
    }

    private void EntriesInfoUpdate() {
        // Init
        int n = _entries.Length;
        // With no data the count is 0, so every slot is hidden.
        int nData = p_currentData == null ? 0 : p_currentData._entries.Length;

        // The stored count selects the transition effect. TransitionStart runs before the refresh,
        // so the hide effect uses the count on screen and the show effect uses the new one.
        p_nEntries = nData;

        // Concretos
        int i = 0;
        for (; i < nData && i < n; i++) {
            InfoMenuEntryData data = p_currentData._entries[i];

            // Info
            _entries[i].InfoUpdate(data._iconName, data._textId, data._targetId);

            // Visibility
            _entries[i].gameObject.SetActive(true);
        }

        // Too many entries in menu
        if(i < nData) {
            // Data entries beyond the number of slots are dropped, and only this warning notes
            // them.
            Debug.LogWarning("Too many entries in menu!");
        }

        // Ocultos
        while (i < n) {
            _entries[i++].gameObject.SetActive(false);
        }
    }
    #endregion

    #region Transition
    private void TransitionStart() {
        // Enter in transition
        p_inTransition = true;
        CollidersEnableSet(false);
        
        // Hide everything in menu
        EffectLaunch(TransitionEffectGet(_transitionHideEffect, _transitionHideEffects), TransitionHideFinished);
    }

    private void TransitionHideFinished() {
        if (p_shown) {
            // Update info
            EntriesInfoUpdate();
        
            // Show menu entries with new
            EffectLaunch(TransitionEffectGet(_transitionShowEffect, _transitionShowEffects), TransitionShowFinished);
        } else {
            // Hide them all
            EffectLaunch(_hideEffect, MenuHasBeenHidden);
        }
    }
    
    private void TransitionShowFinished() {
        CollidersEnableSet(true);
        
        // Leave of transition
        p_inTransition = false; 
    }

    private DFXSequence TransitionEffectGet(DFXSequence i_default, DFXSequence[] i_array) {
        if(i_array == null) {
            return i_default;
        }
        // Counts of zero or above the array length fall back to the single default effect.
        if(p_nEntries <= 0 || p_nEntries > i_array.Length) {
            return i_default;
        }
        // Index is count minus one; for example, 3 entries pick element 2.
        return i_array[p_nEntries-1]; // That's why i_array.Length is nMaxEntries
    }
    #endregion

    #region Effects
    private void EffectLaunch(DFXSequence i_seq, Action i_callback) {
        // Has effect or change immediately?
        if(i_seq != null) {
            // Set sequence callback
            p_callback = i_callback;
            i_seq._onStopCallback += EffectFinished;
            
            // Play effect
            i_seq.Play();
            
            // Nothing, just call
        } else if (i_callback != null) {
            i_callback();
        }
    }
    
    private void EffectFinished(DFXSequence i_seq) {
        // Call and clean
        Action callback = p_callback;
        p_callback = null;
        i_seq._onStopCallback -= EffectFinished;
        // The callback is cleared and unsubscribed before it runs, so it may start the next
        // effect.
        if(callback != null) {
            callback();
        }
    }
    #endregion
}
#endregion
