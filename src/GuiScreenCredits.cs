using UnityEngine;

/// <summary>
/// Visual controller for the credits
/// </summary>
public class GuiScreenCredits : GuiScreen
{
    /// <summary>
    /// Kept empty; the credits need no setup beyond the base activation.
    /// </summary>
    private void Awake()
    {
    }

    public override void Activate()
    {
        base.Activate();
    }
}
