/*
 * Runs an enemy that stays buried, periodically rises near the player, then walks the player's
 * recent path until its living time runs out. Every player tile change is queued in p_playerTraj.
 * While walking, FollowTraj and OnCenterCrossed pop the next queued tile as each target is
 * reached. LivingLogic drives the cycle with one counter: while buried it counts down to a Raise
 * attempt, and while raised it counts down to Bury. Bury also happens as soon as the player turns
 * invisible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySkeleton : EnemyBase
{
    /// <summary>
    /// Only the queue's initial capacity; the queue still grows beyond it.
    /// </summary>
    private const int cp_queueCapacity = 100;
    public int _areaRadius = 3;
    public int _raiseDistance = 0;//You'll rise 2 tiles from the player
    public float _livingTime;
    public float _deadTime;
    public float _buryAnimDuration;
    private Queue<Vector2i> p_playerTraj;
    private Vector2i p_travelingTo;
    private float p_livingCounter;
    private bool p_walking;
    private PacManMovement p_playerController;
    private RendererStateCache p_renderer;
    private Collider p_collider;
    private Vector2i p_minPos;
    private Vector2i p_maxPos;

    //==============================================================================================
    //UNITY EVENTS
    //==============================================================================================
    protected override void AI()
    {
        base.AI();
        LivingLogic();
        FollowTraj();
    }

    //==============================================================================================
    //UTILS
    //==============================================================================================
    private void LivingLogic()
    {
        // One counter serves both phases and runs down every AI tick.
        p_livingCounter -= Time.deltaTime;
        if (p_walking)
        {
            if (p_livingCounter <= 0 || p_playerController.IsInvisible)
            {
                Bury();
            }
        }
        else
        {
            if (p_livingCounter <= 0)
            {
                Raise();
            }
        }
    }

    private void Bury()
    {
        Melee = false;
        p_walking = false;
        // The burial animation time is added so it does not shorten the buried period. Example:
        // _deadTime 3 and _buryAnimDuration 1 put the next Raise attempt 4 s later.
        p_livingCounter = _deadTime+_buryAnimDuration;
        p_movementReq = Vector2i.zero;
        p_collider.enabled = false;
        p_playerTraj.Clear();
        p_movementReq = Vector2i.zero;
        p_movement = Vector2i.zero;
        if (_plugin)
        {
            _plugin.Cmd("Bury");
        }
        StartCoroutine(Co_RenderOff());
    }

    private IEnumerator Co_RenderOff()
    {
        yield return new WaitForSeconds(_buryAnimDuration);
        // If the skeleton rose again during the animation, its renderers are left on.
        if (!p_walking)
        {
            p_renderer.RendererStateDisable();
        }
    }

    private void Raise()
    {
        bool playerInView = false;
        if (!p_playerController.IsInvisible)
        {
            Vector2i playerPos = p_playerController.TileCoord;

            // Only a visible player inside the square area around the skeleton's start tile can
            // trigger a rise.
            if (playerPos.x >= p_minPos.x && playerPos.x <= p_maxPos.x
                && playerPos.y >= p_minPos.y && playerPos.y <= p_maxPos.y)
            {
                switch (p_playerController.Rotation)
                {
                    case EActorRotation.Rotation0:
                        // The spawn tile is offset from the player along the axis of the player's
                        // rotation. Example: a player at (6,6) with Rotation0 and _raiseDistance 2
                        // gives (6,4).
                        playerPos.y -= _raiseDistance;
                        break;
                    case EActorRotation.Rotation180:
                        playerPos.y += _raiseDistance;
                        break;
                    case EActorRotation.Rotation90:
                        playerPos.x -= _raiseDistance;
                        break;
                    case EActorRotation.Rotation270:
                        playerPos.x += _raiseDistance;
                        break;
                }
                // The offset tile must allow movement. If it does not, or the player is out of
                // range, the attempt fails and the next one comes after _deadTime.
                if (p_map.MovementAllowed(playerPos, MovementDirection.Any))
                {
                    playerInView = true;
                    p_walking = true;
                    p_livingCounter = _livingTime;
                    p_renderer.RendererStateRestore();
                    p_collider.enabled = true;

                    //Raise in player
                    Vector3 worldPos;
                    p_map.MatrixPosCalc(playerPos, out worldPos);
                    transform.position = worldPos;
                    p_playerTraj.Clear();
                    // The path restarts at the player's current tile, so the skeleton first heads
                    // to where the player stands now.
                    p_playerTraj.Enqueue(p_playerController.TileCoord);
                    NextPoint();
                    if (_plugin)
                    {
                        _plugin.Cmd("Raise");
                    }
                }
            }
        }

        if (!playerInView)
        {
            p_livingCounter = _deadTime;
        }
    }

    private void FollowTraj()
    {
        if (p_walking)
        {
            p_movementReq = p_travelingTo - new Vector2i(p_tileX, p_tileY);
            p_movementReq.MakeUnitary();
            
            // Standing on the target moves on to the next queued point. With an empty queue the
            // request stays zero and the skeleton waits.
            if (p_movementReq.Equals(Vector2i.zero))
            {
                NextPoint();
            }
        }
    }

    private void NextPoint()
    {
        if(p_playerTraj.Count <= 0)
        {
            return;
        }
        p_travelingTo = p_playerTraj.Dequeue();
        p_movementReq = p_travelingTo - new Vector2i(p_tileX, p_tileY);
        p_movementReq.MakeUnitary();
        p_ease = EEase.None;
    }

    protected override void Init()
    {
        base.Init();
        
        UpdateTileCoord();
        p_renderer = GetComponentInChildren<RendererStateCache>();
        p_collider = GetComponent<Collider>();
        p_playerController = Singleton<PacManMovement>.Instance;
        // Player tile changes are queued even while buried. Bury and Raise both clear the queue,
        // so only moves made since the last rise are followed.
        p_playerController.OnTileChange += (i_pos) =>
        {
            p_playerTraj.Enqueue(i_pos);
        };
        p_playerTraj = new Queue<Vector2i>(cp_queueCapacity);

        // A zero or negative raise distance falls back to 2.
        if(_raiseDistance <= 0)
        {
            _raiseDistance = 2;
        }
        //Limits
        p_minPos = new Vector2i(p_tileX - _areaRadius, p_tileY - _areaRadius);
        p_maxPos = new Vector2i(p_tileX + _areaRadius, p_tileY + _areaRadius);

        if (p_minPos.x < 0)
        {
            p_minPos.x = 0;
        }

        if (p_minPos.y < 0)
        {
            p_minPos.y = 0;
        }

        if (p_maxPos.x >= p_map._mapWidth)
        {
            p_maxPos.x = p_map._mapWidth - 1;
        }

        if (p_maxPos.y >= p_map._mapHeight)
        {
            p_maxPos.y = p_map._mapHeight - 1;
        }

        // Starts buried, with the collider off; the first rise attempt comes after _deadTime plus
        // _buryAnimDuration.
        Bury();
    }

    //==============================================================================================
    //EVENTS
    //==============================================================================================
    protected override void OnCenterCrossed(Vector2i i_tileIndex)
    {
        base.OnCenterCrossed(i_tileIndex);
        if (i_tileIndex.x == p_travelingTo.x && i_tileIndex.y == p_travelingTo.y)
        {
            NextPoint();
        }
    }

    private void OnTriggerEnter(Collider i_other)
    {
        // Buried skeletons and the player are ignored here. Touching any non-ethereal enemy buries
        // the skeleton.
        if(i_other.CompareTag("Player") || !p_collider.enabled)
        {
            return;
        }

        EnemyBase other = i_other.GetComponent<EnemyBase>();
        if(other == null)
        {
            return;
        }

        if(other._ethereal)
        {
            return;
        }
        
        Bury();
    }
}
