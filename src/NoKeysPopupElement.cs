using UnityEngine;

/**
 * Util para mostrar cuantas llaves se va a comprar en cada opción
 */
public class NoKeysPopupElement : MonoBehaviour
{
    public int _inAppIndex;
    public UILabel _label;

    /// <summary>
    /// Set once in Awake: key count on the first line, price on the second.
    /// </summary>
    private void Awake()
    {
        if (_label != null)
        {
            int numKeys = MoneyPrice.GetNumKeys(_inAppIndex);
            string price = MoneyPrice.Get(_inAppIndex);

            _label.text = string.Format(GLang.TextGet("slots-prize-keys"), numKeys) + "\n" + price;
        }
    }
}
