/*
 * Drives a tile-grid enemy that patrols until it sees the player, then chases the player's last
 * seen tile, and rejoins its patrol route when the trail ends. Each AI tick runs the inherited
 * patrol step and then FollowCheck. FollowCheck uses IsPlayerVisible to refresh
 * p_lastKnownPlayerCoord, then either steers through FollowPlayer or hands control back through
 * PatrolAgain. The shared p_state decides which inherited tile and center handlers still run. An
 * optional confusion pause in Co_PlayerLost holds the enemy in PlayerLost, where AI does nothing,
 * before the next state is set.
 */
using System.Collections;
using UnityEngine;

/*
 * Look for Domi, if spots him, follows
 */
public class EnemyPatrolFollow : EnemyPatrol
{
    //Patrol state, Follow state, LastKnown State, PlayerLost State

    [System.Serializable]
    protected class EState
    {
        /// <summary>
        /// Each state is one shared instance, and p_state is compared with == against these fields.
        /// EState declares no == operator, so these are reference comparisons: a new EState with
        /// the same text would not match.
        /// </summary>
        public static readonly EState Patrol = new EState("Patrol");
        public static readonly EState Follow = new EState("Follow");
        public static readonly EState LastKnown = new EState("LastKnown");
        public static readonly EState PlayerLost = new EState("PlayerLost");

        protected EState(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }

        public override string ToString()
        {
            return Value;
        }
    }
    //==============================================================================================
    //CONFIGURATION
    //==============================================================================================
    public float _chargeSpeedFactor;
    public DFXSequence _playerSeenEffect;
    public float _confusionTime;
    public DFXSequence _playerLostEffect;

    //==============================================================================================
    //CACHE
    //==============================================================================================
    protected Vector2 p_savedSpeed;
    protected EState p_state;
    /// <summary>
    /// Tile where the player was last seen; Init sets (-1,-1) until IsPlayerVisible records a real
    /// sighting.
    /// </summary>
    protected Vector2i p_lastKnownPlayerCoord;
    protected GameObject p_player;
    protected PacManMovement p_playerController;

    //==============================================================================================
    //UNITY EVENTS 
    //==============================================================================================
    protected override void Init()
    {
        base.Init();
        p_playerController = Singleton<PacManMovement>.Instance;
        p_player = p_playerController.gameObject;
        p_state = EState.Patrol;
        p_lastKnownPlayerCoord = new Vector2i(-1, -1);
        p_savedSpeed = _speed;
    }

    protected override void AI()
    {
        if (p_state == EState.PlayerLost)
        {
            return;
        }

        base.AI();
        FollowCheck();
    }

    //==============================================================================================
    //UTILS
    //==============================================================================================
    protected virtual void FollowCheck()
    {
        if (p_melee)
        {
            return;
        }
        if (p_state != EState.Follow)
        {
            // Outside Follow the speed is reset to the saved unboosted value on every check.
            // Example: saved (4,4) and factor 1.5 give (6,6) during a chase, and (4,4) again on
            // the first check after leaving Follow.
            _speed = p_savedSpeed;
        }
        if (IsPlayerVisible())
        {
            if (p_state != EState.Follow)
            {
                if (_playerSeenEffect != null)
                {
                    _playerSeenEffect.Play();
                }
                // Saved only on the first sighting and after the reset above, so repeated
                // sightings in one chase do not compound the factor.
                p_savedSpeed = _speed;
                if (_chargeSpeedFactor > 0)
                {
                    _speed *= _chargeSpeedFactor;
                }
            }
            FollowPlayer();
        }
        else
        {
            if (p_state == EState.Follow)
            {
                // The player just went out of sight. If the enemy is not yet on the last seen
                // tile, it keeps heading there in LastKnown; if it is already there, patrol
                // resumes at once.
                if (p_tileX != p_lastKnownPlayerCoord.x || p_tileY != p_lastKnownPlayerCoord.y)
                {
                    p_state = EState.LastKnown;
                }
                else
                {
                    PatrolAgain();
                }
            }
            // A LastKnown enemy whose step request is zero has nowhere left to go, so it also
            // returns to patrol. Reaching the tile's center is handled in OnCenterCrossed.
            if (p_state == EState.LastKnown && p_movementReq.Equals(Vector2i.zero))
            {
                PatrolAgain();

            }
        }
    }

    private void FollowPlayer()
    {
        if (!p_patrolStarted)
        {
            PatrolNext();
        }

        p_state = EState.Follow;
        Vector2i oldMove = p_movementReq;
        p_movementReq = new Vector2i(p_lastKnownPlayerCoord.x - p_tileX, p_lastKnownPlayerCoord.y - p_tileY);
        p_movementReq.MakeUnitary();

        // When AnyMatch finds nothing shared with the previous request, the current movement is
        // cleared so the old motion is not carried into the new direction.
        if (!p_movementReq.AnyMatch(oldMove))
        {
            p_movement = Vector2i.zero;
        }

        // A request with no zero component is logged as diagonal. IsPlayerVisible only accepts a
        // player sharing the tile, the row or the column.
        if (!p_movementReq.AnyMatch(Vector2i.zero))
        {
            Debug.LogError("Movement Diagonal");
        }

        p_ease = EEase.None;
    }

    protected virtual bool IsPlayerInLine(Vector2i i_playerCoord)
    {
        bool horEq;
        bool inLine = false;
        Vector2i myCoord = new Vector2i(p_tileX, p_tileY);
        if (myCoord.AnyMatch(i_playerCoord, out horEq))
        {
            if (!horEq)
            {
                // Each rotation accepts players on its facing side only. Example: in the x branch,
                // an enemy at x=4 with Rotation90 sees a player at x=7, and with Rotation270 sees
                // one at x=1; an equal x passes both.
                if (p_rotation == EEnemyRotation.Rotation270 && i_playerCoord.x <= p_tileX)//UP
                {
                    inLine = true;
                }

                if (p_rotation == EEnemyRotation.Rotation90 && i_playerCoord.x >= p_tileX)//UP
                {
                    inLine = true;
                }
            }
            else
            {
                if (p_rotation == EEnemyRotation.Rotation180 && i_playerCoord.y <= p_tileY)//UP
                {
                    inLine = true;
                }

                if (p_rotation == EEnemyRotation.Rotation0 && i_playerCoord.y >= p_tileY)//UP
                {
                    inLine = true;
                }
            }
        }

        return inLine;
    }

    protected virtual bool IsPlayerVisible()
    {

        if (p_playerController.IsInvisible)
        {
            return false;
        }

        Vector2i playerPos = p_playerController.TileCoord;

        // Sharing the enemy's tile counts as seen, with no facing or sight-line check.
        if (p_tileX == playerPos.x && p_tileY == playerPos.y)
        {
            p_lastKnownPlayerCoord = playerPos;
            return true;
        }
        if (IsPlayerInLine(playerPos))
        {
            // Facing alone is not enough: the map's line-of-sight test between the two tiles must
            // also pass before the sighting is recorded.
            if (p_map.LineOfSight(p_tileX, p_tileY, playerPos.x, playerPos.y))
            {
                p_lastKnownPlayerCoord = playerPos;
                return true;
            }
        }

        return false;
    }

    protected override void OnTileChange(Vector2i i_tileIndex)
    {
        // The inherited waypoint handling runs only in Patrol, so chasing or searching enemies do
        // not advance patrol points as they move.
        if (p_state == EState.Patrol)
        {
            base.OnTileChange(i_tileIndex);
        }
        else if (p_state == EState.LastKnown
            && p_reversing
            && _ease)
        {
            Ease(EEase.Out, _speed.x);
        }
    }

    protected override void OnCenterCrossed(Vector2i i_tileIndex)
    {
        // In LastKnown, crossing the center of the last seen tile ends the search.
        if (p_state == EState.Patrol)
        {
            base.OnCenterCrossed(i_tileIndex);
        }
        else if (p_state == EState.LastKnown
            && i_tileIndex.x == p_lastKnownPlayerCoord.x
            && i_tileIndex.y == p_lastKnownPlayerCoord.y)
        {
            PatrolAgain();
        }
    }

    protected virtual void PatrolAgain()
    {
        p_movementReq = new Vector2i(_patrolPoints[p_patrolPoint].x - p_tileX, _patrolPoints[p_patrolPoint].y - p_tileY);
        p_movementReq.MakeUnitary();
        if (!p_movementReq.AnyMatch(Vector2i.zero))//Went outside the patrol
        {
            p_patrolPoint = 0;
            while (p_patrolPoint < _patrolPoints.Length)
            {
                p_movementReq = new Vector2i(_patrolPoints[p_patrolPoint].x - p_tileX, _patrolPoints[p_patrolPoint].y - p_tileY);
                p_movementReq.MakeUnitary();

                if (p_movementReq.AnyMatch(Vector2i.zero))//Found reference point
                {
                    break;
                }
                p_patrolPoint++;
            }
        }

        // If the enemy already stands on the chosen point (zero request), or no point lined up
        // (index equals Length), it moves on to the next point and wraps to 0. Example: with 3
        // points and no match, the scan leaves index 3, the increment makes it 4, and 4 exceeds 2
        // so it becomes 0.
        if (p_movementReq.Equals(Vector2i.zero) || p_patrolPoint == _patrolPoints.Length)//Still didn't find reference point interpolate to next patrol
        {
            p_patrolPoint++;
            if (p_patrolPoint > _patrolPoints.Length - 1)
            {
                p_patrolPoint = 0;
            }
            p_movementReq = new Vector2i(_patrolPoints[p_patrolPoint].x - p_tileX, _patrolPoints[p_patrolPoint].y - p_tileY);
            p_movementReq.MakeUnitary();
            if (!p_movementReq.AnyMatch(Vector2i.zero))
            {
                Debug.LogError("Movement Diagonal");
            }
        }

        // StartCoroutine runs Co_PlayerLost up to its first yield, so PlayerLost is set right away
        // and Patrol comes after the wait. Without a confusion time, patrol resumes immediately.
        if (_confusionTime > 0)
        {
            StartCoroutine(Co_PlayerLost());
        }
        else
        {
            p_state = EState.Patrol;
        }
    }

    protected virtual IEnumerator Co_PlayerLost()
    {
        if (_playerLostEffect != null)
        {
            _playerLostEffect.Play();
        }
        p_state = EState.PlayerLost;
        yield return new WaitForSeconds(_confusionTime);
        p_state = EState.Patrol;

    }

    //Avoid a bug
    private float p_lastTileCol = 0;
    private float cp_tileColTime = 0.5f;
    protected override void OnTileCollsion()
    {
        if (Time.time > p_lastTileCol + cp_tileColTime)
        {
            // The stored time is pushed cp_tileColTime into the future, so a new collision is
            // accepted only after twice that gap. Example: a collision at t=10 stores 10.5, and
            // the next one counts only after t=11.
            p_lastTileCol = Time.time + cp_tileColTime;
            // A collision outside Patrol abandons the chase or search. In Patrol the collision is
            // ignored here.
            if (p_state != EState.Patrol)
            {
                PatrolAgain();
            }
        }
    }
}
