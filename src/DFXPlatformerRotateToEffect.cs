/*
 * A rotate-to effect that, whenever its target changes, copies the rotation smoothing from the new
 * target's PlatformerController before the base class handles the change.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Effects/Transform/Platformer rotate")]
public class DFXPlatformerRotateToEffect : DFXRotateToEffect
{
    private PlatformerController p_controller;

    protected override GameObject TargetChange(GameObject i_newTarget)
    {
        p_controller = i_newTarget == null ? null : i_newTarget.GetComponent<PlatformerController>();
        if(p_controller != null)
        {
            // A target without a controller keeps whatever smoothing was last set.
            _rotationSmoothing = p_controller.movement.rotationSmoothing;
        }

        return base.TargetChange(i_newTarget);
    }
}
