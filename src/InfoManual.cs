using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

#region class InfoManual
/// <summary>
/// Single manual front end. It routes ids to the collection, page or menu controller, and keeps a
/// back-navigation stack of the ids shown.
/// </summary>
public class InfoManual : Singleton<InfoManual> {

    #region Interface
    public GameObject _infoPagePrefab;
    public GameObject _infoMenuPrefab;
    public GameObject _infoCollectionPrefab;
    #endregion

    #region Attributes
    private InfoManualController p_currentController;
    private InfoPageController p_infoPage;
    private InfoMenuController p_infoMenu;
    private InfoCollectionController p_infoCollection;
    private InfoManualData p_data;
    private Stack<string> p_history;
    #endregion

    #region Events
    public event Action _onManualShown;
    public event Action _onManualHidden;
    #endregion

    #region Constants
    /// <summary>
    /// Reserved id that opens the collection view instead of a page or menu lookup.
    /// </summary>
    public static readonly string c_collectionId = "[collection]";
    #endregion

    #region Debug
    private static int sp_nItem = 0;
    private static readonly string[] c_items = {
        "menu.main",
    };
    #endregion

	#region Singleton methods
	protected override void OnSetAsSingletonInstance() {
		// Grab data
        p_data = Singleton<InfoManualData, SingletonPersistentPolicy>.Instance;

        // Reset pages
		p_infoPage = null;
		// p_infoCollection is not reset here. It is created lazily on first use.
		p_infoMenu = null;

        // No controller
        p_currentController = null;
	}
	#endregion
	
	#region Manual State manipulation
    public void Hide() {
        // Hide transitions
        CurrentControllerSet(null);

        // Clear from memory
        HistoryClear();
    }

    /// <summary>
    /// Opening always starts a fresh history, so Back from the main menu closes the manual.
    /// </summary>
    public void Show() {
        // Clear from memory
        HistoryClear();

        // Main menu
        Show(p_data._mainMenuId);
    }
    
    public void Show(string i_id) {
        // Only ids that resolve are pushed, so Back never returns to an unknown id.
        if (ShowItem(i_id)) {
            HistoryAdd(i_id);
            // Fires once per opening, when the first id enters an empty history.
            if (p_history.Count == 1 && _onManualShown != null) {
                _onManualShown();
            }
        }
    }

    /// <summary>
    /// Returns false when nothing was shown before, or when popping the last entry closes the
    /// manual.
    /// </summary>
    public bool HistoryBack() {
        // Init
        HistoryInit();
        
        // Universal back
        if (p_history.Count < 1) {
            return false;

        } else {
            // Remove
            p_history.Pop();

            // None left -> close
            if (p_history.Count < 1) {
                Hide();

                return false;

                // Some left -> Show element on top
            } else {
                // Peek, not Pop: the revisited id stays on the stack as the current entry.
                ShowItem(p_history.Peek());
            }
        }

        return true;
    }

    private bool ShowItem(string i_id) {
        if (string.IsNullOrEmpty(i_id)) {
            return false;
        }

        // Page ids are checked before menu ids, so a page shadows a menu with the same id.
        if (i_id.Equals(c_collectionId)) {
            CollectionShow();
        } else {
            InfoPageData page = p_data.PageGet(i_id);
            if (page != null) {
                InfoPageShow(page);
            } else {
                InfoMenuData menu = p_data.MenuGet(i_id);
                if (menu != null) {
                    InfoMenuShow(menu);
                } else {
                    return false;
                }
            }
        }

        return true;
    }

	private void InfoPageShow(InfoPageData i_page) {
        // Create gui if null
        InfoPageInit();

        // Set data if not null
        if (p_infoPage) {
            p_infoPage.InfoUpdate(i_page);
        }

        // Set current
        CurrentControllerSet(p_infoPage);
    }

	private void InfoPageInit() {
        // Already init
        if (p_infoPage) {
            return;
        }

        // Create page and element
        if (_infoPagePrefab != null) {
            // Clone
            GameObject go = Instantiate(_infoPagePrefab) as GameObject;

            // Grab controller
            p_infoPage = go.GetComponentInChildren<InfoPageController>();

            // Check if exists
            if (p_infoPage == null) {
                // Destroy if there is no controller
                Destroy(go);
            } else {
                // Set transform to be on top of panels
                go.transform.parent = this.transform;
                // Reparenting keeps world values, so the prefab's local position and scale are
                // copied back to place the clone under the manual.
                go.transform.localPosition = _infoPagePrefab.transform.localPosition;
                go.transform.localScale = _infoPagePrefab.transform.localScale;

                // Hide by default
                p_infoPage.gameObject.SetActive(false);
            }
        }
    }
    
	private void InfoMenuShow(InfoMenuData i_page) {
        InfoMenuInit();

        if (p_infoMenu) {
            p_infoMenu.InfoUpdate(i_page);
        }

        CurrentControllerSet(p_infoMenu);
    }

    private void InfoMenuInit() {
        // Already init
        if (p_infoMenu) {
            return;
        }

        // Create page and element
        if (_infoMenuPrefab != null) {
            // Clone
            GameObject go = Instantiate(_infoMenuPrefab) as GameObject;

            // Grab controller
            p_infoMenu = go.GetComponentInChildren<InfoMenuController>();

            // Check if exists
            if (p_infoMenu == null) {
                // Destroy if there is no controller
                Destroy(go);
            } else {
                // Set transform to be on top of panels
                go.transform.parent = this.transform;
                go.transform.localPosition = _infoMenuPrefab.transform.localPosition;
                go.transform.localScale = _infoMenuPrefab.transform.localScale;

                // Hide by default
                p_infoMenu.gameObject.SetActive(false);
            }
        }
    }

    private void CollectionShow() {
        // Create gui if null
        CollectionInit();

        // Set current
        CurrentControllerSet(p_infoCollection);
    }

	private void CollectionInit() {
        // Already init
        if (p_infoCollection) {
            return;
        }

        // Create page and element
        if (_infoCollectionPrefab != null) {
            // Clone
            GameObject go = Instantiate(_infoCollectionPrefab) as GameObject;

            // Grab controller
            p_infoCollection = go.GetComponentInChildren<InfoCollectionController>();

            // Check if exists
            if (p_infoCollection == null) {
                // Destroy if there is no controller
                Destroy(go);
            } else {
                // Set transform to be on top of panels
                go.transform.parent = this.transform;
                go.transform.localPosition = _infoCollectionPrefab.transform.localPosition;
                go.transform.localScale = _infoCollectionPrefab.transform.localScale;

                // Hide by default
                p_infoCollection.gameObject.SetActive(false);
            }
        }
	}
	#endregion

	#region Controller changes
	private void CurrentControllerSet(InfoManualController i_controller) {
		if(p_currentController != i_controller) {
            // A change still running gives way to this one.
            StopAllCoroutines();
            StartCoroutine(Co_ControllerChange(p_currentController, i_controller));
			p_currentController = i_controller;
		}
	}

	/// <summary>
	/// Waits until the old controller, including any transition it runs, reports hidden before
	/// showing the new one. A null target means the manual closed.
	/// </summary>
	private IEnumerator Co_ControllerChange(InfoManualController i_old, InfoManualController i_new) {
		// Hide old
		if(i_old != null) {
			// Start hiding
			i_old.Hide();
			
			// Wait until it's hidden
			while(i_old.IsShown) {
				// Wait for next frame
				yield return new WaitForEndOfFrame();
			}
		}
		
		// Show new
		if(i_new != null) {
			i_new.Show();
        } else if (_onManualHidden != null) {
            _onManualHidden();
		}
		
		// That's it
		yield break;
	}
	#endregion
	
	#region History management
	private void HistoryInit() {
        if (p_history == null) {
            p_history = new Stack<string>();
        }
	}
	
	private void HistoryClear() {
        // Init
        HistoryInit();

        // Clear
        p_history.Clear();
	}
	
	private void HistoryAdd(string i_id) {
        // Init
		HistoryInit();
		
        // Add top
		p_history.Push(i_id);
	}
	#endregion
	
	#region Debug methods
    public void Test() {
        // Debug helper that cycles through c_items, wrapping back to the first.
        Show(c_items[sp_nItem++]);
        if (sp_nItem >= c_items.Length) {
            sp_nItem = 0; 
        }
	}
	#endregion
}
#endregion
