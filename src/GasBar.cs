using UnityEngine;

/// <summary>
/// HUD fuel gauge, and the bar that counts down an active mower's time.
/// </summary>
public class GasBar : MonoBehaviour
{
	public UISlider _gasSlider;
	public UISlider _progressSlider;
	public int _maxGas = 100;

	private float p_progressTime;
	private float p_progressLeft;

	public void SetGas(int i_value)
	{
		_gasSlider.sliderValue = (float)i_value / _maxGas;
	}

	/// <summary>
	/// Shows the progress bar full and empties it over i_time seconds; inactive hides it.
	/// </summary>
	public void SetProgressTime(bool i_active, float i_time)
	{
		p_progressTime = i_time;
		p_progressLeft = i_active ? i_time : 0f;
		NGUITools.SetActive(_progressSlider.gameObject, i_active);
		_progressSlider.sliderValue = i_active ? 1f : 0f;
	}

	private void Update()
	{
		if(p_progressLeft <= 0f)
		{
			return;
		}
		p_progressLeft -= Time.deltaTime;
		_progressSlider.sliderValue = Mathf.Clamp01(p_progressLeft / p_progressTime);
		if(p_progressLeft <= 0f)
		{
			NGUITools.SetActive(_progressSlider.gameObject, false);
		}
	}
}
