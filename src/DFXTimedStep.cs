/*
 * One timed step of a sequence. It plays every DFXBaseEffect on its own object after _delay
 * seconds and stops them after _duration seconds: at once when the duration is zero or less, and
 * never when it is infinite. Delays run as coroutines that poll a DFXTimer, which Update advances
 * while the component is enabled, so being enabled tracks whether a timer is pending. Pause and
 * Resume freeze that timer and forward to the effects only between their start and stop. Start and
 * stop are reported through the events that DFXSequence uses to learn when it ends.
 */
using UnityEngine;
using System.Collections;
using System;

[AddComponentMenu("Belderen FX/Basic/Step")]
public class DFXTimedStep : MonoBehaviour
{
    public float _delay;
    public float _duration;

    public event Action<DFXTimedStep> _onStartCallback;
    public event Action<DFXTimedStep> _onStopCallback;

    public DFXSequence _sequence
    {
        get
        {
            if(p_sequence == null)
            {
                // Looks on this object first, then only on the direct parent, and caches what it
                // finds.
                p_sequence = GetComponent<DFXSequence>();
                if(p_sequence == null && transform.parent != null)
                {
                    p_sequence = transform.parent.GetComponent<DFXSequence>();
                }
            }
            return p_sequence;
        }
    }

    private DFXBaseEffect[] p_list
    {
        get
        {
            if(p_realList == null)
            {
                // Gathered once on first use; only components on this object count, not its
                // children.
                p_realList = GetComponents<DFXBaseEffect>();
            }
            return p_realList;
        }
    }

    private DFXBaseEffect[] p_realList;

    private DFXSequence p_sequence;
    private bool p_isPlaying, p_mayBePaused, p_isPaused;
    private DFXTimer p_waiting;
    private bool p_realTime;

    public void Start()
    {
        // Keeps Update off unless a delay was started before Start ran.
        enabled = p_waiting != null;
    }

    public void Update()
    {
        if(p_waiting != null)
        {
            // The scaled delta is passed even in real-time mode; the timer then measures real time
            // by itself.
            p_waiting.Update(Time.deltaTime);
        }
    }

    public void SetTarget(GameObject i_target)
    {
        foreach(DFXBaseEffect l_effect in p_list)
        {
            l_effect.SetTarget(i_target);
        }
    }

    public void SetOrigin(GameObject i_origin)
    {
        foreach(DFXBaseEffect l_effect in p_list)
        {
            l_effect.SetOrigin(i_origin);
        }
    }

    public void Play()
    {
        Play(false);
    }

    public void Play(bool i_ignoreTimeScale)
    {
        // A second Play while already playing is ignored, including during the delay.
        if(!p_isPlaying)
        {
            p_isPlaying = true;
            p_realTime = i_ignoreTimeScale;

            if(_delay > 0.0f)
            {
                StartCoroutine(DoPlayDelayed(_delay));
            }
            else
            {
                DoPlay();
            }
        }
    }

    public void Stop()
    {
        if(p_isPlaying)
        {
            // Cancels the pending delay or timed stop before stopping, so DoStop does not run
            // twice; cleared first, as the delayed stop does, so a handler may call Play again.
            StopAllCoroutines();
            enabled = false;
            p_waiting = null;
            DoStop();
        }
    }

    public void Pause()
    {
        // Pausing during a delay freezes the timer and turns Update off; the effects themselves
        // can be paused only while p_mayBePaused holds.
        if(p_waiting != null)
        {
            p_waiting.Pause();
            enabled = false;
        }

        if(p_mayBePaused && !p_isPaused)
        {
            DoPause();
        }
    }

    public void Resume()
    {
        if(p_isPaused)
        {
            DoResume();
        }

        if(p_waiting != null)
        {
            p_waiting.Resume();
            enabled = true;
        }
    }

    IEnumerator DoPlayDelayed(float i_delay)
    {
        p_waiting = new DFXTimer(i_delay, p_realTime);
        enabled = true;

        while(p_waiting != null && !p_waiting._isComplete)
        {
            yield return null;
        }

        // The timer is cleared before DoPlay so that DoStopDelayed can install its own.
        enabled = false;
        p_waiting = null;
        DoPlay();

        yield break;
    }

    IEnumerator DoStopDelayed(float i_delay)
    {
        p_waiting = new DFXTimer(i_delay, p_realTime);
        enabled = true;

        while(p_waiting != null && !p_waiting._isComplete)
        {
            yield return null;
        }

        enabled = false;
        p_waiting = null;
        DoStop();

        yield break;
    }

    void DoPlay()
    {
        foreach(DFXBaseEffect l_effect in p_list)
        {
            l_effect.Play(_duration, p_realTime);
        }

        if(_onStartCallback != null)
        {
            _onStartCallback(this);
        }

        // With a duration of zero or less, the effects start and stop in the same call, so the
        // stop callback fires inside Play.
        if(_duration <= 0.0f)
        {
            DoStop();
        }
        else
        {
            // Effects can be paused only from here until DoStop clears the flag.
            p_mayBePaused = true;

            // An infinite duration leaves the step playing until Stop is called.
            if(_duration < Mathf.Infinity)
            {
                StartCoroutine(DoStopDelayed(_duration));
            }
        }
    }

    void DoStop()
    {
        // Paused effects are resumed before they are stopped, so each sees a Resume for its Pause.
        if(p_isPaused)
        {
            DoResume();
        }

        p_mayBePaused = false;

        foreach(DFXBaseEffect l_effect in p_list)
        {
            l_effect.Stop();
        }

        p_isPlaying = false;

        if(_onStopCallback != null)
        {
            _onStopCallback(this);
        }
    }

    void DoPause()
    {
        p_isPaused = true;

        foreach(DFXBaseEffect l_effect in p_list)
        {
            l_effect.Pause();
        }
    }

    void DoResume()
    {
        foreach(DFXBaseEffect l_effect in p_list)
        {
            l_effect.Resume();
        }

        p_isPaused = false;
    }
}
