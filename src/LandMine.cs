using UnityEngine;

// Represents a walking possessed land mine
[RequireComponent(typeof(Collider))]
public class LandMine: MonoBehaviour, IEnemyKiller {
    // Variables
    public DFXSequence _enableEffect;   // Effect played when mine is spawned (so it can't kill)
    /// <summary>
    /// While the spawn effect plays the collider stays off, so the mine cannot kill until the
    /// effect ends.
    /// </summary>
    public DFXSequence _explodeEffect;  // Effect played when this kills a monster

    // Use this for initialization
    void OnEnable () 
    {
        // Effect?
        collider.enabled = _enableEffect == null;
        // Without a spawn effect the collider is on straight away.
        if(_enableEffect != null)
        {
            // Set event
            _enableEffect._onStopCallback += EnableEffectFinished;
            // The callback is added again on each enable and removed when it fires, so it runs
            // only once per play.
            _enableEffect.Play(gameObject);
        }
    }

    // Monster killed by this killer
    void OnTriggerEnter (Collider i_col)
    {
        // Monster?
        if(i_col.gameObject.layer == LayerMask.NameToLayer("Enemies"))
        {
            // Kill the monster
            i_col.SendMessage("Kill", this);
            // Turned off before the explosion so one mine kills one monster even if more touch it
            // during the effect.
            collider.enabled = false;   // So it doesn't interact with another monster

            // Go die, or explode, rather
            if(_explodeEffect != null)
            {
                // Explode
                _explodeEffect._onStopCallback += ExplodeEffectFinished;
                // The mine is destroyed only when the explosion effect stops, not straight away.
                _explodeEffect.Play(gameObject, i_col.gameObject);
            }
            else
                // Destroy
                Destroy(gameObject);
        }
    }

    // Called when a monster has been killed
    public virtual void MonsterKilled(Transform i_monsterPos, int i_generatedCoins)
    {
        // Pass on coins
        int coins = i_generatedCoins;
        // Unlike mowers, mines pay no combo bonus; only the generated coins are spawned.
        CoinSpawner.Instance.Spawn(coins, i_monsterPos.position);
    }

    // Enable effect finihsed
    void EnableEffectFinished(DFXSequence i_seq)
    {
        // Stop listening
        i_seq._onStopCallback -= EnableEffectFinished;

        // Can kill now
        collider.enabled = true;
    }

    // Explode effect finished
    void ExplodeEffectFinished(DFXSequence i_seq)
    {
        // Stop listening
        i_seq._onStopCallback -= ExplodeEffectFinished;

        // Kill self
        Destroy(gameObject);
    }
}
