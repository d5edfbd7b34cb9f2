/*
 * Turns a coin count into prefab instances by a greedy split over denominations. On its first use,
 * Init sorts _coins by _nCoins in descending order. Spawn then places the largest item while it
 * still fits and moves to smaller items otherwise, logging a warning for any count that no item
 * can cover.
 */
using UnityEngine;

#region class CoinSpawnItem
[System.Serializable]
public class CoinSpawnItem {
    public int _nCoins;
    public GameObject _prefab;
}
#endregion

#region class CoinSpawner
public class CoinSpawner : Singleton<CoinSpawner> {

	#region Interface
	public CoinSpawnItem[] _coins;
	#endregion

    #region Attributes
    private bool p_initialized;
    #endregion

    #region MonoBehaviour methods
	/// <summary>
	/// Disabling the component stops Update from being called; Spawn works without it.
	/// </summary>
	public void Start() {
        // Disable so no update gets called
        enabled = false;
	}
	#endregion

	#region Spawn
	public void Spawn(int i_numCoins, Vector3 i_position) {
        // Stats
        Singleton<LevelStats, SingletonAutoCreatePolicy>.Instance.NewEvent("coins:spawn", i_numCoins, false);
			
        // Pre init
        Init();

        // Items
        int itemIndex = 0;
        int numCoinsSpawned = i_numCoins;
        // With items of 10, 5 and 1, a request for 17 spawns 10, 5, 1 and 1; with only 10 and 5, a
        // request for 13 spawns 10 and warns about 3.
        while(numCoinsSpawned > 0 && itemIndex < _coins.Length) {
            if(numCoinsSpawned >= _coins[itemIndex]._nCoins) {
                Singleton<InstanceManager, SingletonAutoCreatePolicy>.Instance.InstanceGet(_coins[itemIndex]._prefab, i_position, Quaternion.identity);
                numCoinsSpawned -= _coins[itemIndex]._nCoins;
                continue;
            }
            ++itemIndex;
        }
        if(numCoinsSpawned > 0) {
            Debug.LogWarning("Sobraron " + numCoinsSpawned + " monedas!");
        }
	}
	
	private void Init() {
        // Init once
        if(!p_initialized) {
            // Sort array in descending order
            System.Array.Sort(_coins, (a, b) => b._nCoins - a._nCoins);

            // No more init required
            p_initialized = true;
        }
	}
	#endregion
}
#endregion
