/*
 * Keeps a small HUD shop in step with the level and with game variables. Awake subscribes to fuel
 * and potion changes through the GVars manager, but only when a label or object exists to show
 * them. OnEnable shows or hides the fuel and potion buttons from the current LevelConfig's active
 * flags. The change callbacks write counts into labels, red at zero or below. The potion buy
 * object shows only when no potions are left.
 */
using UnityEngine;

public class HudMiniShop : MonoBehaviour
{
    public GameObject _fuelButton;
    public GameObject _potionButton;

    public UILabel _potionValueLabel;
    public GameObject _potionBuyObject;
    public UILabel _fuelValueLabel;

    bool p_fuelEnabled;
    bool p_potionEnabled;

    void Awake()
    {
        if (_fuelValueLabel != null)
        {
            GVars.Instance._manager.Listen(GVars._fuel_str, OnFuelChanged);
        }
        
        if (_potionValueLabel != null || _potionBuyObject != null)
        {
            GVars.Instance._manager.Listen(GVars._nPotions_str, OnPotionsChanged);
        }
    }

    void OnEnable()
    {
        // Activate/Deactivate on per-level basis
        LevelConfig config = LevelConfig.Current;
        p_fuelEnabled = false;
        p_potionEnabled = false;

        // With no current LevelConfig both flags stay false, but the buttons keep whatever active
        // state they already had.
        if (config)
        {
            p_fuelEnabled = config._levelFlags._activeFlags.Contains("shop.fuel");
            if (p_fuelEnabled)
            {
                // Make sure it's visible in this level
                if (_fuelButton != null)
                {
                    _fuelButton.SetActive(true);
                }
            }
            else if (_fuelButton != null)
            {
                _fuelButton.SetActive(false);
            }

            p_potionEnabled = config._levelFlags._activeFlags.Contains("shop.potion.life");
            if (_potionButton != null)
            {
                _potionButton.SetActive(p_potionEnabled);
            }
        }
    }

    void OnPotionsChanged(object i_newVal, object i_by)
    {
        // The value is cast to int, so the watched variable must hold an int.
        int newVal = (int)i_newVal;
        if(_potionValueLabel != null)
        {
            _potionValueLabel.color = newVal > 0 ? Color.white : Color.red;                
            _potionValueLabel.text = newVal.ToString();
        }

        if(_potionBuyObject != null)
        {
            _potionBuyObject.SetActive(newVal <= 0);
        }        
    }

    void OnFuelChanged(object i_newVal, object i_by)
    {
        int newVal = (int)i_newVal;
        if (_fuelValueLabel != null)
        {
            _fuelValueLabel.color = newVal > 0 ? Color.white : Color.red;
            _fuelValueLabel.text = newVal.ToString();
        }
    }
}
