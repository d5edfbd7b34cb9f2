using UnityEngine;

// Interface used for interacting with monster killers
// It also defines controlling bases
// A killer must implement MonsterKilled method so it can perform any operation
public abstract class LawnMowerBase: MonoBehaviour, IEnemyKiller 
{
    // Variables
    public LawnMowerConfig _config;                             // Configuration of this mower
    /// <summary>
    /// Base class for mowers: sets the combo state and pays out combo coins on each kill.
    /// </summary>
    public DFXSequence _activateEffect;                         // Effect triggered when this mower is spawned
    public DFXSequence _deactivateEffect;                       // Effect triggered when this mower is despawned
    /// <summary>
    /// Subclasses must call Activated and Deactivated so the kill count and combo display stay in
    /// step.
    /// </summary>
    public DFXSequence _warnEffect;                             // Effect triggered when warning the player of time end (this effect should be persistent)

    // Consts
    private const int c_extraMult = 7;
    /// <summary>
    /// Kill counts 0 and 1 pay no bonus; beyond the table each extra kill adds 7.
    /// </summary>
    private static readonly int[] c_comboCoinsTable = {0, 0, 3, 4, 6, 10, 15, 22};


    // Intenral
    protected bool p_activated;                                 // Activated?
    /// <summary>
    /// Reset on both activation and deactivation, so combos never carry across mower sessions.
    /// </summary>
    private int p_numKills;                                     // Number of killed monsters

    // Interface ...

    // This resets anything needed, call only on level start
    public abstract void Init();

    // Activate this mower, returns the total time which it will be on
    public abstract float Activate();

    // Deactivates it
    public abstract void Deactivate();

    // May be activated? given the fuel the player's got
    public abstract bool MayBeActivated(int i_fuel);

    // Overridables
    //
    // Show GUI effects
    protected virtual void Activated()
    {
        // Show gui
        KillComboEffects.Instance.ShowCombo(0);
        // A combo of 0 shows the display, and -1 hides it in Deactivated.
        p_numKills = 0;

        // Set only this flag
        p_activated = true;
    }

    // Deactivated, hide gui
    protected virtual void Deactivated()
    {
        // Mayb stop warning
        if(_warnEffect != null)
            _warnEffect.Stop();

        // Hide gui
        KillComboEffects.Instance.ShowCombo(-1);
        // Kills through this method count toward the combo even while p_activated is false.
        p_numKills = 0;

        // Set only this flag
        p_activated = false;
    }

    // Warn of deactivation that will happen soon
    // Default version only plays the warning effect
    public virtual void Warn(float i_timeToDeactivate)
    {
        // Warning effect
        if(_warnEffect != null)
            _warnEffect.Play();
    }

    // This method message is called when a monster is killed by this killer
    public virtual void MonsterKilled(Transform i_monsterPos, int i_generatedCoins)
    {
        // Extra coins calc
        int extraComboCoins, coins;
        // The first kill earns only its generated coins.
        extraComboCoins = 0;
        coins = i_generatedCoins;

        // The monster's been killed
        p_numKills++;

        // Extra combo coins
        if(p_numKills > 1)
        {
            // Table range: 3 kills gives 4 extra coins.
            extraComboCoins = p_numKills;
            int comboLen = c_comboCoinsTable.Length;
            if(extraComboCoins < comboLen)
                extraComboCoins = c_comboCoinsTable[extraComboCoins];
            else
            {
                // Past the table: 9 kills gives (9 - 7) * 7 + 22 = 36 extra.
                extraComboCoins -= comboLen - 1;
                extraComboCoins *= c_extraMult;
                extraComboCoins += c_comboCoinsTable[comboLen - 1];
            }
        }

        // Display combo to player
        KillComboEffects.Instance.ShowCombo(p_numKills);

        // Pass on coins (generated + extra)
        coins += extraComboCoins;
        // Spawned at the monster's position.
        CoinSpawner.Instance.Spawn(coins, i_monsterPos.position);
    }
}
