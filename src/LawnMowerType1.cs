using UnityEngine;

// Defines a lawn mower as simple grass cutter, it helps cutting grass and making you run faster
public class LawnMowerType1 : LawnMowerBase {
    // Variables
    public int _up1ExtraCoins = 4;      // Extra coins if 1st lock is set
    /// <summary>
    /// Without this upgrade the speed multiplier is 1.2.
    /// </summary>
    public float _up2SpeedMult = 1.5F;  // Speed mult if 2nd lock is set

    // Internal
    PacManMovement p_player;            // Player
    /// <summary>
    /// Recomputed in Init each level from the mower upgrade lock: above 0 adds coins, above 1
    /// raises speed.
    /// </summary>
    float p_speedMod;                   // Speed mod
    int p_extraCoins;                   // Extra coins per monster killed

    // Use this for initialization
    public override void Init()
    {
        // Compute locks
        p_speedMod = 1.2f;
        // Only one lock is read; lock value 2 unlocks both upgrades.
        p_extraCoins = 0;
        p_player = PacManMovement.Instance;
        // Requires PacManMovement to exist at Init, because Deactivate writes to the player.
        int mowerLck = LockManager.Instance["shop.upgrades.mower.1"];
        if(mowerLck > 0)
            p_extraCoins = _up1ExtraCoins;
        if(mowerLck > 1)
            p_speedMod = _up2SpeedMult;
        Deactivate();
	}
	
    // Activate
    public override float Activate()
    {
        // Set player speed
        p_player.SpeedMod = p_speedMod;
        // While active the player keeps moving without input.
        p_player._autoStop = false;

        // Set gui active
        gameObject.SetActiveRecursively(true);

        // Gui effect
        if(_activateEffect != null)
            _activateEffect.Play();

        // Stats
        LevelStats.Instance.NewEvent("mower:1");

        // Set event
        Activated();

        // Triggers
        return _config._time;
    }

    // Deactivates it
    public override void Deactivate()
    {
        // Unset player speed
        p_player.SpeedMod = 1.0f;
        // Restores the player's speed and stopping even when not active, since Init calls this
        // too.
        p_player._autoStop = true; // Stops by default

        // Stop effect
        if(_activateEffect != null)
            _activateEffect.Stop();

        // Deactivate gui
        gameObject.SetActiveRecursively(false);

        // Deactivation effect
        if(p_activated)
        {
            // Deactivated effect
            if(_deactivateEffect != null)
                _deactivateEffect.Play();

            // Set deactivated
            Deactivated();
        }
    }

    // May be activated?
    public override bool MayBeActivated(int i_fuel)
    {
        // Level permits?
        if(!LevelConfig.Current._levelFlags["usage.mower.1"])
            return false;

        // Enough fuel?
        return !(_config._cost > i_fuel);
    }

    // Monster killed on this mower
    public override void MonsterKilled(Transform i_monsterPos, int i_generatedCoins)
    {
        // Send coins plus extra
        base.MonsterKilled(i_monsterPos, i_generatedCoins + p_extraCoins);
    }

    // Player controlled by this mower (can kill)
    void OnTriggerEnter(Collider i_col)
    {
        // Is it a monster?
        if(i_col.CompareTag("Enemy"))
        {
            // Kill the monster
            i_col.SendMessage("Kill", this);
        }
    }
}
