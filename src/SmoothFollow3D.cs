using UnityEngine;

/// <summary>
/// This object scripts performs a smooth follow towards a given
/// target, exposing inspector options.
/// </summary>
public class SmoothFollow3D : MonoBehaviour 
{
    // Target that will be chased
    public Transform    _target;

    // Max speed time see description of SmoothDamp function
    public float        _smoothTime = 0.3f;

    // Horizontal offset independent from this transformation modifier
    public Vector3      _offset     = Vector3.zero;

    // Make this camera follow the target inmediately.
    public bool         _snap;

    private Transform   p_transform;
    private Vector3     p_velocity;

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
    }
	
    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update () 
    {
		// Nothing moves while time is paused at a zero deltaTime, and that includes snapping.
		if (_target != null && Time.deltaTime > 0f)
        {
            if (!_snap)
            {
                Vector3 pos = p_transform.position;

                Vector3 targetPos = _target.position + _offset;

                // All three axes are damped, so depth follows the target too.
                pos.x = Mathf.SmoothDamp(pos.x, targetPos.x, ref p_velocity.x, _smoothTime);
                pos.y = Mathf.SmoothDamp(pos.y, targetPos.y, ref p_velocity.y, _smoothTime);
                pos.z = Mathf.SmoothDamp(pos.z, targetPos.z, ref p_velocity.z, _smoothTime);

                p_transform.position = pos;
            }
            else
            {
                // Snapping leaves p_velocity unchanged, so switching back to smoothing resumes
                // with the old velocity.
                p_transform.position = _target.position + _offset;
            }
        }
	}
}
