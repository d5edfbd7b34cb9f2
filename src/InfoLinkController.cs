/*
 * A clickable entry that opens an InfoManual item. InfoUpdate stores the target, keeping
 * _defaultTarget when _defaultAlways is set, and fills the label from the language key and the
 * icon sprite. OnClick asks the InfoManual singleton to show the target.
 */
using UnityEngine;

#region class InfoLinkController
public class InfoLinkController : MonoBehaviour {

    #region Interface
    public UISprite _image;
    public UILabel _label;
    public string _defaultTarget;
    public bool _defaultAlways;
    #endregion

    #region Attributes
    private string p_targetId;
    #endregion

    #region Methods
    #region InfoLinkController
	public virtual void InfoUpdate(string i_spriteName, string i_labelLangKey, string i_targetId) {
        // Target
        p_targetId = _defaultAlways ? _defaultTarget : i_targetId;

        // Label
        if(_label != null) {
            _label.text = GLang.TextGet(i_labelLangKey);
        }

        // Icon
        if(_image != null) {
            _image.spriteName = i_spriteName;
            _image.MakePixelPerfect();
        }
    }

    public virtual void OnClick() {
        // With no target stored, the click falls back to _defaultTarget.
        if(string.IsNullOrEmpty(p_targetId)) {
            p_targetId = _defaultTarget;
        }

        // Go to target
        Singleton<InfoManual>.Instance.Show(p_targetId);
    }
    #endregion
    #endregion
}
#endregion
