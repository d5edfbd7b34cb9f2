using UnityEngine;

/// <summary>
/// This script provides a very simple way of chasing/following
/// a target. The maximum speed of chasing is determined by the
/// smooth time and the chaser does not overshoot when reached
/// the destination. A horizontal offset is added for better
/// target perspective.
/// </summary>
public class SmoothFollow2D : MonoBehaviour
{
    // Target that will be chased
    public Transform    _target;

    // Max speed time see description of SmoothDamp function
    public float        _smoothTime = 0.3f;

    // Horizontal offset independent from this transformation modifier
    public Vector3      _offset     = Vector3.zero;
	
    private Transform   p_transform;
    /// <summary>
    /// SmoothDamp's velocity state must persist between frames, one component per axis.
    /// </summary>
    private Vector2     p_velocity;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        p_transform = transform;

        // The tag search runs only at Start, so a player spawned later is not picked up.
        if (_target == null)
        {
            // Perform a last search for "Player" tag object
            GameObject p = GameObject.FindWithTag("Player");
            if (p != null)
            {
                _target = p.transform;
            }
        }

        if (_target != null)
        {
            // Sets chaser (this object) in the same depth as the target
            Vector3 pos = p_transform.position;

            // Depth is set only here. Update never changes z, so later depth changes of the target
            // are not followed.
            pos.z = _target.position.z + _offset.z;

            p_transform.position = pos;
        }
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
	void Update () 
    {
		if (_target != null)
        {
            Vector3 pos = p_transform.position;

            // Smoothed 2D result
            Vector3 targetPos = _target.position + _offset;

            // x and y are damped independently, each with its own velocity component.
            pos.x = Mathf.SmoothDamp(pos.x, targetPos.x, ref p_velocity.x, _smoothTime);
            pos.y = Mathf.SmoothDamp(pos.y, targetPos.y, ref p_velocity.y, _smoothTime);

            p_transform.position = pos;
        }
	}
}
