/*
 * Drives tween components on the target transform through Unity messages instead of direct
 * references. For the Toggle direction Play sends "Toggle"; for Forward or Backward it sends
 * "Play" with a direction flag, then an optional "Reset". With _recursive set, BroadcastMessage
 * also reaches the transform's children. DontRequireReceiver lets objects that have no matching
 * handler ignore the message without an error.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Effects/NGUI/TweenPlay")]
public class DFXNGUITweenPlay : DFXTransformModifyEffect
{
    public enum EDirection
    {
        Forward,
        Backward,
        Toggle
    }

    public EDirection _direction = EDirection.Forward;

    public bool _recursive = false;
    public bool _reset = true;

    public override void Play(float i_duration)
    {
        if (_transform != null)
        {
            if (_direction == EDirection.Toggle)
            {
                if (_recursive)
                {
                    _transform.BroadcastMessage("Toggle", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    _transform.SendMessage("Toggle", SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                // Backward sends false, so receivers play in reverse.
                bool isForward = (_direction == EDirection.Forward);

                if (_recursive)
                {
                    _transform.BroadcastMessage("Play", isForward, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    _transform.SendMessage("Play", isForward, SendMessageOptions.DontRequireReceiver);
                }

                // Reset is sent after Play and only for Forward or Backward, so Toggle never
                // resets.
                if (_reset)
                {
                    if (_recursive)
                    {
                        _transform.BroadcastMessage("Reset", SendMessageOptions.DontRequireReceiver);
                    }
                    else
                    {
                        _transform.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }
}
