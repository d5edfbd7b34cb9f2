/*
 * Relays trigger events on this child to its ancestors by SendMessageUpwards. It sends
 * TriggerChildObject with this object first, then OnTriggerEnterChild or OnTriggerExitChild with
 * the other collider.
 */
using UnityEngine;

public class TriggerParent : MonoBehaviour {

    void
    OnTriggerEnter (Collider other) {
        // SendMessageUpwards also reaches scripts on this same object, and DontRequireReceiver
        // lets objects without a handler be skipped.
        SendMessageUpwards("TriggerChildObject", gameObject, SendMessageOptions.DontRequireReceiver);
        SendMessageUpwards("OnTriggerEnterChild", other, SendMessageOptions.DontRequireReceiver);
    }

    void
    OnTriggerExit (Collider other) {
        SendMessageUpwards("TriggerChildObject", gameObject, SendMessageOptions.DontRequireReceiver);
        SendMessageUpwards("OnTriggerExitChild", other, SendMessageOptions.DontRequireReceiver);
    }
}
