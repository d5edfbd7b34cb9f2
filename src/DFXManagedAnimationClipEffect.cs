/*
 * Drives an AnimationManager found on or under the effect's transform. Play starts the named clip,
 * or stops every clip when the name is empty. Stop halts that clip unless it is set to keep
 * running, using the manager that Play found.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Effects/Animation/Managed Clip")]
public class DFXManagedAnimationClipEffect : DFXTransformModifyEffect
{
    public string _clipName = string.Empty;
    public bool _keepRunning;
    public bool _automaticDuration;

    private AnimationManager p_anim;

    public override void Play(float i_duration)
    {
        // Cleared first, so a Play that finds no manager leaves Stop with nothing to halt.
        p_anim = null;

        if(_transform != null)
        {
            p_anim = _transform.GetComponentInChildren<AnimationManager>();
            if(p_anim != null)
            {
                if(_clipName.Length > 0)
                {
                    p_anim.Play(_clipName, _automaticDuration, -1.0f);
                }
                else
                {
                    p_anim.StopAll();
                }
            }
        }
    }

    public override void Stop()
    {
        if(p_anim != null && !_keepRunning)
        {
            if(_clipName.Length > 0)
            {
                p_anim.Stop(_clipName);
                p_anim = null;
            }
        }
    }
}
