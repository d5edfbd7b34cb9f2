using UnityEngine;

// Represents the basic lawn mower (none)
// This actually has all permissions to destroy stuff and kill monsters (yeah, indeed, the default touch method represents a lawn mower)
public class LawnMowerType0 : LawnMowerBase 
{
    // Use this for initialization
    public override void Init()
    {
        // Disable by default
        Deactivate();
    }

    // Activate this one
    public override float Activate()
    {
        // Set active (effects controlled by sub-components)
        gameObject.SetActiveRecursively(true);
        // Duration is infinite, so the controller's countdown never ends this mower.
        Activated();

        // This lawn mower is permanent
        return float.PositiveInfinity;
    }

    // Deactivates it
    public override void Deactivate()
    {
        // Literally, deactivate
        gameObject.SetActiveRecursively(false);
        // Called from Init, so the combo display is hidden at level start.
        Deactivated();
    }

    // May be activated? given the fuel the player's got
    // The "none" mower is always available
    public override bool MayBeActivated(int i_fuel)
    {
        // No fuel or level flag check, so the default mower is always allowed.
        return true;
    }
}
