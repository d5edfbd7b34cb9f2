/*
 * Base for any component receiving GuiNotify button presses with their parameter.
 */
using UnityEngine;

public abstract class GuiNotifyTarget : MonoBehaviour
{
    public abstract void OnGuiNotify(GuiNotify i_sender, int i_parameter);

}
