/*
 * Decides whether someone is talking from MicAnalyzer samples. DetectionStart subscribes to
 * _onMicSample, and that subscription is also what makes the analyzer run at all. Each sample
 * either adds the frame time to p_talkingTime or resets it. p_talking raises _onStartTalking or
 * _onStopTalking only when the result flips.
 */
using UnityEngine;

[RequireComponent(typeof(MicAnalyzer))]
public class TalkDetector : Singleton<TalkDetector>
{
	public float     _minHumanPitch = 100;
	public float     _maxHumanPitch = 10000;
	public float     _minDb         = -30;
	public float     _requiedTalkTime = 0.5f;
	public GUIText   _detectDisplay   = null;
    public bool      _autoStart       = false;
    
	private MicAnalyzer p_analyzer     = null;
    private bool p_started             = false;
	private float p_talkingTime        = 0;
	private bool p_talkingValue        = false;
	
	public event System.Action<TalkDetector> _onStartTalking = null;
	public event System.Action<TalkDetector> _onStopTalking  = null;

	public bool _isTalking
	{
		get { return p_talkingValue; }
	}

	private bool p_talking
	{
		set
		{
			if (value != p_talkingValue)
			{
				p_talkingValue = value;
				if (p_talkingValue) 
				{
					// talk starts
					if (_onStartTalking != null) _onStartTalking(this);
					if (_detectDisplay) _detectDisplay.text = "Talking";
				}
				else					
				{
					// talk stops
					if (_onStopTalking != null)	_onStopTalking(this);
					if (_detectDisplay) _detectDisplay.text = "Not talking";
				}
			}
		}
		
	}

    /////////////////////////////////////////////////
    // init
    public override void Awake()
    {
        base.Awake();
        p_analyzer = GetComponent<MicAnalyzer>();
    }
    public void Start()
    {
        if (_autoStart)
        {
            DetectionStart();
        }
        
        enabled = false;
    }
    
    public void DetectionStart()
    {
        if (!p_started)
        {
            p_started = true;
            p_analyzer._onMicSample += OnMicSample;
        }
    }
    
    public void DetectionStop()
    {
        if (p_started)
        {
            p_started = false;
            // Forcing the stopped state sends _onStopTalking to listeners if talking was in
            // progress.
            p_talking = false;
            p_analyzer._onMicSample -= OnMicSample;
        }
    }

    /////////////////////////////////////////////////
	// check for human talking
	public void OnMicSample(MicAnalyzer i_recorder, MicAnalysisInfo i_info)
	{		
		if (i_info._db > _minDb)
		{
			int pointCount = i_info._points.Count;
			// A qualifying sample needs a pitch inside the range and one to three bins above the
			// analyzer threshold. The highest listed bin index must also be under _maxHumanPitch.
			// Any failing sample restarts the count.
			if (i_info._pitch > _minHumanPitch
				&& i_info._pitch < _maxHumanPitch
				&& pointCount != 0 && pointCount < 4
				&& i_info._points[pointCount-1] < _maxHumanPitch)
			{
				p_talkingTime += Time.deltaTime;
			}
			else
			{
				p_talkingTime = 0;
			}
		}
		else
		{
			p_talkingTime = 0;			
		}

		// This needs an unbroken run; at 60 fps, just over 30 qualifying frames pass 0.5 s.
		p_talking = (p_talkingTime > _requiedTalkTime);			
	}
}
