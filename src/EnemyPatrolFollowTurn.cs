/*
 * Variant of the follow enemy that watches forward and to both sides. When it loses the player, it
 * turns back against its facing and keeps walking in a PingPong state instead of rejoining the
 * patrol route. PingPong is neither Patrol nor LastKnown, so the inherited tile and center
 * handlers and the lost-player branches of FollowCheck take no action in it.
 */
using System.Collections;
using UnityEngine;

/*
 * Look for Domi, if spots him, follows
 */
public class EnemyPatrolFollowTurn : EnemyPatrolFollow
{
    //reversing
    protected sealed class EState : EnemyPatrolFollow.EState
    {
        /// <summary>
        /// Extra state added beside the inherited four. The nested class hides the base EState name
        /// inside this class, and its private constructor keeps PingPong as the only added
        /// instance.
        /// </summary>
        public static readonly EState PingPong = new EState("PingPong");

        private EState(string value) : base(value)
        {
        }
    }
    //==============================================================================================
    //UNITY EVENTS 
    //==============================================================================================
    protected override void AI()
    {
        base.AI();
    }

    //==============================================================================================
    //UTILS
    //==============================================================================================
    protected override void FollowCheck()
    {
        base.FollowCheck();
    }

    protected override bool IsPlayerInLine(Vector2i i_playerCoord)
    {
        bool inLine = false;
        bool horEq;
        Vector2i myCoord = new Vector2i(p_tileX, p_tileY);
        if (myCoord.AnyMatch(i_playerCoord, out horEq))
        {
            if (!horEq)
            {
                // Rejects only the side behind the facing, so an enemy facing along one axis sees
                // both ways along the other. Example: with Rotation0, a player in the x branch is
                // accepted at smaller or larger x, while in the y branch only a y at or above the
                // enemy's passes.
                if (p_rotation != EEnemyRotation.Rotation90 && i_playerCoord.x <= p_tileX)//UP
                {
                    inLine = true;
                }

                if (p_rotation != EEnemyRotation.Rotation270 && i_playerCoord.x >= p_tileX)//UP
                {
                    inLine = true;
                }
            }
            else
            {
                if (p_rotation != EEnemyRotation.Rotation0 && i_playerCoord.y <= p_tileY)//UP
                {
                    inLine = true;
                }

                if (p_rotation != EEnemyRotation.Rotation180 && i_playerCoord.y >= p_tileY)//UP
                {
                    inLine = true;
                }
            }
        }

        return inLine;
    }

    protected override void PatrolAgain()
    {
        _reverseAtEnd = true;
        p_state = EState.PingPong;
        // Requests a step toward the side the vision check treats as behind. Rotation0, which
        // looks toward larger y there, steps to y-1.
        if (p_rotation == EEnemyRotation.Rotation0)
        {
            p_movementReq = new Vector2i(0, -1);
        }
        else if (p_rotation == EEnemyRotation.Rotation180)
        {
            p_movementReq = new Vector2i(0, 1);
        }
        else if (p_rotation == EEnemyRotation.Rotation90)
        {
            p_movementReq = new Vector2i(-1, 0);
        }
        else if (p_rotation == EEnemyRotation.Rotation270)
        {
            p_movementReq = new Vector2i(1, 0);
        }

        // Without a confusion time the state simply stays PingPong. With one, Co_PlayerLost pauses
        // AI and then returns to PingPong rather than Patrol.
        if (_confusionTime > 0)
        {
            StartCoroutine(Co_PlayerLost());
        }
    }

    protected override IEnumerator Co_PlayerLost()
    {
        p_state = EState.PlayerLost;
        if (_playerLostEffect != null)
        {
            _playerLostEffect.Play();
        }
        yield return new WaitForSeconds(_confusionTime);
        p_state = EState.PingPong;
    }
}
