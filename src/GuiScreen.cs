/*
 * Base screen: Activate shows its object; Deactivate does nothing unless overridden.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GuiScreen : MonoBehaviour
{
    public virtual void Activate()
    {
        NGUITools.SetActive(gameObject, true);
    }

    public virtual void Deactivate()
    {
    }
}
