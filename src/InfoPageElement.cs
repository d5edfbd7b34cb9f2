/*
 * Toggles its GameObject on or off, filling an optional label with text looked up by key.
 */
using UnityEngine;

public class InfoPageElement: MonoBehaviour
{
    public UILabel _label;

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public virtual void Show(string i_langKey)
    {
        // Without a label, Show only activates the object.
        if(_label)
        {
            _label.text = GLang.TextGet(i_langKey);
        }

        gameObject.SetActive(true);
    }
}
