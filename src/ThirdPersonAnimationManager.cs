/*
 * A third-person animation controller built on AnimationManager. TPA_Initialize calls Init, then
 * looks up the configured names in p_table and keeps the matching AnimationItem entries. Each TPA_
 * call scales the item's own _speed by the requested speed and starts the item's Play coroutine.
 * Walk and trot share the walk item, and fall plays the jump item at negated speed.
 */
using UnityEngine;

public class ThirdPersonAnimationManager : AnimationManager, IThirdPersonAnimationController {

	public string _idleAnimation;
	public string _walkAnimation;
	public string _runAnimation; 
	public string _jumpPoseAnimation;

    private AnimationItem p_idle;
    private AnimationItem p_walk;
    private AnimationItem p_run;
    private AnimationItem p_jump;


    public virtual bool
    TPA_Initialize(bool canJump) {
        bool result = true;

        // Init is called before the lookups below read p_table.
        Init();
        
        if (p_table.ContainsKey(_idleAnimation)) {
            p_idle = p_table[_idleAnimation];
        }
        else {
            Debug.Log(
                "No idle animation found. Turning off animations."
            );
            // A miss does not stop the later lookups, so every missing name is logged; one miss is
            // enough to return false.
            result = false;
        }
		
        if (p_table.ContainsKey(_walkAnimation)) {
            p_walk = p_table[_walkAnimation];
        }
        else {
            Debug.Log(
                "No walk animation found. Turning off animations."
            );
            result = false;
        }
		
        if (p_table.ContainsKey(_runAnimation)) {
            p_run = p_table[_runAnimation];
        }
        else {
            Debug.Log(
                "No run animation found. Turning off animations."
            );
            result = false;
        }
		
        // The jump item is looked up only when canJump is true; otherwise p_jump stays null, which
        // TPA_Jump and TPA_Fall then dereference.
        if (canJump) {
            if (p_table.ContainsKey(_jumpPoseAnimation)) {
                p_jump = p_table[_jumpPoseAnimation];
            }
            else {
                Debug.Log(
                    "No jump animation found. Turning off animations."
                );
                result = false;
            }
        }
        return result;
    }

    public virtual void
    TPA_Idle() {
        StartCoroutine(p_idle.Play(false));
    }

	public virtual void
    TPA_Walk(float i_speed) {
        // The item's base speed is multiplied, not replaced; for example, _speed 2 with i_speed
        // 0.5 plays at 1.
        p_walk.state.speed = p_walk._speed * i_speed;
        StartCoroutine(p_walk.Play(false));
	}

	public virtual void
    TPA_Trot(float i_speed) {
        p_walk.state.speed = p_walk._speed * i_speed;
        StartCoroutine(p_walk.Play(false));
	}

	public virtual void
    TPA_Run(float i_speed) {
        p_run.state.speed = p_run._speed * i_speed;
        StartCoroutine(p_run.Play(false));
	}

	public virtual void
    TPA_Jump(float i_speed) {
        p_jump.state.speed = p_jump._speed * i_speed;
        StartCoroutine(p_jump.Play(false));
    }
		
	public virtual void
    TPA_Fall(float i_speed) {
        // Negating i_speed reverses the jump item; for example, _speed 1 and i_speed 1.15 give
        // -1.15.
        p_jump.state.speed = p_jump._speed * -i_speed;
        StartCoroutine(p_jump.Play(false));
    }

	public virtual void
    TPA_Land() {
	}
}
