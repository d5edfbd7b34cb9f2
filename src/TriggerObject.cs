/*
 * Forwards this object's trigger enter and exit events to _notifyTo by SendMessage. Each message
 * carries a TriggerObjectInfo naming the other collider, this object and the event type, and _when
 * selects which events are sent.
 */
using UnityEngine;
using System;

[Serializable]
public class TriggerObjectInfo {
    public Collider _collider;
    public GameObject _notifiedBy;
    public TriggerType _type;
};


public class TriggerObject : MonoBehaviour {

    /// <summary>
    /// Because this is a flags enum, OnEnter | OnExit (value 3) forwards both events, and None
    /// forwards neither.
    /// </summary>
    [Flags]
    public enum TriggerEvents {
        None = 0,
        OnEnter = 1 << 0,
        OnExit = 1 << 1,
    };

    public GameObject _notifyTo;
    public string _methodName;
    public TriggerEvents _when = TriggerEvents.OnEnter;


    void
    OnTriggerEnter (Collider other) {
        // The masked test passes for OnEnter alone and for OnEnter | OnExit.
        if ((_when & TriggerEvents.OnEnter) == TriggerEvents.OnEnter) {
            TriggerObjectInfo obj = new TriggerObjectInfo();

            obj._collider = other;
            obj._notifiedBy = this.gameObject;
            obj._type = TriggerType.Enter;

            // A missing _methodName receiver is ignored, but _notifyTo itself must be assigned or
            // this call fails.
            _notifyTo.SendMessage(_methodName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }

    void
    OnTriggerExit (Collider other) {
        if ((_when & TriggerEvents.OnExit) == TriggerEvents.OnExit) {
            TriggerObjectInfo obj = new TriggerObjectInfo();

            obj._collider = other;
            obj._notifiedBy = this.gameObject;
            obj._type = TriggerType.Exit;
            
            _notifyTo.SendMessage(_methodName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }
}
