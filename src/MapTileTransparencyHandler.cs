/*
 * Abstract transparency switch that turns off its own updates in Awake.
 */
using UnityEngine;

public abstract class MapTileTransparencyHandler : MonoBehaviour
{
    public virtual void Awake()
    {
        enabled = false;
    }

    public abstract void TransparencySet(bool i_value);
}
