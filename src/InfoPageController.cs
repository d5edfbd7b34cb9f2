/*
 * Fills the info page from InfoPageData. It picks the monster or the normal atlas for the image
 * and shows the halo only with the monster atlas. The title and body come from the language keys.
 * The lower panel gets this page's shop price element, which hides the panel when the element is
 * null.
 */
using UnityEngine;

#region class InfoPageController
public class InfoPageController : InfoManualController {

    #region Interface
    public UISprite _image;
    public UILabel _title;
    public UILabel _text;

    public InfoPageLowerPanel _lowerPanel;

    public UIAtlas _monsterAtlas;
    public UIAtlas _normalAtlas;
    public GameObject _halo;
    #endregion

    #region Methods
    public void InfoUpdate(InfoPageData i_data) {
        // Image
        if(_image) {
            _image.atlas = i_data._useMonsterAtlas ? _monsterAtlas : _normalAtlas;
            _image.spriteName = i_data._imageName;
            _image.MakePixelPerfect();
        }
        if(_halo) {
            _halo.SetActive(i_data._useMonsterAtlas);
        }

        // Text
        if (_title) {
            _title.text = GLang.TextGet(i_data._titleId);
        }
        if (_text) {
            _text.text = GLang.TextGet(i_data._textId);
        }

        // Lower panel
        if(_lowerPanel) {
            _lowerPanel.InfoUpdate(Singleton<GShopPriceList, SingletonPersistentPolicy>.Instance[i_data._id]);
        }
    }
    #endregion
}
#endregion
