using UnityEngine;

// Controls a compass and setting it over a power up
[RequireComponent(typeof(GUICompass))]
public class PowerUpCompass: MonoBehaviour {
    // Data
    Transform p_playerTrans;           // Player transform
    /// <summary>
    /// Hides this compass, and its own GameObject, when no player exists.
    /// </summary>
    GUICompass p_guiObject;            // The compass to update

    // Use this for initialization
    void Awake() {
        // Init refs
        bool enable = true;
        // Never re-enabled later if the player is missing at Awake.
        p_guiObject = GetComponent<GUICompass>();
        PacManMovement player = PacManMovement.Instance;
        if(player == null)
            enable = false;
        else
            p_playerTrans = player.transform;
        p_guiObject.enabled = enable;
        enabled = enable;
        // Uses the legacy active flag, which turns off only this GameObject.
        gameObject.active = enable;
    }

    // Update is called once per frame
    void Update() {
        // Can we update?
        if(!GVars.Instance._powerUpCompass || !GVars.Instance._levelRunning || !PacManMovement.Instance.enabled)
            p_guiObject.enabled = false;
        else
        {
            // Update position and rotation
            PowerUp powerUp = PowerUp.NearestTo(p_playerTrans);

            // Enable / disable
            p_guiObject.enabled = powerUp != null;

            // Has target?
            if(powerUp != null)
                p_guiObject._target = powerUp.transform;
        }
    }
}
