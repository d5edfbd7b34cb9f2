/*
 * Moves an enemy in random straight runs. At each decision it picks one allowed direction
 * uniformly, walks a randomly drawn number of tiles, and decides again at the next tile center
 * once the count is used up. OnTileChange counts the tiles down, and OnCenterCrossed calls
 * NextDirection, with optional easing at both ends of a run. Init also builds a square area around
 * the start tile, clamped to the map, which is returned as the ethereal limits.
 */
using UnityEngine;

public class EnemyRandom : EnemyBase
{
    public int _minDistance;
    public int _maxDistance;
    public int _avgDistance;
    public int _areaRadius;
    public bool _dontGoBack;
    private Vector2i p_minPos;
    private Vector2i p_maxPos;
    private MovementDirection p_wrongDir;
    private int p_tilesLeft;
    

    private void OnEnable()
    {
        if (p_map != null)
        {
            Init();           
        }
    }

    //==============================================================================================
    //UNITY EVENTS
    //==============================================================================================
    protected override void AI()
    {
        base.AI();
    }

    protected override bool CanOccupyTile()
    {
        return _dontGoBack || base.CanOccupyTile();
    }

    protected override void Init()
    {
        base.Init();
        p_wrongDir = MovementDirection.None;
        // Tile coordinates must be current before NextDirection reads them and before the area is
        // centred on them.
        UpdateTileCoord();
        NextDirection();

        // Example: start (1,8), radius 3 and a 10x10 map give (-2,5) to (4,11), clamped below to
        // (0,5) to (4,9).
        p_minPos = new Vector2i(p_tileX - _areaRadius, p_tileY - _areaRadius);
        p_maxPos = new Vector2i(p_tileX + _areaRadius, p_tileY + _areaRadius);

        if(p_minPos.x < 0)
        {
            p_minPos.x = 0;
        }

        if (p_minPos.y < 0)
        {
            p_minPos.y = 0;
        }

        if (p_maxPos.x >= p_map._mapWidth)
        {
            p_maxPos.x = p_map._mapWidth-1;
        }

        if (p_maxPos.y >= p_map._mapHeight)
        {
            p_maxPos.y = p_map._mapHeight - 1;
        }
    }

    protected override void EtherealLimitsGet(out Vector2i o_minPos, out Vector2i o_maxPos)
    {
        o_minPos = p_minPos;
        o_maxPos = p_maxPos;
    }
    //==============================================================================================
    //UTILS
    //==============================================================================================
    private void NextDirection()
    {
        MovementDirection allowedDirections;
        if (!_ethereal)
        {
            allowedDirections = p_map.GetAllowedMovement(p_tileX, p_tileY);
        }
        else
        {
            allowedDirections = p_map.GetAllowedFreeMovement(p_tileX, p_tileY);
        }

        // Removes the reverse of the last chosen direction, so with _dontGoBack a dead end leaves
        // no direction and the enemy halts.
        if (_dontGoBack)
        {
            allowedDirections &= ~p_wrongDir;
        }

        if (allowedDirections != MovementDirection.None)
        {
            int setCount = 0;
            for (int i = 0; i < 4; i++)
            {
                if (((int)allowedDirections & (1 << i)) != 0)
                {
                    setCount++;
                }
            }

            // Random.Range with int arguments excludes the upper bound, giving an index from 0 to
            // setCount-1.
            setCount = Random.Range(0, setCount);

            //Freak of ternary logic
            for (int i = 0; i < 4; i++)
            {
                // Keeps only the chosen bit: allowedDirections is overwritten with it, so later
                // bits no longer test as set. Example: with bits 0, 2 and 3 allowed and index 1,
                // bit 0 decrements the index to 0, bit 2 is chosen, and bit 3 is then absent.
                if (((int)allowedDirections & (1 << i)) != 0)
                {
                    if (setCount == 0)
                    {
                        allowedDirections = (MovementDirection)(1 << i);
                    }
                    else
                    {
                        setCount--;
                    }
                }
            }
        }

        TilesForDecision();
        if (allowedDirections == MovementDirection.Up)
        {
            p_movementReq = new Vector2i(0, 1);
            p_wrongDir = MovementDirection.Down;
        }
        else if (allowedDirections == MovementDirection.Down)
        {
            p_movementReq = new Vector2i(0, -1);
            p_wrongDir = MovementDirection.Up;
        }
        else if (allowedDirections == MovementDirection.Left)
        {
            p_movementReq = new Vector2i(-1, 0);
            p_wrongDir = MovementDirection.Right;
        }
        else if (allowedDirections == MovementDirection.Right)
        {
            p_movementReq = new Vector2i(1, 0);
            p_wrongDir = MovementDirection.Left;
        }
        else
        {
            // With no allowed direction, both the request and the current movement are cleared, so
            // the enemy halts.
            p_movementReq = Vector2i.zero;
            p_movement = Vector2i.zero;
        }
    }

    private void TilesForDecision()
    {
        // The drawn length is rounded and then clamped to [_minDistance, _maxDistance]; for
        // example, 4.6 becomes 5.
        float totalAmount = CommonUtils.RandomNormal(_minDistance, _avgDistance, _maxDistance);
        p_tilesLeft = Mathf.RoundToInt(totalAmount);
        p_tilesLeft = Mathf.Clamp(p_tilesLeft, _minDistance, _maxDistance);
    }

    //==============================================================================================
    //EVENTS
    //==============================================================================================
    protected override void OnCenterCrossed(Vector2i i_tileIndex)
    {
        base.OnCenterCrossed(i_tileIndex);
        if (p_tilesLeft <= 0)
        {
            if (p_reversing)
            {
                p_tilesLeft = 1;
            }
            NextDirection();
            if (_ease)
            {
                Ease(EEase.In, CommonUtils.MaxAbs(_speed.x, _speed.y));
            }
        }
    }

    protected override void OnTileChange(Vector2i i_tileIndex)
    {
        base.OnTileChange(i_tileIndex);
        p_tilesLeft--;
        // Easing out starts on the tile change that brings the count to 0, ahead of the center
        // crossing where the next direction is chosen.
        if(_ease && p_tilesLeft == 0)
        {
            Ease(EEase.Out);
        }
    }
}
