using UnityEngine;
using System;

// Controls the spawning and despawning of lawn mowers
public class LawnMowerController : Singleton<LawnMowerController>
{
    // Variables
    public LawnMowerBase[] _lawnMower;             // This is the array that controls every available lawn mower, zero is none, negative is not available

    // Events, register / unregister with += / -=
    public Action<int> _onMowerChanged;

    // Data
    private int p_lawnMowerValue;                  // Which one has been spawned? (-1 none, 0 ... N - 1 the others)
    /// <summary>
    /// Index 0 is the default mower, which runs whenever no other one is active.
    /// </summary>
    private float p_counter;                       // Decrementing counter (usually it measures time to finish session for each lawn mower)
    /// <summary>
    /// When it drops below this, Warn fires once and the value is then set to -1.
    /// </summary>
    private float p_finishingCounter;              // Will be triggered when reaches zero the counter
    private GlobalsManager p_varMngr;
    private GVars p_vars;
    private float p_timeMultiplier;
    /// <summary>
    /// Setting it false forces any paid mower off.
    /// </summary>
    private bool p_mayBeActive;                    // Custom activate/deactivate feature controlled by other objects

    // Consts
    private readonly float[] c_timeMultipliers = {1.0f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f};

    // Accessor to the current mower (public)
    public int _current
    {
        // -1 means that only the default mower is running.
        get
        {
            return p_lawnMowerValue;
        }
    }

    // Holder for p_lawnMowerValue modifications, triggers events
    int p_lawnMower
    {
        // Listeners get the new value before the field changes, so reading _current inside the
        // handler still returns the old one.
        get
        {
            return p_lawnMowerValue;
        }
        set
        {
            // Trigger event
            if(_onMowerChanged != null)
                _onMowerChanged(value);

            // Change value
            p_lawnMowerValue = value;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Which time multiplier?
        int lockIndex = LockManager.Instance["shop.upgrades.fuel"];
        // Upgrade levels above the table use the last multiplier, 1.5.
        if(lockIndex >= c_timeMultipliers.Length)
            lockIndex = c_timeMultipliers.Length - 1;
        p_timeMultiplier = c_timeMultipliers[lockIndex];

        // Init all mowers for this level
        foreach(LawnMowerBase lm in _lawnMower)
            lm.Init();

        // Set current as invalid
        p_lawnMower = -1;
        // The default mower is turned on while the index stays -1, so a later Activate with type 0
        // still goes through.
        _lawnMower[0].Activate();
        PlayerAnim.Instance.Mower = 0;

        // Get variables manager
        p_varMngr = Logic.Instance._varMngr;
        // Fuel is read from GVars but written through the manager, so change listeners see the
        // spend.
        p_vars = p_varMngr._managedScript as GVars;

        // May be activated
        p_mayBeActive = true;

        // Disable update (until some mower is spawned)
        enabled = false;
    }

    // Sets / gets mayBeActive
    public bool _mayBeActive
    {
        // Gets and sets the permission for paid mowers to be activated by other objects.
        get
        {
            return p_mayBeActive;
        }
        set
        {
            p_mayBeActive = value;
            if(!p_mayBeActive)
                Deactivate();
        }
    }

    // Call this to activate it (returns true if mower has been activated)
    public bool Activate(int i_type)
    {
        // Wrapper that drops the duration.
        float dummy = 0.0f;
        return Activate(i_type, out dummy);
    }

    // Call this to activate it (returns time that it will last and also if it's been activated)
    public bool Activate(int i_type, out float o_time)
    {
        // Stays -1 when the activation is refused.
        o_time = -1.0f;

        // May be activated?
        if(!p_mayBeActive || PacManMovement.Instance.IsGod)
            return false;

        // Valid number and has enough fuel?
        if(i_type < _lawnMower.Length && i_type > p_lawnMower && _lawnMower[i_type].MayBeActivated(p_vars._fuel))
        {
            // Deactivate current one
            if(p_lawnMower >= 0)
                _lawnMower[p_lawnMower].Deactivate();

            // New one
            p_varMngr.Set(GVars._fuel_str, p_vars._fuel - _lawnMower[i_type]._config._cost);
            // Only a higher type than the current one is accepted, so a running mower cannot be
            // swapped for a lower or equal one.
            p_lawnMower = i_type;
            p_counter = _lawnMower[p_lawnMower].Activate();
            PlayerAnim.Instance.Mower = p_lawnMower;

            // Increase speed mult by fuel upgrades
            p_counter *= p_timeMultiplier;
            // Warns at 20% of the time but at least 2 s before the end: a 30 s run warns at 6 s
            // and a 5 s run at 2 s.
            p_finishingCounter = Mathf.Max(p_counter * 0.2f, 2.0f);
            Debug.Log("Finish counter: " + p_finishingCounter);

            // Disable default spawn
            _lawnMower[0].Deactivate();

            // Update, monitor lifespan
            enabled = true;

            // Done
            o_time = p_counter;
            // Fuel is spent before Activate runs, so the cost is charged even though the mower's
            // Activate does not check it.
            return true;
        }

        // Couldn't activate
        return false;
    }

    // Use this for Updating
    void Update()
    {
        // Monitor lifespan
        if(p_lawnMower < 1)
            return;

        // Is it paused?
        if(!PacManMovement.Instance.enabled)
            return;

        // Drecrement counter
        p_counter -= Time.deltaTime;

        // Time to go down?
        if(p_counter <= 0.0f)
            Deactivate();
        else if(p_counter <= p_finishingCounter)
        {
            // Warn gets the time left so subclasses can scale the warning.
            _lawnMower[p_lawnMower].Warn(p_counter);
            p_finishingCounter = -1.0f;
        }
    }

    // Internal deactivate
    void Deactivate()
    {
        // Already deactivated?
        if(p_lawnMower < 1)
            return;

        // Deactivate the mower
        _lawnMower[p_lawnMower].Deactivate();

        // Reset
        p_lawnMower = -1;
        // Falls back to the default mower each time a paid one ends.
        _lawnMower[0].Activate();
        PlayerAnim.Instance.Mower = 0;

        // Stop updating
        enabled = false;
    }
}
