/*
 * Shop screen reached through a singleton. Awake gathers the item boxes, side boxes and section
 * boxes under the screen and links each section's draggable contents to that section's panel.
 * Activate returns to the starting section, refreshes availability checks and section headers, and
 * plays an intro where the item grid moves from y 400 down to y 185 while turning from 180 degrees
 * back upright, with dragging disabled until the turn ends. Other code asks it to buy by price id,
 * to report whether an item can be bought, and to open the no-coins or no-keys popup on whichever
 * of GuiLogic and HUDLogic is set.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class GuiScreenShop : GuiScreen
{
    #region references
    public GuiLogic _guiLogic;
    public HUDLogic _hudLogic;

    public UIGrid _grid;

    /// <summary>
    /// One draggable panel per section; EnterSection indexes this array, and EnterPlayerSection to
    /// EnterSpecialsSection assume the order 0 to 3.
    /// </summary>
    public UIDraggablePanel[] _sectionScreens;
    public TweenPosition _sideButtons;

    /// <summary>
    /// Section index shown each time the screen opens.
    /// </summary>
    public int _sectionOnEnter;

    public UICheckbox _firstCheckbox;
    public UICheckbox[] _sectionsCheckboxes;

    public GameObject _baseItemPrefab;
    public GameObject _sectionItemPrefab;

    public GameObject _dealPanel;

    public DFXSequence _defaultBuyEffect;
    #endregion
    #region data
    List<GuiShopItemSideBox> p_sideBoxes;
    List<GuiShopItemBox> p_boxes;
    List<GuiShopSectionBox> p_sections;

    TweenRotation p_rotation;
    UIDraggablePanel p_dragPanel;

    UIGrid[] p_grids;

    /// <summary>
    /// Number of item boxes plus section boxes found in Awake.
    /// </summary>
    int p_itemCount;
    /// <summary>
    /// Index of the shown section; -1 means none, which makes the next EnterSection perform a full
    /// switch instead of only repositioning.
    /// </summary>
    int p_currentSection;
    #endregion

    #region singleton

    public static GuiScreenShop Instance
    {
        get
        {
            return Singleton<GuiScreenShop, SingletonStandardPolicy>.Instance;
        }
    }

    public void OnDestroy()
    {
        Singleton<GuiScreenShop, SingletonStandardPolicy>.InstanceDestroyed(this);
    }

    #endregion

    #region monodevelop

    public void Awake()
    {
        Singleton<GuiScreenShop, SingletonStandardPolicy>.InstanceSet(this);

        // Inactive boxes are included, so items hidden at startup are still prepared and folded
        // later.
        var l_sideBoxes = GetComponentsInChildren<GuiShopItemSideBox>(true);
        var l_boxes = GetComponentsInChildren<GuiShopItemBox>(true);
        if (l_sideBoxes != null && l_boxes != null)
        {
            p_sideBoxes = new List<GuiShopItemSideBox>(l_sideBoxes);
            p_boxes = new List<GuiShopItemBox>(l_boxes);
            p_itemCount = p_boxes.Count;
        }
        else
        {
            p_sideBoxes = new List<GuiShopItemSideBox>(50);
            p_boxes = new List<GuiShopItemBox>(50);
            p_itemCount = 0;
        }

        // Without the includeInactive flag, this finds only section boxes that are active when
        // Awake runs.
        var l_sections = GetComponentsInChildren<GuiShopSectionBox>();
        if (l_sections != null)
        {
            p_sections = new List<GuiShopSectionBox>(l_sections);
        }
        else
        {
            p_sections = new List<GuiShopSectionBox>(10);
        }

        if (l_sections != null)
        {
            p_itemCount += l_sections.Length;
        }

        // The grid's parent is expected to hold the main draggable panel, which OnTweenEnd enables
        // again after the intro.
        p_dragPanel = _grid.transform.parent.GetComponent<UIDraggablePanel>();
        p_rotation = _grid.GetComponent<TweenRotation>();

        p_grids = new UIGrid[_sectionScreens.Length];
        int i = 0;
        foreach (var i_drag in _sectionScreens)
        {
            // Each section panel must contain at least one UIGrid; the first one found becomes
            // that section's grid.
            p_grids[i] = i_drag.GetComponentsInChildren<UIGrid>(true)[0];
            foreach (var i_content in p_grids[i].GetComponentsInChildren<UIDragPanelContents>(true))
            {
                // Points every drag contents item at its own section's panel, so dragging scrolls
                // the right section.
                i_content.draggablePanel = i_drag;
            }
            ++i;
        }

    }

    public override void Activate()
    {
        base.Activate();

        if (_dealPanel != null)
        {
            NGUITools.SetActive(_dealPanel, false);
        }

        // Reset to -1 so EnterSection below always runs its full switch, even if the same section
        // was shown on the previous visit.
        p_currentSection = -1;

        EnterSection(_sectionOnEnter);

        if (_firstCheckbox)
        {
            _firstCheckbox.isChecked = true;
        }

        PrepareBoxes();

        var l_availChecks = GetComponentsInChildren<HudShopAvailCheck>(true);
        foreach (var i_item in l_availChecks)
        {
            i_item.Refresh();
        }

        var l_sectionItems = GetComponentsInChildren<HudShopSectionHeader>(true);
        foreach (var i_item in l_sectionItems)
        {
            i_item.Refresh();
        }

        // Asks the grid to lay out its children again before the intro starts.
        _grid.repositionNow = true;

        // Starting pose of the intro: y 400 and turned 180 degrees about Z; both tweens then bring
        // the grid to y 185 and upright over one second.
        _grid.transform.localPosition = CommonUtils.TransformPosSet(_grid.transform.localPosition, 400, CommonUtils.EAxis.Y);
        _grid.transform.localRotation = Quaternion.Euler(0, 0, 180);

        TweenRotation.Begin(_grid.gameObject, 1f, Quaternion.identity);
        TweenPosition.Begin(_grid.gameObject, 1.0f, new Vector3(0,185,0));
        // Removed first, so repeated visits keep one handler.
        p_rotation.onFinished -= OnTweenEnd;
        p_rotation.onFinished += OnTweenEnd;
        // Dragging stays off until the rotation tween calls OnTweenEnd.
        p_dragPanel.enabled = false;

        if (_sideButtons)
        {
            _sideButtons.Reset();
            _sideButtons.Play(true);
        }
    }

    /// <summary>
    /// Leaving the shop snaps every item box closed without animation.
    /// </summary>
    public override void Deactivate()
    {
        base.Deactivate();

        if (p_boxes != null)
        {
            foreach (var i_box in p_boxes)
            {
                i_box.QuickFold();
            }
        }
    }

    #endregion
    #region private methods
    void OnTweenEnd(UITweener tween)
    {
        p_dragPanel.enabled = true;
    }

    /// <summary>
    /// Hides all side boxes and lets each item box run PostEnable; runs on every section change and
    /// again in Activate.
    /// </summary>
    void PrepareBoxes()
    {
        foreach (var i_box in p_sideBoxes)
        {
            NGUITools.SetActive(i_box.gameObject, false);
        }

        foreach (var i_box in p_boxes)
        {
            i_box.PostEnable();
        }

    }
    #endregion
    #region public
    public void FoldAll()
    {
        foreach (var i_box in p_boxes)
        {
            i_box.Fold();
        }
    }

    public void QuickFoldAll()
    {
        foreach (var i_box in p_boxes)
        {
            i_box.QuickFold();
        }
    }

    /// <summary>
    /// Folds every box except i_me with animation, so only one box stays open.
    /// </summary>
    public void FoldOthers(GuiShopItemBox i_me)
    {
        foreach (var i_box in p_boxes)
        {
            if (i_box != i_me)
            {
                i_box.Fold();
            }
        }
    }

    /// <summary>
    /// Buys through the first box whose _priceId matches i_id and returns that box's result, or
    /// false when no box matches; the callback is passed on unchanged.
    /// </summary>
    public bool Purchase(string i_id, System.Action<string> i_callback = null)
    {
        foreach (var i_box in p_boxes)
        {
            if (i_box._priceId.Equals(i_id))
            {
                return i_box.Purchase(i_callback);
            }
        }

        return false;
    }

    /// <summary>
    /// Returns if an item is available to purchase
    /// </summary>
    /// <param name="i_id">Item id.</param>
    /// <returns>0 if not found or currently unavailable, 1 if available now, 2 if an upgrade is not available</returns>
    public int ItemAvailable( string i_id )
    {
        // Only the first box with a matching id is checked. A parent HudShopAvailCheck reporting
        // unavailable gives 0; if the item is available but a HudShopItemBox on it returns false
        // from IsAvailable, the result is 2; otherwise 1. With no match the result stays 0.
        var l_buyState = 0;

        bool l_available = false;

        foreach (var i_item in p_boxes)
        {
            if (i_item._priceId.Equals(i_id))
            {
                l_available = true;
                l_buyState = 1;

                var l_availCheck = NGUITools.FindInParents<HudShopAvailCheck>(i_item.gameObject);
                if (l_availCheck != null)
                {
                    l_available = l_availCheck.IsAvailable;
                }

                l_buyState = l_available ? 1 : 0;

                if (l_available)
                {
                    var l_upgrade = i_item.GetComponent<HudShopItemBox>();
                    if (l_upgrade != null)
                    {
                        l_available = l_upgrade.IsAvailable(l_available);
                        if (!l_available)
                        {
                            l_buyState = 2;
                        }
                    }
                }
                break;
            }
        }

        return l_buyState;
    }

    /// <summary>
    /// Choosing the section already shown only repositions its panel through GuiShopDragPanel. Any
    /// other index is clamped to the array, so with four sections 7 becomes 3; a clamped index
    /// equal to the current one still runs the full switch. Only that panel is then shown, its
    /// checkbox ticked, and the boxes prepared and quick-folded.
    /// </summary>
    public void EnterSection(int i_index)
    {
        if (p_currentSection == i_index)
        {
            var l_script = _sectionScreens[p_currentSection].GetComponent<GuiShopDragPanel>();
            if (l_script)
            {
                l_script.Reposition();
            }
            return;
        }

        p_currentSection = Mathf.Clamp(i_index, 0, _sectionScreens.Length - 1);

        foreach (var i_section in _sectionScreens)
        {
            NGUITools.SetActive(i_section.gameObject, false);
        }

        if (_sectionScreens != null && p_currentSection < _sectionScreens.Length && p_currentSection >= 0)
        {
            NGUITools.SetActive(_sectionScreens[p_currentSection].gameObject, true);
        }

        if (_sectionsCheckboxes.Length > p_currentSection && _sectionsCheckboxes[p_currentSection] != null && !_sectionsCheckboxes[p_currentSection].isChecked)
        {
            _sectionsCheckboxes[p_currentSection].isChecked = true;
        }

        PrepareBoxes();

        QuickFoldAll();
    }

    public void InitialSection()
    {
        EnterSection(0);
    }

    /// <summary>
    /// Steps to the next section; at the last one the clamp keeps it there, so with four sections a
    /// call from 3 enters 3 again.
    /// </summary>
    public void EnterSection()
    {
        EnterSection(p_currentSection + 1);
    }

    /// <summary>
    /// This and the three handlers below act only when passed true; a false state leaves the
    /// section as it is.
    /// </summary>
    void EnterPlayerSection(bool i_state)
    {
        if (i_state)
        {
            EnterSection(0);
        }
    }

    void EnterCostumesSection(bool i_state)
    {
        if (i_state)
        {
            EnterSection(1);
        }
    }

    void EnterUpgradesSection(bool i_state)
    {
        if (i_state)
        {
            EnterSection(2);
        }
    }

    void EnterSpecialsSection(bool i_state)
    {
        if (i_state)
        {
            EnterSection(3);
        }
    }

    /// <summary>
    /// Forwards to GuiLogic and to HUDLogic, skipping whichever reference is null.
    /// </summary>
    public void NoCashPopup()
    {
        if (_guiLogic != null)
        {
            _guiLogic.NoCashPopup(true);
        }

        if (_hudLogic != null)
        {
            _hudLogic.NoCashPopup(true);
        }
    }

    public void NoKeysPopup()
    {
        if (_guiLogic != null)
        {
            _guiLogic.NoKeysPopup(true);
        }

        if (_hudLogic != null)
        {
            _hudLogic.NoKeysPopup(true);
        }
    }

    #endregion
}
