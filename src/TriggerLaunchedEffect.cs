/*
 * Plays one sequence when a collider enters this object's trigger and another when it leaves,
 * targeting this object and using the other collider's object as origin.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
[AddComponentMenu("Belderen FX/Launchers/OnTrigger")]
public class TriggerLaunchedEffect : MonoBehaviour
{
    public DFXSequence _enterEffect;
    public DFXSequence _exitEffect;
    public bool _ignoreIfDisabled;

    void Start()
    {
        if(_enterEffect)
        {
            _enterEffect.SetTarget(gameObject);
        }

        if(_exitEffect)
        {
            _exitEffect.SetTarget(gameObject);
        }

        // Unity still sends trigger messages to a disabled component, so with _ignoreIfDisabled
        // set, this reacts only after something enables it again.
        enabled = false;
    }

    void OnTriggerEnter(Collider i_other)
    {
        if(_ignoreIfDisabled && !enabled)
        {
            return;
        }

        if(_enterEffect)
        {
            // The origin is set right before each Play, so it is always the most recent collider.
            _enterEffect.SetOrigin(i_other.gameObject);
            _enterEffect.Play();
        }
    }

    void OnTriggerExit(Collider i_other)
    {
        if(_ignoreIfDisabled && !enabled)
        {
            return;
        }

        if(_exitEffect)
        {
            _exitEffect.SetOrigin(i_other.gameObject);
            _exitEffect.Play();
        }
    }
}
