using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Look At")]	
public class SmoothLookAt : MonoBehaviour 
{
	public	Transform	target;
	public	float		damping 	= 6.0f;
	public	bool		smooth	= true;

	/// <summary>
	/// LateUpdate runs after targets have moved this frame, so the rotation aims at their current
	/// positions.
	/// </summary>
	void LateUpdate()
    {
		if (target)
        {
			if (smooth)
            {
				// Look at and dampen the rotation
				Quaternion 	rotation 	= 
                    Quaternion.LookRotation(target.position - transform.position);
				        // The interpolation factor is deltaTime * damping. At 60 fps with damping
				        // 6, about a tenth of the remaining angle is covered per frame.
				        transform.rotation	= 
                            Quaternion.Slerp(transform.rotation, rotation, 
                                  Time.deltaTime * damping);
			}
			else
            {
				// Just lookat
				transform.LookAt(target);
            }
		}
	}
	
	void Start()
    {
		// Check for target assigned
		if( target == null)
        {
			target = Camera.main.transform;
		}
		
		// Make the rigid body not change it's rotation
		if (GetComponent<Rigidbody>())
        {
			// Keeps physics from rotating the body against the scripted rotation.
			GetComponent<Rigidbody>().freezeRotation = true;
		}
	}
}
