/*
 * Sets every UITweener on the target to the fixed _factor without running the tween, or on the
 * target and its children when _recursive is set; the duration passed to Play is ignored.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Effects/NGUI/TweenSample")]
public class DFXNGUITweenSample : DFXTransformModifyEffect
{
    public float _factor = 0;

    public bool _recursive = false;
    public bool _includeInactive = false;

    public override void Play(float i_duration)
    {
        if (_transform != null)
        {
            // _includeInactive applies only to the recursive child search.
            UITweener[] tweens = _recursive ? 
                                _transform.GetComponentsInChildren<UITweener>(_includeInactive) : 
                                _transform.GetComponents<UITweener>();

            foreach (UITweener t in tweens)
            {
                t.Sample(_factor, false);
            }
        }
    }
}
