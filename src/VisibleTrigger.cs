/*
 * Plays _effect once, _delay seconds after the renderer has been visible while _seenBy (by default
 * the main camera) is active and enabled. The component stays disabled except while the renderer
 * is visible. Leaving view pauses the countdown without resetting it.
 */
using UnityEngine;

public class VisibleTrigger : MonoBehaviour {

	public DFXSequence _effect;
	public Camera _seenBy;
	public float _delay;
    private float p_counter;

    private bool p_seen;
    private bool p_seenByOther;
	private bool p_done;


    void
	Awake () {
        p_seen = false;
        p_seenByOther = false;
		p_counter = _delay;
		if (_seenBy == null) {
			_seenBy = Camera.main;
		}
		// With no effect the trigger counts as done, so the visibility callbacks return at once.
		p_done = _effect == null;
        enabled = false;
	}

	void
	OnBecameVisible () {
		if (p_done) {
			return;
		}

        if (_seenBy.gameObject.activeInHierarchy && _seenBy.enabled) {
            p_seen = true;
        }
        else {
            // Visible while _seenBy is off means some other camera sees it; Update turns this into
            // seen once _seenBy becomes active.
            p_seenByOther = true;
        }
		enabled = true;
	}

	void
	OnBecameInvisible () {
		if (p_done) {
			return;
		}

        p_seenByOther = false;
		enabled = false;
	}

	void
	Update () {
        if (p_seenByOther && _seenBy.gameObject.activeInHierarchy && _seenBy.enabled) {
            p_seen = true;
        }

        if (p_seen) {
            p_counter -= Time.deltaTime;
            // The countdown runs only in visible frames; for example, _delay 0.5 at 60 fps fires
            // after about 30 of them.
            if (p_counter <= 0) {
                if (_effect) {
                    _effect.Play();
                }
                p_done = true;
                enabled = false;
            }
        }
	}
}
