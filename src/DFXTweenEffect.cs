/*
 * Wraps an iTweenEvent as an effect: Play runs the tween on the effect's transform, and Stop,
 * Pause and Resume forward to it, each only when both the transform and the tween are set. When no
 * tween is assigned, one on this object is used.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Effects/iTween")]
public class DFXTweenEffect : DFXTransformModifyEffect
{
    public iTweenEvent _tween;
    public bool _completeOnStop;

    public override void Awake()
    {
        base.Awake();
        if(_tween == null)
        {
            _tween = GetComponent<iTweenEvent>();
        }
    }

    public override void Play(float i_duration)
    {
        if(_transform != null && _tween != null)
        {
            // The tween runs on the target's object rather than on this one, so one tween setup
            // can move whichever object the step targets.
            _tween.Play(_transform.gameObject);
        }
    }

    public override void Stop()
    {
        if(_transform != null && _tween != null)
        {
            _tween.Stop(_completeOnStop);
        }
    }

    public override void Pause()
    {
        if(_transform != null && _tween != null)
        {
            _tween.Pause();
        }
    }

    public override void Resume()
    {
        if(_transform != null && _tween != null)
        {
            _tween.Resume();
        }
    }
}
