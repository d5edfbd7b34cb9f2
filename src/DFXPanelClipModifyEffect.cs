/*
 * Moves a UIPanel's clip rectangle toward a target center and size. Play looks up the panel on the
 * target transform. With a positive duration and _snap off, Play stores the current clip, creates
 * a DFXTimer and enables the component so that Update lerps the clip each frame. Otherwise Play
 * writes the target clip at once. Pause and Resume forward to the timer and switch enabled; Stop
 * discards the timer.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Effects/NGUI/PanelClipModify")]
public class DFXPanelClipModifyEffect : DFXTransformModifyEffect
{
    public Vector2 _targetCenter = Vector2.zero;
    public Vector2 _targetSize = Vector2.zero;

    public bool _snap = false;      // If true, there's no lerp
    /// <summary>
    /// A negative value makes progress follow the play duration; zero or positive scales elapsed
    /// time directly, so a speed of 2 reaches the target after 0.5 seconds of timer time.
    /// </summary>
    public float _speed = -1;       // Lerp speed

    private UIPanel p_panel;

    private float p_duration;
    private float p_elapsed;

    private Vector4 p_initialClip;
    private Vector4 p_targetClip;

    DFXTimer p_timer;

    public override void Awake()
    {
        base.Awake();

        if (p_timer != null)
        {
            enabled = true;
        }
    }

    public void Update()
    {
        float deltaTime = p_timer.Update(Time.deltaTime);

        float factor;

        if (_speed < 0)
        {
            p_elapsed += deltaTime;
            // With a 2 second duration, 0.5 s elapsed gives a factor of 0.25; clamping holds the
            // clip at the target once time runs past the end.
            factor = Mathf.Clamp01(p_elapsed / p_duration);
        }
        else
        {
            p_elapsed = p_elapsed + deltaTime * _speed;
            factor = Mathf.Clamp01(p_elapsed);
        }
        
        p_panel.clipRange = Vector4.Lerp(p_initialClip, p_targetClip, factor);
    }

    public override void Play(float i_duration)
    {
        p_panel = null;
        if (_transform != null)
        {
            p_panel = _transform.GetComponent<UIPanel>();
        }

        if (p_panel != null)
        {
            if (i_duration > 0 && !_snap)
            {
                // Store clips
                p_initialClip = p_panel.clipRange;
                // clipRange packs the center into x and y and the size into z and w.
                p_targetClip = new Vector4(_targetCenter.x, _targetCenter.y, _targetSize.x, _targetSize.y);

                p_duration = i_duration;
                p_elapsed = 0;

                p_timer = new DFXTimer(i_duration, p_realTime);

                enabled = true;
            }
            else
            {
                p_panel.clipRange = new Vector4(_targetCenter.x, _targetCenter.y, _targetSize.x, _targetSize.y);
            }
        }
    }

    public override void Stop()
    {
        if (_transform != null)
        {
            p_timer = null;
            enabled = false;
        }
    }

    public override void Pause()
    {
        if (p_timer != null)
        {
            p_timer.Pause();
            enabled = false;
        }
    }

    public override void Resume()
    {
        if (p_timer != null)
        {
            p_timer.Resume();
            enabled = true;
        }
    }
}
