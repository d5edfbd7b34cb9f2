using UnityEngine;

public class GuiShopItemDealPicture : MonoBehaviour
{
    public UISprite _sprite;
    public string _spriteName;
    public string[] _spriteNames;
    public UILabel _label;
    public string _textTag;

    void Awake()
    {
        // A single sprite name becomes a one-entry list, so Show always has something to index.
        if (_spriteNames.Length == 0)
        {
            _spriteNames = new string[1];
            _spriteNames[0] = _spriteName;
        }
    }

    public void Show(int i_upgradeLevel)
    {
        if(_sprite != null && _spriteNames.Length > 0)
        {
            string targetSpriteName = string.Empty;

            if(i_upgradeLevel < _spriteNames.Length)
            {
                targetSpriteName = _spriteNames[i_upgradeLevel];
            }
            // For upgrades beyond those that have their own sprites, show the last available one.
            else
            {
                targetSpriteName = _spriteNames[_spriteNames.Length - 1];
            }

            _sprite.spriteName = targetSpriteName;
            _sprite.MakePixelPerfect();
            _sprite.enabled = true;
        }

        if(_label != null)
        {
            // The message text contains a {0} that is replaced by the level.
            // Since the upgrade level starts at 0, the level shown is 1 number higher.
            _label.text = string.Format(GLang.TextGet(_textTag), i_upgradeLevel + 1);
        }
    }
}
