/*
 * Records the microphone through MicRecorder, plays the clip on a muted looping AudioSource, and
 * after recording begins reads that source's output each frame. From it, it computes RMS,
 * decibels, a normalized and thresholded spectrum and an interpolated peak pitch. RecordingStart
 * sizes the buffers of one MicAnalysisInfo and hooks the recorder events. RecordingStarted starts
 * playback, and RecordingUpdate runs the analysis and raises _onMicSample, passing that same
 * object each time. Analysis only happens while _onMicSample has a subscriber.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof(AudioSource), typeof(MicRecorder))]
public class MicAnalyzer : MonoBehaviour
{
	public          MicAnalysisParams _parameters;
	public          float             _dbClamp      = -160.0f;
	public          GUIText           resultDisplay = null;
    public          bool              _autoStart    = true;

	private         int               p_sampleCount = 1024;
	/// <summary>
	/// Last pitch in Hz and normalized peak from a frame that had a hit; they keep their values
	/// through frames without one and are only shown on resultDisplay.
	/// </summary>
	private         int               p_auxPitch    = 0;
	private         float             p_auxValue    = 0.0f;
    private         bool              p_started     = false;
	private         MicRecorder       p_recorder    = null;
	private         MicAnalysisInfo   p_info        = null;
	
	public event System.Action<MicAnalyzer, MicAnalysisInfo> _onMicSample = null;
    
	/////////////////////////////////////////////////
	// init
	public void Reset()
	{
		// Editor defaults: loop keeps the looping microphone clip playing, and with playOnAwake
		// off playback starts only from RecordingStarted.
		audio.loop        = true;
		audio.playOnAwake = false;
		audio.mute        = true;
	}
	
	/////////////////////////////////////////////////
	// init
	public void Awake()
	{
		p_recorder = GetComponent<MicRecorder>();

	}
    public void Start()
    {
        if (_autoStart)
        {
            RecordingStart();
        }
        
        // The recorder's events drive the analysis, so Update is not needed.
        enabled = false;
    }

    public void RecordingStart()
    {
        if (!p_started)
        {
            p_started = true;
            p_sampleCount = (int)_parameters._fftResolution;
            // The bin count is 2^(resolution + 6); for example, a resolution value of 4 gives 1 <<
            // 10 = 1024.
            p_sampleCount = 1 << (p_sampleCount + 6);

            p_info = new MicAnalysisInfo();
            p_info._sampleRate = AudioSettings.outputSampleRate;
            // Hz per spectrum bin. The spectrum covers 0 to half the sample rate, so 48000 / (2 *
            // 1024) ≈ 23.44 Hz.
            p_info._delta = p_info._sampleRate / (2.0f * p_sampleCount);
            // One frame's worth of output samples, e.g. 48000 / 60 = 800 (the default -1 runs at
            // the mobile platforms' 30).
            p_info._samples = new float[p_info._sampleRate / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30)];
            p_info._spectrum = new float[p_sampleCount];
            p_info._rms = 0.0f;
            p_info._db = _dbClamp;
            p_info._pitch = 0.0f;
            p_info._points = new List<int>();

            p_recorder._continuous = true;
            p_recorder._frequency = AudioSettings.outputSampleRate;
            p_recorder._onRecordingStarted += RecordingStarted;
            p_recorder._onRecordingUpdate += RecordingUpdate;
            ////////////////
            
            p_recorder.StartRecording();
        }
    }
    
    public void RecordingStop()
    {
        if (p_started)
        {
            p_started = false;
            audio.Stop();

            p_recorder._onRecordingStarted -= RecordingStarted;
            p_recorder._onRecordingUpdate -= RecordingUpdate;
            ////////////////
            
            p_recorder.StopRecording();
        }
    }
    
	/////////////////////////////////////////////////
	// update callbacks
	public void RecordingStarted(MicRecorder i_recorder, AudioClip i_clip)
	{
		// The recorder calls this once its record position has moved past zero, so playback starts
		// with data already in the clip.
		audio.clip = i_clip;
		audio.Play();
	}
	
	public void RecordingUpdate(MicRecorder i_recorder, AudioClip i_clip)
	{
		if (_onMicSample != null)
		{
			AnalyzeSound();
			_onMicSample(this, p_info);
			
			if (resultDisplay)
			{
				resultDisplay.text = "RMS: " + p_info._rms.ToString("F2") + " (" + p_info._db.ToString("F1") + " dB)\n"
					                 + "Pitch: " + p_auxPitch + " Hz" + "(" + p_auxValue.ToString("F4") + ")" + " - " + p_info._points.Count;
			}
		}
	}
	
	/////////////////////////////////////////////////
	// audio analysis
	void AnalyzeSound ()
	{
		// load sample data
		audio.GetOutputData(p_info._samples, 0);
		
		// rms / db
		float sum = 0;
		foreach (float s in p_info._samples) 
        {
			sum += s * s;
		}

		p_info._rms = Mathf.Sqrt(sum / p_info._samples.Length);
        // An RMS of 0.1 with a reference of 1 gives -20 dB. Silence gives Log10(0) = -Infinity,
        // which the clamp below replaces with _dbClamp.
        p_info._db = 20.0f * Mathf.Log10(p_info._rms / _parameters._dbReference);
		if (p_info._db < _dbClamp) p_info._db = _dbClamp;

		
		// pitch
		audio.GetSpectrumData (p_info._spectrum, 0, _parameters._fftWindow);
		// Dividing by maxV scales every bin to 0..1. An all-zero spectrum gives 0 / 0 = NaN, which
		// fails the threshold test, so every bin is zeroed and peak stays 0.
		float maxV = Mathf.Max(p_info._spectrum), peak = 0.0f;
		int peakN = 0;
		
		p_info._points.Clear();
		// Indices above the threshold go into _points in ascending order, and TalkDetector reads
		// the last entry as the highest bin.
		for (int i=0; i < p_sampleCount; i++)
		{
			// clamp value to 1.0 as base
			float value = p_info._spectrum[i];
			value /= maxV;
			
			// filter values below threhold
			if (value > _parameters._pitchThreshold)
			{
				// save all filtered values
				p_info._points.Add(i);
				p_info._spectrum[i] = value;
				
				// get the max value
				if (value > peak) 
				{
					peak = value;
					peakN = i;
				}
			}
			else
			{
				// just clean useless values
				p_info._spectrum[i] = 0.0f;
			}
		}
		
		// get pitch value
		float pitchValue = peakN;
		// Both neighbours must exist. Neighbours below the threshold were zeroed: with peakN 10,
		// y0 = 0 and y2 = 0.6, pitchValue is 10.18 bins, about 238.6 Hz at 23.44 Hz per bin.
		if (peakN > 0 && peakN < p_sampleCount - 1)
		{
			// interpolate between neighbouring bins
			float y0 = p_info._spectrum[peakN-1] / p_info._spectrum[peakN];
			float y2 = p_info._spectrum[peakN+1] / p_info._spectrum[peakN];
			pitchValue += 0.5f * (y2*y2 - y0*y0);
		}
		
		// convert index to frequency
		p_info._pitch = pitchValue * p_info._delta;
		
		// did we have a hit?
		if (peak > 0.0f)
		{
			p_auxPitch = Mathf.RoundToInt( p_info._pitch );
			p_auxValue = peak;
		}
	}
}
