/*
 * Wraps one clip of a legacy Animation component. Init looks up the clip's AnimationState and
 * applies speed, wrap mode and layer to it, and Play and Stop do nothing until Init has succeeded.
 * Play is a coroutine that starts the clip by cross-fade or plain play and can adjust its blend
 * weight. When asked to auto-stop, it waits for the clip's end and/or a timed delay, then calls
 * Stop.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AnimationItem
{
	public string _clipName = string.Empty;
    public int _layer = 0;
    public PlayMode _mode = PlayMode.StopSameLayer;
	public float _speed = 1f;
	public WrapMode _wrapMode = WrapMode.Once;

	/// <summary>
	/// Negative values turn these off; zero or above makes Play call Blend or CrossFade.
	/// </summary>
	public float _blend = -1f;
	public float _fadeLength = -1f;

    public float _clampTime = 0f;

	private Animation p_anim;
	private AnimationState p_state;
	private bool p_initialized;
    private bool p_isWaiting;

	public AnimationState state {
		get { return p_state; }
	}

	/// <summary>
	/// Returns false while the clip name is not found on i_anim, so a later call can retry; once it
	/// succeeds, later calls keep the first Animation.
	/// </summary>
	public bool Init(Animation i_anim)
	{
		if (!p_initialized) {
			p_anim  = i_anim;
			p_state = p_anim[_clipName];

			if (p_state != null) {
				p_state.speed    = _speed;
				p_state.wrapMode = _wrapMode;
                p_state.layer    = _layer;
				p_initialized = true;
			}
		}
		return p_initialized;
	}

    public IEnumerator Play(bool i_autoStop, float i_time = -1f)
    {
		if (p_initialized) {
			if (_fadeLength >= 0f) {
				p_anim.CrossFade(_clipName, _fadeLength, _mode);
			} else {
				p_anim.Play(_clipName, _mode);
			}

			if (_blend >= 0f) {
				p_anim.Blend(_clipName, _blend);
			}

            if (i_autoStop) {
                // A negative i_time means there is no explicit wait. For a Loop or PingPong clip
                // with no explicit wait, time stays negative and nothing stops the clip.
                float time = i_time;

                // Wait for end of animation if none was explicit (a Once clip stops, with its time
                // back at 0)
                if (time < 0f && (_wrapMode != WrapMode.Loop && _wrapMode != WrapMode.PingPong)) {
                    // A Once clip with i_time -1 waits here for its end, and time 0 then stops it
                    // at once; a ClampForever clip instead waits _clampTime more seconds.
                    time = 0f;
                    do {
                        yield return new WaitForEndOfFrame();
                    } while (p_state.normalizedTime < 1f && p_anim.IsPlaying(_clipName));

                    // If clamp
                    if (_wrapMode == WrapMode.ClampForever) {
                        time = _clampTime;
                    }
                }

                // Wait for time
                if (time >= 0f) {
                    // Stop() clears this flag, so an outside Stop during the countdown ends the
                    // loop and skips the second Stop.
                    p_isWaiting = true;
                    while (p_isWaiting && time > 0f) {
                        yield return null;
                        time -= Time.deltaTime;
                    }

                    if (p_isWaiting) {
                        Stop();
                    }
                }
            }
		}
    }

	public void Stop()
	{
		if (p_initialized) {
			p_anim.Stop(_clipName);
			// Rewinding sets the time back to 0, so the next Play starts from the beginning.
			p_anim.Rewind(_clipName);
            p_isWaiting = false;
		}
	}
}
