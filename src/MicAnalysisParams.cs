using UnityEngine;

/// <summary>
/// Settings of the microphone analysis.
/// </summary>
[System.Serializable]
public class MicAnalysisParams
{
	public FFTResolution _fftResolution = FFTResolution.FFT1024;
	public FFTWindow _fftWindow = FFTWindow.BlackmanHarris;
	public float _dbReference = 0.1f;     // rms giving 0 dB
	public float _pitchThreshold = 0.02f; // weakest spectrum value taken as a peak
}
