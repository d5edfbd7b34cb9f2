using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

// Controls a slot machine, which shows rotates and shows prizes
public class SlotMachine : MonoBehaviour 
{
    // Variables
	public string _slotsPlayAudio;
    /// <summary>
    /// Plays once for each cylinder as it stops.
    /// </summary>
    public string _slotEndAudio;
	public SlotMachineCylinder[] _slots;
    public float _minSpeed;
    public float _maxSpeed;
    /// <summary>
    /// Prize used when the machine is enabled; out of range values give a random prize.
    /// </summary>
    public int _prize;
    /// <summary>
    /// Prizes and target items are indices from 0 to _numItems - 1.
    /// </summary>
    public int _numItems = 2;
    /// <summary>
    /// Spread evenly as start delays: with 3 slots and 3 s, slots start at 0, 1 and 2 s.
    /// </summary>
    public float _startTime = 3.0f;
    public float _runTime = 10.0f;
    /// <summary>
    /// Slot settings are copied into each cylinder on every Run.
    /// </summary>
    public float _stopTime = 1.0f;

    // Run finished event
    public event Action<SlotMachine> _onRunFinished;

    // Data
    int p_nSlotsLeft;

    // Use this for initialization
    void Awake()
    {
        // Start disabled
        enabled = false;

        // Register slot events
        foreach(SlotMachineCylinder cyl in _slots)
            cyl._onFinished += SlotFinished;
    }

    // Commence ...
    void OnEnable()
    {
        // Run!!!
        Run(_prize);
    }

    // Run!
    public void Run(int i_prize)
    {
        // Count slots
        p_nSlotsLeft = _slots.Length;

        // Is there any slot?
        if(p_nSlotsLeft > 0)
        {
            // Generate target prizes (before calling so slot is aware of it)
            int prize = UnityEngine.Random.Range(0, _numItems);

            // Compute initial time for each slot
            float initTime = _startTime / p_nSlotsLeft;

            // Overwrite prize if anything set
            if(i_prize >= 0 && i_prize < _numItems)
                prize = i_prize;

            // Run all slots after small waiting time
            for(int i = 0; i < p_nSlotsLeft; i++)
            {
                // Get the slot
                SlotMachineCylinder cyl = _slots[i];

                // Init cycle settings
                cyl._initTime = initTime;
                // Settings are applied before Run so each cylinder starts with its target set.
                cyl._onTime = _runTime;
                // Each cylinder gets a random speed in [_minSpeed, _maxSpeed).
                cyl._stopTime = _stopTime;
                // Float Random.Range includes both ends.
                cyl._speed = UnityEngine.Random.Range(_minSpeed, _maxSpeed);

                // Make target item always different from previous for all but 1st slot
                // We first determin a non-exact and we add a random offset modulo if needed
                // Of course, last slot will always give prize
                cyl._targetItem = i == 0 || i_prize == prize ? prize : (prize + UnityEngine.Random.Range(1, _numItems)) % _numItems;
                
                // If it's the first one, run it
                if(i == 0)
                    cyl.Run();
                else
                    StartCoroutine(SlotRun(cyl, initTime * i));
            }

            // Start audio (with given prize)
            Singleton<AudioManager, SingletonAutoCreatePolicy>.Instance[_slotsPlayAudio].Play(transform);
        }
        else
            Finish();
    }

    // Run slot
    IEnumerator SlotRun(SlotMachineCylinder i_slot, float i_time)
    {
        // Wait
        yield return new WaitForSeconds(i_time);

        // Run!
        i_slot.Run();
    }

    // Finish
    void Finish()
    {
        // Fire event if anything attached
        if(_onRunFinished != null)
            _onRunFinished(this);
    }

    // Slot finished
    void SlotFinished(SlotMachineCylinder i_cyl)
    {
        // Start finish audio
        Singleton<AudioManager, SingletonAutoCreatePolicy>.Instance[_slotEndAudio].Play(transform);

        // Count
        p_nSlotsLeft--;

        // Finished?
        if(p_nSlotsLeft <= 0)
            Finish();
    }
}
