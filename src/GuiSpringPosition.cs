using UnityEngine;

/// <summary>
/// Springs its object's local position to target over frames (unscaled time), then disables itself
/// and calls onFinished.
/// </summary>
public class GuiSpringPosition : MonoBehaviour
{
	public delegate void OnFinished(GuiSpringPosition i_spring);

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	private float p_lastTime;

	private void OnEnable()
	{
		p_lastTime = Time.realtimeSinceStartup;
	}

	private void Update()
	{
		float l_delta = Time.realtimeSinceStartup - p_lastTime;
		p_lastTime = Time.realtimeSinceStartup;
		Vector3 l_pos = Vector3.Lerp(transform.localPosition, target, 1f - Mathf.Pow(2.71828f, -strength * l_delta));
		if((l_pos - target).magnitude < 0.5f)
		{
			SetPos(target);
			enabled = false;
			if(onFinished != null)
			{
				onFinished(this);
			}
			return;
		}
		transform.localPosition = l_pos;
	}

	/// <summary>
	/// Places the object at once.
	/// </summary>
	public void SetPos(Vector3 i_pos)
	{
		transform.localPosition = i_pos;
	}
}
