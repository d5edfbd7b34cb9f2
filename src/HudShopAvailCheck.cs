/*
 * Decides whether one shop entry may be shown and sets its game object active to match.
 */
using UnityEngine;

public class HudShopAvailCheck : MonoBehaviour
{
    public string _levelFlag;
    public string _optionalGVarsFlag;

    // NOTE : not reliable on awake!!!
    public bool IsAvailable
    {
        get
        {
            // The entry is available only if _levelFlag is set and is active in the current
            // LevelConfig.
            bool result = false;
            if (!string.IsNullOrEmpty(_levelFlag))
            {
                LevelConfig config = LevelConfig.Current;

                if (config)
                {
                    result = config._levelFlags._activeFlags.Contains(_levelFlag);
                }
            }

            // When _optionalGVarsFlag is also set, a true value of that GVars variable makes the
            // entry unavailable. The cast means the variable must hold a bool.
            if (result && !string.IsNullOrEmpty(_optionalGVarsFlag))
            {
                // Special additional variable check
                result = !(bool)GVars.Instance._manager.Get(_optionalGVarsFlag);
            }

            return result;
        }
    }

    void OnEnable()
    {
        
    }

    public void Refresh()
    {
        bool isAvailable = IsAvailable;
        NGUITools.SetActive(gameObject, isAvailable);

        // A shown entry starts with any GuiShopItemSideBox beneath it hidden.
        if (isAvailable)
        {
            GuiShopItemSideBox sideBox = GetComponentInChildren<GuiShopItemSideBox>();
            if (sideBox != null)
            {
                NGUITools.SetActive(sideBox.gameObject, false);
            }
        }
    }
}
