using UnityEngine;

/// <summary>
/// Spawns _prefab at this position every _cadence seconds, the first after _initialDelay. A finite
/// _cycleTime restarts that delay each cycle, and _numberOfCycles limits how many cycles run.
/// </summary>
public class PrefabInstantiator : MonoBehaviour {

    #region Component's Interface
    public GameObject _prefab;
    public float _cadence = 1;
    public float _initialDelay;
    public float _cycleTime = Mathf.Infinity;
    public int _numberOfCycles = -1;
    #endregion

    #region Component's States
    private int p_cyclesRemaining;
    private float p_timeForInstance;
    private float p_timeForCycle;
    private Transform p_transform;
    #endregion

    #region Unity Route

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    void Awake()
    {
        p_transform = transform;
    }

    /// <summary>
    /// Start is called just before any of the Update methods is called the first time.
    /// </summary>
    void Start()
    {
        if (_prefab == null || _cadence <= 0 || _cycleTime <= 0)
        {
            Debug.LogWarning("PrefabInstantiator wrong configuration!");
            enabled = false;
        }
        else
        {
            // Zero cycles counts as unlimited, the same as any negative value; the count is only
            // decremented while it is positive.
            p_cyclesRemaining = _numberOfCycles == 0 ? -1 : _numberOfCycles;
            p_timeForInstance = _initialDelay;
            p_timeForCycle = _cycleTime;
        }
    }

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void Update()
    {
        float timeDelta = Time.deltaTime;

        // Makes decrement to instance related time
        p_timeForInstance -= timeDelta;

        // There is a finite cycle time
        if (p_timeForCycle < Mathf.Infinity)
        {
            // Reduce active cycle time
            p_timeForCycle -= timeDelta; 
            
            // End of cycle execution
            if (p_timeForCycle <= 0)
            {
                // Adding keeps the overshoot instead of dropping it. With _cycleTime 2 and the
                // timer at -0.1, the next cycle lasts 1.9.
                p_timeForCycle += _cycleTime;

                // Make instance the first execution in the next instance
                p_timeForInstance = _initialDelay;

                // There is a finite number of cycles to be completed
                if (p_cyclesRemaining > 0)
                {
                    p_cyclesRemaining--;
                    // After N cycles the script disables itself, and the frame that ends the last
                    // cycle spawns nothing.
                    if (p_cyclesRemaining == 0)
                    {
                        // Disables the script once all cycles are done
                        enabled = false;

                        return;
                    }
                }
            }
        }

        // Time to instantiate
        if (p_timeForInstance <= 0)
        {
            Singleton<InstanceManager, SingletonAutoCreatePolicy>.Instance.InstanceGet(_prefab, p_transform.position, p_transform.rotation);
            // Adding keeps the leftover time so the spawn rhythm doesn't drift. A frame longer
            // than _cadence still spawns only one instance.
            p_timeForInstance += _cadence; 
        }

    }
    #endregion
}
