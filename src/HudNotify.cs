using UnityEngine;

/// <summary>
/// Anything that wants HudNotify clicks derives from this and must handle every EHudType itself.
/// </summary>
public abstract class HudNotifyTarget : MonoBehaviour
{
    // default value might not be the best one (since we could be changing context,
    // so I force all of them to implement it again)
    public abstract void OnHudNotify(HudNotify i_sender, HudNotify.EHudType i_hudType, int i_parameter);
}

/// <summary>
/// The collider is what lets NGUI deliver OnClick to this object.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class HudNotify : MonoBehaviour
{
    public HudNotifyTarget _target;       // OnHudNotify() target
    public EHudType _type = EHudType.None;      // Type of notification being sent
    public int _parameter = 0;            // Auxiliary data

    public bool _disabled = false;        // Default disabled?

    public string _buttonName;            // To use with Input.GetButtonDown()

    public enum EHudType
    {
        None,
        Gas,
        NoCashPopup,
        NoKeysPopup
    }

    void Awake()
    {
        // Awake overwrites any target assigned in the inspector, so the HUD logic always receives
        // these notifications unless the field is changed later at runtime.
        _target = HUDLogic.Instance;  // Default target!
    }

    void Update()
    {
        if (_disabled)
        {
            return;
        }

        if (!string.IsNullOrEmpty(_buttonName))
        {
            if (Input.GetButtonDown(_buttonName))
            {
                Notify();
            }
        }
    }

    void OnClick()
    {
        if (_disabled)
        {
            return;
        }

        Notify();
    }

    /// <summary>
    /// Falls back to a target on this same object; if neither exists the call below throws.
    /// </summary>
    void Notify()
    {
        if (_target == null)
        {
            _target = gameObject.GetComponent<HudNotifyTarget>();
        }

        _target.OnHudNotify(this, _type, _parameter);
    }
}
