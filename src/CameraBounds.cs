using UnityEngine;

public class CameraBounds : Singleton<CameraBounds> 
{
	public Rect bounds;
	public Color sceneViewDisplayColor = new Color (0.2f, 0.74f, 0.27f, 0.5f);

	/// <summary>
	/// Returns the shift that brings the view's top-right corner back inside bounds, with zero on
	/// each axis already inside. With yMax 10 and a corner at y 12, y is -2.
	/// </summary>
	public Vector3 ClampTopRight(Vector3 i_viewTopRight, Transform i_cam)
	{
		//along the x axis
		Vector3 camForward = i_cam.TransformDirection(Vector3.forward);
		// Height is dropped, so only the horizontal facing picks which side to test.
		camForward.y = 0.0f;
		camForward = camForward.normalized;

		float x;
		//clamp y along the vertic axis
		float y = Mathf.Min (bounds.yMax - i_viewTopRight.y, 0.0f); //y offset should be negative

		// When the camera faces -z, screen right points along world -x, so the right corner is
		// checked against xMin.
		if (camForward.z >= 0.0f)
		{
			x = Mathf.Min (bounds.xMax - i_viewTopRight.x, 0.0f);//x offset should be negative
		}
		else
		{
			x = Mathf.Max (bounds.xMin - i_viewTopRight.x, 0.0f);//x offset should be positive
		}
		return new Vector3 (x, y);
	}
	public Vector3 ClampBottomLeft(Vector3 i_viewBottomLeft, Transform i_cam)
	{
		//along the x axis
		Vector3 camForward = i_cam.TransformDirection(Vector3.forward);
		camForward.y = 0.0f;
		camForward = camForward.normalized;
		float x;
		//clamp y along the vertic axis
		float y = Mathf.Max (bounds.yMin - i_viewBottomLeft.y, 0.0f); //y offset should be positive
		
		if (camForward.z >= 0.0f)
		{
			x = Mathf.Max(bounds.xMin - i_viewBottomLeft.x, 0.0f);//x offset should be positive
		}
		else
		{
			x = Mathf.Min(bounds.xMax - i_viewBottomLeft.x, 0.0f);//x offset should be negative
		}
		return new Vector3 (x, y);
	}
	
	public void OnDrawGizmos()
	{
		float z = transform.position.z;
		Vector3 center = new Vector3 (bounds.center.x, bounds.center.y, z);
		Vector3 size = new Vector3 (bounds.width, bounds.height, 0.5f);
		
		Gizmos.color = sceneViewDisplayColor;
		Gizmos.DrawWireCube (center, size);
	}
}
