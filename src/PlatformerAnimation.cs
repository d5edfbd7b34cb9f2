/*
 * Drives legacy clips for a PlatformerController. Update cross-fades walk or idle while hang time
 * is under a small threshold, and the fall clip otherwise. The Did* handlers, reached through the
 * controller's SendMessage calls, play the jump, apex, land and edge-fall clips. Clip names come
 * from virtual getters and the Prepare hooks are empty, so subclasses can supply names and layer
 * setup. DidJump marks a jump in progress so DidLand skips the edge-land clip; DidStartFalling
 * clears the mark.
 */
using UnityEngine;

[RequireComponent (typeof (PlatformerController))]
public class PlatformerAnimation : MonoBehaviour {
    protected PlatformerController p_controller;
    protected bool p_fallFromAspex;
    /// <summary>
    /// Seconds of air time before the fall clip replaces walk or idle, so short losses of ground
    /// contact keep the ground clips.
    /// </summary>
    protected float p_hangTimeUntilFallingAnimation = 0.05f;

    protected string p_fallAnim;
    protected string p_landAnim;
    protected string p_jumpAnim;
    protected string p_jumpOnAirAnim;
    protected string p_jumpFallAnim;
    protected string p_jumpLandAnim;

    private bool p_wasJumping;

    public virtual void Awake() {
        p_controller = GetComponent<PlatformerController>();
    }

    public virtual void Start() {
        animation.Stop();
        // Movement clips are prepared on layer 0 and jump clips on layer 1.
        MoveAnimationsPrepare(0);
        JumpAnimationsPrepare(1);
        // Falling before any edge was left (after a jump) plays the edge-fall clip too.
        p_fallAnim = EdgeFallAnimGet();
    }

    public virtual void Update() {
        if (p_controller.GetHangTime() < p_hangTimeUntilFallingAnimation) {
            if (p_controller.IsMoving()) {
                animation.CrossFade(WalkAnimGet());
            } else {
                animation.CrossFade(IdleAnimGet(), 0.5f);
            }
        } else {
            // Set in Start and in DidStartFalling; by default both give the edge-fall clip.
            animation.CrossFade(p_fallAnim);
        }
    }

    protected virtual void DidStartFalling() {
        p_wasJumping = false;
        p_fallAnim = EdgeFallAnimGet();
        p_landAnim = LandAnimGet();
    }

    protected virtual void DidJump() {
        p_wasJumping = true;
        p_jumpAnim = JumpAnimGet();
        p_jumpOnAirAnim = JumpOnAirAnimGet();
        p_jumpFallAnim = JumpFallAnimGet();
        p_jumpLandAnim = JumpLandAnimGet();
        animation.Play(p_jumpAnim);
        // An empty name skips queueing; PlayQueued starts the on-air clip after the jump clip
        // ends.
        if (p_jumpOnAirAnim.Length > 0) {
            animation.PlayQueued(p_jumpOnAirAnim);
        }
    }

    protected virtual void DidJumpReachApex() {
        if (p_jumpFallAnim.Length > 0) {
            animation.Play(p_jumpFallAnim);
        }
    }

    protected virtual void DidJumpLand() {
        animation.Stop(p_jumpFallAnim);
        animation.Play(p_jumpLandAnim);
        // A target weight of 0 fades the land clip's weight back toward zero over Blend's default
        // fade time.
        animation.Blend(p_jumpLandAnim, 0f);
    }

    protected virtual void DidLand() {
        // Landings after a jump go through DidJumpLand, so this clip plays only after edge falls.
        if (!p_wasJumping) {
            animation.CrossFade(p_landAnim);
        }
    }

    protected virtual void MoveAnimationsPrepare(int i_layer) {
    }

    protected virtual void JumpAnimationsPrepare(int i_layer) {
    }

    protected virtual string JumpAnimGet() {
        return "jump";
    }

    protected virtual string JumpOnAirAnimGet() {
        return "jumpOnAir";
    }

    protected virtual string JumpFallAnimGet() {
        return "jumpFall";
    }

    protected virtual string JumpLandAnimGet() {
        return "jumpLand";
    }

    protected virtual string EdgeFallAnimGet() {
        return "edgeFall";
    }
    
    protected virtual string LandAnimGet() {
        return "edgeFallLand";
    }

    protected virtual string IdleAnimGet() {
        return "idle";
    }

    protected virtual string WalkAnimGet() {
        return "walk";
    }
}
