/*
 * On its first update, copies whether the player light is enabled onto this Light, then disables
 * itself.
 */
using UnityEngine;

[RequireComponent(typeof (Light))]
public class PlayerLightEnableCopy : MonoBehaviour
{
    void Update()
    {
        bool visible = Lighting.PlayerLight != null && Lighting.PlayerLight.enabled;
        light.enabled = visible;
        enabled = false;
    }
}
