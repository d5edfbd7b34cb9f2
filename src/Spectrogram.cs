/*
 * Draws a scrolling spectrogram into a GUITexture from MicAnalyzer samples. Each sample writes one
 * column of greyscale bins and redraws a 66-row strip above them as a cyan line plot of the same
 * bins.
 */
using UnityEngine;

[RequireComponent (typeof(GUITexture))]
public class Spectrogram : MonoBehaviour
{
	public MicAnalyzer _micAnalyzer = null;
	public int         _maxFreq     = 4000;
	public int         _nIterations = 1024;
	
	private Texture2D p_texture = null;
	private int p_index = 0;
	private int p_count = 0;
	
	///////////////////////////////////////////////////////
	// init
	private void Start()
	{
		if (_micAnalyzer == null) _micAnalyzer = GetComponent<MicAnalyzer>();
		if (_micAnalyzer != null) _micAnalyzer._onMicSample += OnMicSample;
	}

	private void OnDestroy()
	{
		if (_micAnalyzer != null) _micAnalyzer._onMicSample -= OnMicSample;
	}
	
	private void OnMicSample(MicAnalyzer i_analyzer, MicAnalysisInfo i_info)
	{
		if (p_texture == null) 
		{
			// Rows kept: the sample rate divided by _maxFreq in integer arithmetic, then the
			// spectrum length divided by that result. For example, 48000 / 4000 = 12 and 1024 / 12
			// ≈ 85 rows.
			p_count = i_info._sampleRate;
			p_count /= _maxFreq;
			p_count = Mathf.RoundToInt((float)i_info._spectrum.Length / p_count);
			
			p_index = 0;
			p_texture = new Texture2D(_nIterations, p_count + 66);
			guiTexture.texture = p_texture;
		}
		
		// clear last line
		for (int j = 0; j < 66; j++)
		{
			for (int i = 0; i < _nIterations; i++)
			{
				p_texture.SetPixel(i, p_count + j, Color.black);
			}
		}
		
		// MicAnalyzer already scales bins to 0..1, so floor(value * 64) + 1 falls in 1..65 and
		// stays inside the strip. The bins are spread across the width, for example 1024 / 85 ≈ 12
		// pixels apart.
		float indexDelta = (float)_nIterations / (float)p_count;
		float actual = 0;
		for (int i = 0; i < p_count; i++)
		{
			// fill pixel
			float value = i_info._spectrum[i];
			p_texture.SetPixel(p_index, i, new Color(value, value, value, 1.0f));
			
			// fill last line too
			p_texture.SetPixel(Mathf.FloorToInt(actual), p_count + Mathf.FloorToInt(value * 64) + 1, Color.cyan);
			actual += indexDelta;
		}
		
		p_texture.Apply();
		
		// goto next line
		p_index++;
		// The column wraps around, overwriting the oldest one.
		if (p_index >= _nIterations) p_index = 0;
	}
}
