/*
 * Drives the player's idle and run animations. The Mower index selects a PlayerAnimItem. Every
 * frame, Update plays that item's idle or run clip through AnimationManager, depending on Walking.
 * Setting Disabled stops walking and switches the component off.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerAnimItem
{
    public string _idleAnimation;
    public string _runAnimation;
}

[RequireComponent(typeof(AnimationManager))]
public class PlayerAnim : Singleton<PlayerAnim>
{
    public PlayerAnimItem[] _animations;

    private PlayerAnimItem p_anim;
    private int p_mower;
    private bool p_disabled;

    private AnimationManager p_animMngr;

    public int Mower
    {
        get { return p_mower; }
        set
        {
            p_mower = value;

            // Out-of-range indexes fall back to the first item: with three items, Mower = 5 uses
            // item 0. An empty array leaves nothing to play.
            if (p_mower >= 0 && p_mower < _animations.Length)
            {
                p_anim = _animations[p_mower];
            }
            else if (_animations.Length > 0)
            {
                p_anim = _animations[0];
            }
            else
            {
                p_anim = null;
            }
        }
    }

    public bool Walking { get; set; }

    public bool Disabled
    {
        get { return p_disabled; }
        set
        {
            if (value)
            {
                Walking = false;
            }

            p_disabled = value;
            // Switching the component off stops Update, so the last clip is no longer requested
            // each frame.
            enabled = !p_disabled;
        }
    }

    public override void Awake()
    {
        base.Awake();
        p_animMngr = GetComponent<AnimationManager>();
        Mower = 0;
        p_disabled = false;
    }

    void Update()
    {
        if (p_anim != null)
        {
            if (!Walking)
            {
                p_animMngr.Play(p_anim._idleAnimation, false, 0f);
            }
            else
            {
                p_animMngr.Play(p_anim._runAnimation, false, 0f);
            }
        }
    }
}
