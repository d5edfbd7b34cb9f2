/*
 * Describes one buyable shop item by its type. IsAvailable hides compass items once their GVars
 * flag is set and otherwise returns the caller's current availability. Grant logs a "buy:" event
 * in LevelStats and then applies the item: it changes game variables or spawns a power-up at the
 * PacManMovement position. Grant returns a PostAction that tells the caller what to do with the
 * box afterwards.
 */
using UnityEngine;

public class HudShopItemBox : MonoBehaviour
{
    public EType _type;

    /// <summary>
    /// Only GrassCompass and PowerCompass are decided here; every other type returns
    /// p_currentlyAvailable unchanged.
    /// </summary>
    public bool IsAvailable(bool p_currentlyAvailable)
    {
        switch(_type)
        {
            case EType.GrassCompass:
                return !(bool)GVars.Instance._manager.Get(GVars._grassCompass_str);

            case EType.PowerCompass:
                return !(bool)GVars.Instance._manager.Get(GVars._powerUpCompass_str);

            default:
                return p_currentlyAvailable;
        }        
    }

    public PostAction Grant()
    {
        PostAction action = PostAction.Fold;

        LevelStats.Instance.NewEvent("buy:" + _type.ToString(), false);

        GVars gvars = GVars.Instance;

        switch(_type)
        {
            case EType.Fuel:
                action = PostAction.Hide;
                // Adds one to the current GVars fuel value.
                gvars._manager.Set(GVars._fuel_str, GVars.Instance._fuel + 1);
                break;

            case EType.Potion:
                action = PostAction.Hide;
                // Sets health to the value held by Logic and raises the count of potions bought by
                // one.
                gvars._manager.Set(GVars._health_str, Logic.Instance._health);
                gvars._manager.Set(GVars._nPotionsBought_str, GVars.Instance._nPotionsBought + 1);
                break;

            case EType.DeathCoin:
                // DeathCoin changes no variable here; Grant only reports that the box should be
                // disabled.
                action = PostAction.Disable;
                break;
                
            case EType.PowerArmor:
                action = PostAction.Hide;
                PowerUps.Instance.Generate(PacManMovement.Instance.transform.position, PowerUps.EPowerUp.Armor);
                break;

            case EType.PowerDeath:
                action = PostAction.Hide;
                PowerUps.Instance.Generate(PacManMovement.Instance.transform.position, PowerUps.EPowerUp.Death);
                break;

            case EType.PowerThumbtack:
                action = PostAction.Hide;
                PowerUps.Instance.Generate(PacManMovement.Instance.transform.position, PowerUps.EPowerUp.Thumbtack);
                break;

            case EType.PowerTwister:
                action = PostAction.Hide;
                PowerUps.Instance.Generate(PacManMovement.Instance.transform.position, PowerUps.EPowerUp.Twister);
                break;

            case EType.PowerZombie:
                action = PostAction.Hide;
                PowerUps.Instance.Generate(PacManMovement.Instance.transform.position, PowerUps.EPowerUp.Zombie);
                break;

            case EType.GrassCompass:
                // Compasses are one-time purchases: once their flag is set, IsAvailable returns
                // false for them.
                action = PostAction.DisableAndHide;
                gvars._manager.Set(GVars._grassCompass_str, true);
                break;

            case EType.PowerCompass:
                action = PostAction.DisableAndHide;
                gvars._manager.Set(GVars._powerUpCompass_str, true);
                break;

            default:
                action = PostAction.Fold;
                break;
        }

        return action;
    }

    /// <summary>
    /// Returned by Grant: Hide for fuel, potions and power-ups, Disable for DeathCoin,
    /// DisableAndHide for the compasses.
    /// </summary>
    public enum PostAction
    {
        None,
        Fold,
        Disable,
        Hide,
        DisableAndHide
    }

    public enum EType
    {
        Fuel,
        DeathCoin,
        Potion,

        PowerDeath,
        PowerArmor,
        PowerZombie,
        PowerTwister,
        PowerThumbtack,

        GrassCompass,
        PowerCompass
    }
}
