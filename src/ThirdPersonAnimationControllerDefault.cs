/*
 * Drives the character's legacy Animation component for the third-person controller.
 * TPA_Initialize checks the component and clips, and each TPA_ call cross-fades to the matching
 * clip at the given playback speed. Walk and trot share the walk clip, and fall plays the jump
 * pose backwards.
 */
using UnityEngine;

public class ThirdPersonAnimationControllerDefault : MonoBehaviour, IThirdPersonAnimationController {

	public AnimationClip idleAnimation;
	public AnimationClip walkAnimation;
	public AnimationClip runAnimation; 
	public AnimationClip jumpPoseAnimation;

    private Animation _animation;


    public bool
    TPA_Initialize(bool canJump) {
        // Each missing-clip check below clears _animation, so the result is false if any required
        // clip is absent. The TPA_ methods use _animation without a null check, so they need a
        // true result first.
        _animation = GetComponent<Animation>();
        if (!_animation) {
            Debug.Log(
                "The character you would like to control doesn't have animations. Moving her might look weird."
            );
        }
        
        if (!idleAnimation) {
            _animation = null;
            Debug.Log(
                "No idle animation found. Turning off animations."
            );
        }
		
        if (!walkAnimation) {
            _animation = null;
            Debug.Log(
                "No walk animation found. Turning off animations."
            );
        }
		
        if (!runAnimation) {
            _animation = null;
            Debug.Log(
                "No run animation found. Turning off animations."
            );
        }
		
        // The jump clip is required only when canJump is true.
        if (!jumpPoseAnimation && canJump) {
            _animation = null;
            Debug.Log(
                "No jump animation found and the character has canJump enabled. Turning off animations."
            );
        }
        return _animation != null;
    }


    public void
    TPA_Idle() {
        _animation.CrossFade(idleAnimation.name);
    }

	public void
    TPA_Walk(float i_speed) {
		_animation[walkAnimation.name].speed = i_speed;
		_animation.CrossFade(walkAnimation.name);
	}

	public void
    TPA_Trot(float i_speed) {
		_animation[walkAnimation.name].speed = i_speed;
		_animation.CrossFade(walkAnimation.name);
	}

	public void
    TPA_Run(float i_speed) {
		_animation[runAnimation.name].speed = i_speed;
		_animation.CrossFade(runAnimation.name);
	}

	public void
    TPA_Jump(float i_speed) {
		_animation[jumpPoseAnimation.name].speed = i_speed;
		// ClampForever holds the clip's last frame after it ends, so the pose stays until the next
		// cross-fade.
		_animation[jumpPoseAnimation.name].wrapMode = WrapMode.ClampForever;
		_animation.CrossFade(jumpPoseAnimation.name);
    }
		
	public void
    TPA_Fall(float i_speed) {
		// A negative speed runs the jump clip backwards; for example, i_speed 1 gives speed -1.
		_animation[jumpPoseAnimation.name].speed = -i_speed;
		_animation[jumpPoseAnimation.name].wrapMode = WrapMode.ClampForever;
		_animation.CrossFade(jumpPoseAnimation.name);
	}

	public void
    TPA_Land() {
	}
}
