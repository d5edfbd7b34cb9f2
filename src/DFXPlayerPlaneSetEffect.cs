/*
 * When played, makes the assigned PlayerPlane current through PlayerPlane.CurrentSet; with no
 * plane assigned, playing does nothing.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Effects/Extensions/Player Plane Set")]
public class DFXPlayerPlaneSetEffect : DFXBaseEffect
{
    public PlayerPlane _plane;

    public override void Play(float i_duration)
    {
        if(_plane != null)
        {
            PlayerPlane.CurrentSet(_plane);
        }
    }
}
