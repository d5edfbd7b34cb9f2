/*
 * Plays an AudioManager entry by id, either through an AudioSource on or under the effect's
 * transform or, when none is found or one-shot is forced, on the transform itself. The source that
 * is used is kept so that Stop can halt it unless it should keep running.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Effects/Audio/Managed Clip")]
public class DFXManagedAudioClipEffect : DFXTransformModifyEffect
{
    public string _audioId = string.Empty;
    public bool _keepRunning;
    public bool _forceOneShot;

    private AudioSource p_source;

    public override void Play(float i_duration)
    {
        p_source = null;

        if(_transform != null)
        {
            // With one-shot forced, no source is looked up and p_source stays null, so the element
            // plays on the transform and Stop has nothing to halt.
            if(!_forceOneShot)
            {
                p_source = _transform.audio;
                if(p_source == null)
                {
                    p_source = _transform.GetComponentInChildren<AudioSource>();
                }
                if(p_source != null)
                {
                    p_source.Stop();
                }
            }

            if(!string.IsNullOrEmpty(_audioId))
            {
                AudioManagerElement l_audioElt = AudioManager.Instance[_audioId];

                if(p_source != null)
                {
                    l_audioElt.Play(p_source);
                }
                else
                {
                    l_audioElt.Play(_transform);
                }
            }
            else
            {
                // Without an id nothing plays, so the source that was just stopped is dropped and
                // Stop skips it.
                p_source = null;
            }
        }
    }

    public override void Stop()
    {
        if(p_source != null)
        {
            if(!_keepRunning)
            {
                p_source.Stop();
            }

            p_source = null;
        }
    }
}
