/*
 * These handlers react when a tile is made transparent or solid. The basic handler remembers the
 * current state and calls its change hook only when the value differs. By default that hook hides
 * the object while it is transparent; two subclasses replace it with playing an effect sequence or
 * with swapping materials. The proxy handler owns no visuals: on map activation it finds the
 * neighbouring tile or wall instance its rotation points at, then forwards every TransparencySet
 * call to the handler found there.
 */
using UnityEngine;

public class MapTileTransparencyBasic : MapTileTransparencyHandler
{
    public override void TransparencySet(bool i_value)
    {
        if (p_transparent != i_value)
        {
            p_transparent = i_value;
            OnTransparencyChanged(i_value);
        }
    }

    protected virtual void OnTransparencyChanged(bool i_value)
    {
        CommonUtils.VisibilitySet(gameObject, !i_value);
    }

    public override void Awake()
    {
        p_transparent = false;
        base.Awake();
    }

    private bool p_transparent;
}
public class MapTileTransparencyEffects : MapTileTransparencyBasic
{
    public DFXSequence _setSolidEffect;
    public DFXSequence _setTransparentEffect;

    protected override void OnTransparencyChanged(bool i_value)
    {
        DFXSequence effect = i_value ? _setTransparentEffect : _setSolidEffect;

        if (effect != null)
        {
            effect.Play();
        }
    }
}
public class MapTileTransparencyMaterialChange : MapTileTransparencyBasic
{
    public Material _normalMaterial;
    public Material _transparentMaterial;

    protected override void OnTransparencyChanged(bool i_value)
    {
        Material oldMaterial = i_value ? _transparentMaterial : _normalMaterial;
        Material newMaterial = i_value ? _normalMaterial : _transparentMaterial;
        CommonUtils.MaterialChange(gameObject, newMaterial, oldMaterial);
    }
}
public class MapTileTransparencyProxy : MapTileTransparencyHandler, MapLockedAction
{
    public bool _isWall;

    private MapTileTransparencyHandler p_host;

    public override void TransparencySet(bool i_value)
    {
        // Calls are dropped until MapActivated has found a host.
        if (p_host != null)
        {
            p_host.TransparencySet(i_value);
        }
    }

    //  MapLockedAction
    public void MapLocked(TiledMap i_map)
    {
    }

    //  MapLockedAction
    public void MapActivated(TiledMap i_map)
    {
        bool isWall;
        Transform t = transform;
        Vector2i tile = i_map.World2Tile(t.position);

        // The Y angle is rounded to whole degrees. Anything other than 90, 180 or 270 takes the
        // default +x case, so 359.7 rounds to 360 and acts like 0. Only the 90 and 270 cases ask
        // for the wall flagged true.
        switch (Mathf.RoundToInt(t.localEulerAngles.y))
        {
            default:
                isWall = false;
                ++tile.x;
                break;
            case 90:
                isWall = true;
                ++tile.y;
                break;
            case 180:
                isWall = false;
                --tile.x;
                break;
            case 270:
                isWall = true;
                --tile.y;
                break;
        }

        GameObject go = _isWall ? i_map.WallInstanceGet(tile, isWall) : i_map.TileInstanceGet(tile);

        if (go != null)
        {
            p_host = go.GetComponentInChildren<MapTileTransparencyHandler>();
        }
    }
}
