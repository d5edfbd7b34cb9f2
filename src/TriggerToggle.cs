/*
 * Turns its own collider solid on the first trigger entry, so later contacts collide instead of
 * passing through.
 */
using UnityEngine;

public class TriggerToggle : MonoBehaviour {

    void
    OnTriggerEnter (Collider other) {
        collider.isTrigger = false;
    }
}
