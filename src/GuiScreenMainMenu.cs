/*
 * Animates the main menu in each time it opens: Activate hides every child grid, restarts the
 * logo's color and scale tweens and shrinks the logo to a tenth of its size. The play and shop
 * buttons stay disabled from Awake until the play button's position tween first finishes.
 */
using UnityEngine;

public class GuiScreenMainMenu : GuiScreen
{
    #region references
    public UIAnchor _logoAnchor;
    public UIButton _playButton;
    public UIButton _shopButton;
    #endregion

    #region data
    UIGrid[] p_grids;
    TweenColor p_tweenColor;
    TweenScale p_tweenScale;
    #endregion

    void Awake()
    {
        p_grids = GetComponentsInChildren<UIGrid>(true);
        p_tweenScale = _logoAnchor.GetComponent<TweenScale>();
        p_tweenColor = _logoAnchor.GetComponent<TweenColor>();

        // Left disabled until OnTweenEnd; because Awake runs once, later visits keep them enabled.
        _playButton.isEnabled = false;
        _shopButton.isEnabled = false;

        var l_tween = _playButton.GetComponent<TweenPosition>();
        l_tween.onFinished += OnTweenEnd;
    }

    public override void Activate()
    {
        base.Activate();

        // Resets everythingies
        foreach (var i_grid in p_grids)
        {
            NGUITools.SetActive(i_grid.gameObject, false);
        }

        // Resets others
        p_tweenColor.Reset();
        p_tweenScale.Reset();

        // Activates tweening
        p_tweenColor.enabled = true;
        p_tweenScale.enabled = true;
        p_tweenColor.delay = 0.0f;
        // The scale tween starts half a second after the color tween.
        p_tweenScale.delay = 0.5f;

        // Resets some values maybe not covered by tween reset function
        _logoAnchor.transform.localScale = new Vector3(0.1f, 0.1f, 1.0f);
    }

    void OnTweenEnd(UITweener tween)
    {
        // One of the buttons tween ended
        // Enables the buttons to interact 
        _playButton.isEnabled = true;
        _shopButton.isEnabled = true;

        // Unsubscribing after the first finish means the buttons are enabled only once.
        tween.onFinished -= OnTweenEnd;
    }

}
