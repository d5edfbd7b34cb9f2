/*
 * Three components respond to the map's lock and activation calls. MapLockedActionGrass thins out
 * a grass object's children when the map locks, and hides an extra object when the map activates.
 * MapBlockingTile always reports blocking. MapDestructibleTile starts out blocking. Once activated
 * with a map, it switches blocking from the mower state and asks the map to recompute allowed
 * movement for its tile on each real change.
 */
using UnityEngine;

public class MapLockedActionGrass : MonoBehaviour, MapLockedAction
{
    public Transform _grassRoot;
    public GameObject _toDisable;
    public int _minLeaves = 50;
    public int _maxLeaves = 70;

    void Start()
    {
        enabled = false;
    }

    //  MapLockedAction
    public void MapLocked(TiledMap i_map)
    {
        int leavesCount = 0;
        int[] indexes;
        GameObject[] objects;
        Transform root = _grassRoot;

        if (root != null)
        {
            leavesCount = root.childCount;
        }

        // Grass with fewer than six children is left alone. The random draw is the number of
        // leaves that survive: with 80 children and a draw of 60, 20 are destroyed. If the draw
        // exceeds the count, the result clamps to zero and nothing is destroyed.
        if (leavesCount > 5)
        {
            indexes = CommonUtils.PermutationGenerate(0, leavesCount - 1);
            leavesCount -= Random.Range(_minLeaves, _maxLeaves);
            leavesCount = Mathf.Max(0, leavesCount);
            // All targets are collected before any are destroyed, because DestroyImmediate removes
            // a child at once and shifts the later child indices.
            objects = new GameObject[leavesCount];
            for (int i = 0; i < leavesCount; i++)
            {
                objects[i] = root.GetChild(indexes[i]).gameObject;
            }
            foreach (GameObject go in objects)
            {
                DestroyImmediate(go);
            }
        }
    }

    //  MapLockedAction
    public void MapActivated(TiledMap i_map)
    {
        if (_toDisable != null)
        {
            _toDisable.SetActive(false);
        }
    }
}
public class MapBlockingTile : MapTile
{
    //  MapTile
    public override bool IsBlocking()
    {
        return true;
    }
}

public class MapDestructibleTile : MapTile, MapLockedAction
{
    private bool isBlocking
    {
        get
        {
            return p_blocking;
        }
        set
        {
            if (p_blocking != value)
            {
                p_blocking = value;
                if (p_blocking)
                {
                    OnClosed();
                }
                else
                {
                    OnOpen();
                }
            }
        }
    }

    private bool p_blocking;
    private TiledMap p_map;

    void Awake()
    {
        p_map = null;
        p_blocking = true;
    }

    public void MowerActivationStateChanged(bool i_newState)
    {
        // Mower changes are ignored until MapActivated stores the map, so before activation the
        // tile stays blocking.
        if (p_map != null)
        {
            isBlocking = !i_newState; 
        }
    }

    void OnClosed()
    {
        p_map.AllowedMovementRecalc(p_map.World2Tile(transform.position));
    }

    void OnOpen()
    {
        p_map.AllowedMovementRecalc(p_map.World2Tile(transform.position));
    }

    //  MapTile
    public override bool IsBlocking()
    {
        return isBlocking;
    }

    //  MapLockedAction
    public void MapLocked(TiledMap i_map)
    {
    }

    //  MapLockedAction
    public void MapActivated(TiledMap i_map)
    {
        p_map = i_map;
        isBlocking = true;
    }
}
