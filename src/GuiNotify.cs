using UnityEngine;

/// <summary>
/// Simple class to attach to each button to notify when it is pressed
/// </summary>
public class GuiNotify : MonoBehaviour
{
    // The target which will listen to the notifications (GuiLogic)
    public GuiNotifyTarget _target;

    // The custom parameter to send to the target
    public int _parameter;

    public bool _disabled;

    /// <summary>
    /// A disabled button sends nothing.
    /// </summary>
    void OnClick()
    {
        if (_disabled)
        {
            return;
        }

        Notify();
    }

    private void Notify()
    {
        if (_target == null)
        {
            // Without a target set in the inspector, a target on the same object is used; if none
            // exists the call below throws.
            _target = gameObject.GetComponent<GuiNotifyTarget>();
        }
        
        _target.OnGuiNotify(this, _parameter);
    }
}
