/*
 * Plays a destroy effect when the map reports that this object's tile was destroyed. At activation
 * it subscribes to the map's _onTileDestroyed, but only if an effect is set, and remembers its
 * tile coordinate. Disabling or destroying the component unsubscribes.
 */
using System;
using UnityEngine;

public class OnTileDestroyEffect : MonoBehaviour, MapLockedAction
{
    public DFXSequence _destroyEffect;

    private TiledMap p_map;
    private Vector2i p_tile;

    void Start()
    {
    }

    void OnDestroy()
    {
        UnRegister();
        _destroyEffect = null;
    }

    void OnDisable()
    {
        UnRegister();
    }

    void UnRegister()
    {
        if (p_map != null)
        {
            p_map._onTileDestroyed -= OnTileDestroyed;
            p_map = null;
        }
    }

    //  MapLockedAction
    public void MapLocked(TiledMap i_map)
    {
    }

    //  MapLockedAction
    public void MapActivated(TiledMap i_map)
    {
        if (_destroyEffect != null)
        {
            p_map = i_map;
            // The tile is fixed at activation, so moving the object later doesn't change which
            // tile triggers the effect.
            p_tile = p_map.World2Tile(transform.position);
            p_map._onTileDestroyed += OnTileDestroyed;
        }
    }

    void OnTileDestroyed(TiledMap i_map, Vector2i i_tile)
    {
        if (i_tile.Equals(p_tile))
        {
            // Disabling an enabled component runs OnDisable, which unsubscribes from the map.
            enabled = false;
            TileWasDestroyed();
        }
    }

    protected virtual void TileWasDestroyed()
    {
        if (_destroyEffect != null)
        {
            _destroyEffect.Play(gameObject);
        }
    }
}
