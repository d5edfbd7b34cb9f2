/*
 * At Start, targets its sequence at this object; it plays the sequence when the object receives
 * the launcheffect message, e.g. through SendMessage.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Launchers/OnMessage")]
public class MessageLaunchedEffect : MonoBehaviour
{
    public DFXSequence _launchEffect;

    void Start()
    {
        if(_launchEffect)
        {
            _launchEffect.SetTarget(gameObject);
        }

        enabled = false;
    }

    void launcheffect()
    {
        if(_launchEffect)
        {
            _launchEffect.Play();
        }
    }
}
