using System.Collections.Generic;

/// <summary>
/// One frame of microphone analysis: the samples and their spectrum, loudness and pitch.
/// </summary>
public class MicAnalysisInfo
{
	public int _sampleRate;
	public float _delta;          // Hz per spectrum bin
	public float[] _samples;
	public float[] _spectrum;
	public float _rms;
	public float _db;
	public float _pitch;
	public List<int> _points;     // spectrum peaks
}
