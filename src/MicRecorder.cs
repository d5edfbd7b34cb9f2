/*
 * Wraps Unity's Microphone API. StartRecording opens a clip and enables Update. Update fires
 * _onRecordingStarted once the record position passes zero, then _onRecordingUpdate every frame.
 * Recording ends through StopRecording or when the device stops by itself; both paths go through
 * RecordingFinished, which resets the flags and fires _onRecordingFinished.
 */
using UnityEngine;

public class MicRecorder : MonoBehaviour
{
	public string _micDevice = null;
	public bool   _continuous = true;
	
	public int _nSeconds = 1;
	public int _frequency = 48000;
	
	private string p_device = null;
	private bool p_recording = false;
	private bool p_started = false;
	private AudioClip p_clip = null;
	
	public event System.Action<MicRecorder, AudioClip> _onRecordingStarted = null;
	public event System.Action<MicRecorder, AudioClip> _onRecordingUpdate = null;
	public event System.Action<MicRecorder, AudioClip> _onRecordingFinished = null;
	
	/////////////////////////////////////////////////
	// init
	public void Start()
	{
        // Update stays on only if StartRecording already ran before Start.
        enabled = p_recording;
	}

    /////////////////////////////////////////////////
    // update callbacks
    public void Update()
    {
        if (!p_recording) return;
        // If the device stops on its own, for example when a non-looping clip reaches its end, the
        // recording is finished as well.
        if (!Microphone.IsRecording(p_device))
        {
            RecordingFinished();
        }
        else 
        {
            if (!p_started && Microphone.GetPosition(p_device) > 0)
            {
                p_started = true;
                if (_onRecordingStarted != null)
                {
                    _onRecordingStarted(this, p_clip);
                }
            }
            
            if (p_started && _onRecordingUpdate != null)
            {
                _onRecordingUpdate(this, p_clip);
            }
        }
    }
    
    /////////////////////////////////////////////////
    // start	
	public AudioClip StartRecording()
	{
		// This needs at least one device. While a recording is running, the existing clip is
		// returned unchanged.
		if (!p_recording && Microphone.devices.Length > 0)
		{
			p_device = _micDevice;
			p_clip = Microphone.Start(p_device, _continuous, _nSeconds, _frequency);
			if (p_clip != null)
			{
				p_recording = true;
				enabled = true;
			}
		}
	
		return p_clip;
	}
	
	/////////////////////////////////////////////////
	// end recording
	public void StopRecording()
	{
		if (p_recording)
		{
			Microphone.End(p_device);
			RecordingFinished();
		}
	}

	/// <summary>
	/// Clearing p_started lets the next recording fire _onRecordingStarted again.
	/// </summary>
	private void RecordingFinished()
	{
		p_recording = false;
		p_started = false;
		enabled = false;
		if (_onRecordingFinished != null)
		{
			_onRecordingFinished(this, p_clip);
		}
	}
}
