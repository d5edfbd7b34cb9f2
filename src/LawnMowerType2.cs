using UnityEngine;

// Defines a lawn mower as bomb dispencer, it will place one or more bombs on the map
public class LawnMowerType2 : LawnMowerBase {
    // Prefabs
    public GameObject _up1BombPrefab;           // A prefab for a bomb instance of this mower (when 1st lock set)

    // Variables
    public int _basicCost = 3;                  // Most basic cost (1st upgrade only)
    /// <summary>
    /// Fuel cost drops from _basicCost to _up2Cost at upgrade level 2 or above.
    /// </summary>
    public int _up2Cost = 2;                    // Fuel cost for 2nd upgrade

    // Internal
    PacManMovement p_player;            // Player
    /// <summary>
    /// Lock value for this mower's upgrades, read again in each Init.
    /// </summary>
    int p_level;

    // Use this for initialization
    public override void Init()
    {
        // Lock references
        p_player = PacManMovement.Instance;
        p_level = LockManager.Instance["shop.upgrades.mower.2"];

        // Assign cost
        _config._cost = p_level > 1 ? _up2Cost : _basicCost;  

        // Deactivate
        Deactivate();
    }

    // Activate
    public override float Activate()
    {
        // If 1st upgrade set, plant a bomb on current player position
        if(p_level > 0 && _up1BombPrefab != null)
        {
            // The bomb is placed on the player's tile at the moment of activation.
            GameObject go = GameObject.Instantiate(_up1BombPrefab) as GameObject;
            // Placed through the tiled map, not just by position, so it lines up with the grid.
            p_player.GetTiledMap.PlaceLevelObject(go, p_player.TileCoord);
        }
        
        // Set gui active
        gameObject.SetActiveRecursively(true);

        // Gui effect
        if(_activateEffect != null)
            _activateEffect.Play();

        // We've to make sure that tiled map behaviours know that the mower has been set active
        foreach(MapDestructibleTile mdt in GameObject.FindObjectsOfType(typeof(MapDestructibleTile)))
            mdt.MowerActivationStateChanged(true);

        // Stats
        LevelStats.Instance.NewEvent("mower:2");

        // Set base flag
        Activated();

        // Triggers
        return _config._time;
    }

    // Deactivates it
    public override void Deactivate()
    {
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
        }

        // We've to make sure that tiled map behaviours know that the mower has been set deactive
        foreach(MapDestructibleTile mdt in GameObject.FindObjectsOfType(typeof(MapDestructibleTile)))
            mdt.MowerActivationStateChanged(false);

        // Set base flags
        Deactivated();
    }

    // May be activated?
    public override bool MayBeActivated(int i_fuel)
    {
        // Level permits?
        if(!LevelConfig.Current._levelFlags["usage.mower.2"])
            return false;

        // Enough fuel?
        return !(_config._cost > i_fuel);
    }

    // Player controlled by this mower (can kill)
    void OnTriggerEnter(Collider i_col)
    {
        // Destructible tile spawned?
        if(i_col.gameObject.layer == LayerMask.NameToLayer("Removable"))
        {
            // Destroy it (by deactivating)
            TiledMap tm = p_player.GetTiledMap;
            // The tile is removed from the map data first, then its object is deactivated rather
            // than destroyed.
            tm.DestroyTile(tm.World2Tile(i_col.gameObject.transform.position));
            // Only objects on the Removable layer are cleared this way; enemies are detected by
            // tag.
            i_col.gameObject.SetActiveRecursively(false);
        }
        else if(i_col.CompareTag("Enemy"))
        {
            // Is it a monster?
            // Kill the monster
            i_col.SendMessage("Kill", this);
        }
    }
}
