/*
 * Each LateUpdate eases the object's Euler angles toward the fixed _target angles on every axis
 * whose flag is set, using Mathf.SmoothDampAngle so it turns the short way around 360 degrees;
 * other axes keep their current angle. _smooth holds per-axis smooth times, and p_vel carries each
 * axis's velocity between frames.
 */
using UnityEngine;

public class SmoothRotation : MonoBehaviour
{
    public Vector3 _target;
    public Vector3 _smooth;
    public bool    _x;
    public bool    _y;
    public bool    _z;

    private Vector3 p_vel;
    private Vector3 p_current;

	void LateUpdate()
	{
        if (_x)
        {
            p_current.x = Mathf.SmoothDampAngle(transform.eulerAngles.x, _target.x, ref p_vel.x, _smooth.x);
        }
        else
        {
            p_current.x = transform.eulerAngles.x;   
        }

        if (_y)
        {
            p_current.y = Mathf.SmoothDampAngle(transform.eulerAngles.y, _target.y, ref p_vel.y, _smooth.y);
        }
        else
        {
            p_current.y = transform.eulerAngles.y;
        }

        if (_z)
        {
            p_current.z = Mathf.SmoothDampAngle(transform.eulerAngles.z, _target.z, ref p_vel.z, _smooth.z);
        }
        else
        {
            p_current.z = transform.eulerAngles.z;
        }

        // All three axes are written back together because eulerAngles is set as one whole vector.
        transform.eulerAngles = p_current;
	}
}
