/*
 * Pages through the InfoManualData collection, showing _entries.Length items per page. Show
 * refreshes the entries and plays _showEffect. Its callback activates the object, disables
 * colliders and runs TransitionHideFinished directly, which fills the page and plays the page show
 * effect. Hide and page changes go through TransitionStart: the page hide effect runs, then
 * TransitionHideFinished either refills and reshows the page or plays _hideEffect and deactivates.
 * p_inTransition keeps IsShown true until that chain completes, and colliders stay disabled
 * throughout. EffectLaunch keeps only one pending callback, in p_callback.
 */
using UnityEngine;
using System;

#region class InfoCollectionController
public class InfoCollectionController : InfoManualController {

    #region interface
    public DFXSequence _pageHideEffect;
    public DFXSequence _pageShowEffect;
    public InfoLinkController[] _entries;
	public GameObject _prevButton;
	public GameObject _nextButton;
    #endregion

    #region Attributes
    private int p_currentItem;
    private Action p_callback;
    private bool p_inTransition;
    #endregion

    #region MonoBehaviour functions
    protected override void Awake() {
        // Base
        base.Awake();

        // Attributes
        p_currentItem = 0;
    }
    #endregion

    #region InfoManualController members
    protected override bool GetIsShown() { // with transition
        // Counting the transition as shown makes InfoManual's controller-change coroutine wait
        // until the hide chain has fully finished.
        return p_shown || p_inTransition;
    }

	public override void Show() {
        // Update contents
        EntriesInfoUpdate();
        
        // Global show
		if(!p_shown) {
			// Set flag
			p_shown = true;
			
			// Efffect and callback
			EffectLaunch(_showEffect, CollectionHasBeenShown);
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
    private void CollectionHasBeenShown() {
        // Show
        gameObject.SetActive(true);
        
        // Enter in transition
        p_inTransition = true;
        // Colliders stay off until TransitionShowFinished, so entries and buttons can't be clicked
        // mid-animation.
        CollidersEnableSet(false);

        // Start transition (one page)
        TransitionHideFinished();
    }

	private void CollectionHasBeenHidden() {
        // Hide
        gameObject.SetActive(false);
        
        // Leave of transition
        p_inTransition = false;
	}

	private void PageChange(int i_nPages) {
        // Save old
        int old = p_currentItem;

        // Reserve
        int rest;
        int n = Singleton<InfoManualData, SingletonPersistentPolicy>.Instance._collection.Length;

        // Add
        rest = i_nPages * _entries.Length;
        if(rest == 0) {
            return;
        }
        p_currentItem += rest;

        // Check max
        if(p_currentItem >= n) {
            // The index is clamped so the last page is full; for example, 10 items, 4 slots and
            // position 8 plus 4 give 6.
            p_currentItem = n - _entries.Length;
        }

        // Check min
        if(p_currentItem < 0) {
            p_currentItem = 0;
        }


        // Start transitions
        if(p_currentItem != old) {
            TransitionStart();
        }
	}

	private void PreviousPage() {
        PageChange(-1);
    }

	private void NextPage() {
        PageChange(1);
    }
    #endregion

    #region Common
    private void CollidersEnableSet(bool i_enable) {
        if (_nextButton) {
            _nextButton.collider.enabled = i_enable;
        }
        if(_prevButton) {
            _prevButton.collider.enabled = i_enable;
        }

        // Concretos
        foreach(InfoLinkController entry in _entries) {
            entry.collider.enabled = i_enable;
        }
    }

	private void EntriesInfoUpdate() {
        // Reserva
        int n, n_total;
        int n_pag;
        GShopPriceList list = Singleton<GShopPriceList, SingletonPersistentPolicy>.Instance;


        // Init
        n = _entries.Length;
        n_total = Singleton<InfoManualData, SingletonPersistentPolicy>.Instance._collection.Length;
        n_pag = 0;
        int i;

        // Concretos
        for (i = p_currentItem;  i < n_total && n_pag < n; n_pag++, i++) {
            // n_pag + p_currentItem equals i, the collection index for this slot.
            MonsterCollectionItemData data = Singleton<InfoManualData, SingletonPersistentPolicy>.Instance._collection[n_pag+p_currentItem];
            GShopPriceElement list_elem = list[data._infoPageId];

            // Icono
            string icon_name = data._iconBaseName;
            // Items missing from the shop list keep the base icon; a listed item gets "-on" when
            // it has no current price and "-off" otherwise.
            if (list_elem != null) {
                if (list_elem.PriceGet() == null) {
                    icon_name = data._iconBaseName + "-on";
                } else {
                    icon_name = data._iconBaseName + "-off";
                }
            }

            // Info and visibility
            _entries[n_pag].InfoUpdate(icon_name, null, data._infoPageId);
            _entries[n_pag].gameObject.SetActive(true);
            
        }

        // Botones de página
        ButtonEnableSet(_nextButton, i < n_total);
        ButtonEnableSet(_prevButton, p_currentItem > 0);


        // Ocultos
        while (n_pag < n) {
            _entries[n_pag++].gameObject.SetActive(false);
        }

	}

    private void ButtonEnableSet(GameObject i_button, bool i_enable) {
        if(i_button != null) {
            i_button.SetActive(i_enable);
        }
    }
    #endregion

    #region Transition
    private void TransitionStart() {
        // Enter in transition
        p_inTransition = true;
        CollidersEnableSet(false);
        
        // Hide everything in menu
        EffectLaunch(_pageHideEffect, TransitionHideFinished);
    }

    private void TransitionHideFinished() {
        if (p_shown) {
            // Update info
            EntriesInfoUpdate();
        
            // Show menu entries with new
            EffectLaunch(_pageShowEffect, TransitionShowFinished);
        } else {
            // Hide them all
            EffectLaunch(_hideEffect, CollectionHasBeenHidden);
        }
    }
    
    private void TransitionShowFinished() {
        CollidersEnableSet(true);
        
        // Leave of transition
        p_inTransition = false; 
    }
    #endregion

    #region Effects
    private void EffectLaunch(DFXSequence i_seq, Action i_callback) {
        // Has effect or change immediately?
        if(i_seq != null) {
            // Set sequence callback
            p_callback = i_callback;
            // EffectFinished unsubscribes itself and fires the stored callback once the sequence
            // stops.
            i_seq._onStopCallback += EffectFinished;
            
            // Play effect
            i_seq.Play();
            
            // Nothing, just call
        } else if (i_callback != null) {
            // With no effect, the callback runs at once, so the chain completes in the same call.
            i_callback();
        }
    }
    
    private void EffectFinished(DFXSequence i_seq) {
        // Call and clean
        Action callback = p_callback;
        // p_callback is cleared before invoking, so the callback can launch the next effect and
        // store a new one.
        p_callback = null;
        i_seq._onStopCallback -= EffectFinished;
        if(callback != null) {
            callback();
        }
    }
    #endregion
}
#endregion
