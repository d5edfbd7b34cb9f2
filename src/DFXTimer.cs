/*
 * Countdown used by DFXTimedStep. Each Update subtracts either the given game delta or, in
 * real-time mode, the real time passed since the last reference point, and _isComplete turns true
 * once the remainder reaches zero. Pause and Resume reset that reference, so the paused span is
 * not counted.
 */
using UnityEngine;
using System.Collections;

public class DFXTimer
{
    private float p_time;
    private float p_delta;

    private bool p_realTime;
    private float p_lastRealTime;

    public DFXTimer(float i_time, bool i_realTime)
    {
        p_time = i_time;
        p_realTime = i_realTime;
        p_lastRealTime = Time.realtimeSinceStartup;
    }

    public bool _isComplete
    {
        get
        {
            return p_time <= 0.0f;
        }
    }

    public float Update(float i_delta)
    {
        p_delta = i_delta;

        if(p_realTime)
        {
            float l_time = Time.realtimeSinceStartup;
            p_delta = l_time - p_lastRealTime;
            p_lastRealTime = l_time;
        }

        // With 0.5 s and deltas of 0.2, the remainder is 0.1 after two updates and -0.1 after
        // three, when the timer completes.
        p_time -= p_delta;
        return p_delta;
    }

    public void Pause()
    {
        p_lastRealTime = Time.realtimeSinceStartup;
    }

    public void Resume()
    {
        p_lastRealTime = Time.realtimeSinceStartup;
        p_delta = 0.0f;
    }

    public static IEnumerator WaitForSeconds(float i_seconds, bool i_realTime)
    {
        if(i_realTime)
        {
            float l_end = Time.realtimeSinceStartup + i_seconds;
            while(Time.realtimeSinceStartup < l_end)
            {
                yield return null;
            }
        }
        else
        {
            // Without real time this uses Unity's scaled WaitForSeconds, so the time scale
            // stretches the wait.
            yield return new WaitForSeconds(i_seconds);
        }
    }
}
