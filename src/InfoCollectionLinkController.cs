/*
 * Sets the entry frame sprite by whether the shop price list has an element for the target id: the
 * base border when it doesn't, the normal border when it does. The standard target, label and icon
 * update then follows.
 */
using UnityEngine;

#region class InfoCollectionLinkController
public class InfoCollectionLinkController : InfoLinkController {

    #region Interface
    public UISprite _frame;
    private static readonly string c_baseFrame = "collection-border-base";
    private static readonly string c_normalFrame = "collection-border-normal";
    #endregion

    #region InfoLinkController
    public override void InfoUpdate(string i_spriteName, string i_labelLangKey, string i_targetId) {
        // Set Frame
        if(_frame != null) {
            _frame.spriteName = Singleton<GShopPriceList, SingletonPersistentPolicy>.Instance[i_targetId] == null ? c_baseFrame : c_normalFrame;
            _frame.MakePixelPerfect();
        }

        // Base
        base.InfoUpdate(i_spriteName, i_labelLangKey, i_targetId);
    }
    #endregion
}
#endregion
