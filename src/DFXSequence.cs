/*
 * Groups the DFXTimedStep components under this object into one effect. Playing it starts every
 * step at once, and each step's own delay and duration place it in time. The step that ends last
 * is watched, and its stop callback marks the sequence finished and raises _onStopCallback. Origin
 * and target are pushed to all steps, with the defaults applied once on first use. Stop, Pause and
 * Resume forward to every step only while the sequence is playing.
 */
using UnityEngine;
using System.Collections;
using System;

[AddComponentMenu("Belderen FX/Basic/Sequence")]
public class DFXSequence : MonoBehaviour
{
    public bool _autoStart;
    public bool _ignoreTimeScale;
    public GameObject _defaultTarget;
    public GameObject _defaultOrigin;

    public event Action<DFXSequence> _onStartCallback;
    public event Action<DFXSequence> _onStopCallback;

    private DFXTimedStep[] p_list
    {
        get
        {
            if(p_realList == null)
            {
                // Found lazily, inactive children included, and cached, so steps added later are
                // not seen.
                p_realList = GetComponentsInChildren<DFXTimedStep>(true);
            }
            return p_realList;
        }
    }
    private DFXTimedStep[] p_realList;

    private bool p_isPlaying;
    private bool p_isConfigured;

    public bool _isPlaying
    {
        get
        {
            return p_isPlaying;
        }
    }

    private void Start()
    {
        Config();
        // The sequence has no per-frame work, so the component is turned off after setup.
        enabled = false;
        if(_autoStart)
        {
            Play();
        }
    }

    private void Config()
    {
        if(!p_isConfigured)
        {
            SetOrigin(_defaultOrigin == null ? gameObject : _defaultOrigin);
            if(_defaultTarget != null)
            {
                SetTarget(_defaultTarget);
            }
            p_isConfigured = true;
        }
    }

    public void SetTarget(GameObject i_target)
    {
        foreach(DFXTimedStep l_step in p_list)
        {
            l_step.SetTarget(i_target);
        }
    }

    public void SetOrigin(GameObject i_origin)
    {
        foreach(DFXTimedStep l_step in p_list)
        {
            l_step.SetOrigin(i_origin);
        }
    }

    public void Play(GameObject i_target)
    {
        Config();
        SetTarget(i_target);
        Play();
    }

    public void Play(GameObject i_origin, GameObject i_target)
    {
        Config();
        SetOrigin(i_origin);
        SetTarget(i_target);
        Play();
    }

    public void Play()
    {
        Config();

        if(p_isPlaying)
        {
            return;
        }

        DFXTimedStep l_eos = null;
        float l_eosTime = 0.0f;

        // Picks the step that ends last, where end is the delay plus any positive duration: delay
        // 1 with duration 2 ends at 3, while delay 2 with duration 0 ends at 2; >= makes the later
        // step in the list win a tie.
        foreach(DFXTimedStep l_step in p_list)
        {
            float l_end = l_step._delay;
            if(l_step._duration > 0.0f)
            {
                l_end += l_step._duration;
            }

            if(l_end >= l_eosTime)
            {
                l_eosTime = l_end;
                l_eos = l_step;
            }
        }

        // With no steps there is nothing to wait for, so the sequence never enters the playing
        // state and reports its stop right after starting.
        if(l_eos != null)
        {
            p_isPlaying = true;
            l_eos._onStopCallback += EndOfSequenceReached;
        }

        if(_onStartCallback != null)
        {
            _onStartCallback(this);
        }

        // The end handler is attached before the steps play, because a step with no delay and no
        // positive duration stops inside its own Play call.
        foreach(DFXTimedStep l_step in p_list)
        {
            l_step.Play(_ignoreTimeScale);
        }

        if(l_eos == null && _onStopCallback != null)
        {
            _onStopCallback(this);
        }
    }

    public void Stop()
    {
        if(!p_isPlaying)
        {
            return;
        }

        foreach(DFXTimedStep l_step in p_list)
        {
            l_step.Stop();
        }
    }

    public void Pause()
    {
        if(!p_isPlaying)
        {
            return;
        }

        foreach(DFXTimedStep l_step in p_list)
        {
            l_step.Pause();
        }
    }

    public void Resume()
    {
        if(!p_isPlaying)
        {
            return;
        }

        foreach(DFXTimedStep l_step in p_list)
        {
            l_step.Resume();
        }
    }

    public IEnumerator PlayRoutine()
    {
        // Yields one frame at a time until EndOfSequenceReached clears the flag; if the sequence
        // is already playing, it returns at once without waiting.
        if(!p_isPlaying)
        {
            Play();
            do
            {
                yield return null;
            }
            while(p_isPlaying);
        }
    }

    private void EndOfSequenceReached(DFXTimedStep i_lastStep)
    {
        p_isPlaying = false;
        // Unsubscribed so that a later Play, which may pick the same step, does not attach the
        // handler twice.
        i_lastStep._onStopCallback -= EndOfSequenceReached;
        if(_onStopCallback != null)
        {
            _onStopCallback(this);
        }
    }
}
