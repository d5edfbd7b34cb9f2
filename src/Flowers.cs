/*
 * When something enters its trigger, awards a random number of coins at its position and
 * deactivates itself. If a pick effect is assigned, the award waits until the effect reports that
 * it stopped. Enabling the object again reactivates its children and restores visibility.
 */
using System;
using UnityEngine;

public class Flowers : MonoBehaviour {
     
    public DFXSequence _pickEffect;
    public int _minCoins = 3;
    public int _maxCoins = 10;


	private void
    Awake () {
    }
	
	private void
    Start () {
	}
	
	private void
    OnEnable () {
        gameObject.SetActiveRecursively(true);
        CommonUtils.VisibilitySet(gameObject, true);
	}
	
	private void
    OnTriggerEnter () {
        if (_pickEffect != null) {
            // Coins are spawned only after the effect stops, once however often it is entered.
            _pickEffect._onStopCallback -= effectEnded;
            _pickEffect._onStopCallback += effectEnded;
            _pickEffect.Play();
        }
        else {
            Mow();
        }
    }
    
    private void 
    Mow () {
        // The integer Random.Range excludes the upper bound, so the defaults 3 and 10 give 3 to 9
        // coins.
        int coins = UnityEngine.Random.Range(_minCoins, _maxCoins);
        Singleton<CoinSpawner, SingletonStandardPolicy>.Instance.Spawn(
            coins,
            transform.position
        );

        gameObject.SetActiveRecursively(false);
    }
    
    private void
    effectEnded (DFXSequence i_seq) {
        // Unsubscribing here keeps a later play of the same effect from spawning coins again.
        i_seq._onStopCallback -= effectEnded;

        Mow();
    }
}
