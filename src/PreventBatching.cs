/*
 * Does nothing except switch itself off at Start.
 */
using UnityEngine;

public class PreventBatching : MonoBehaviour
{
    void Start()
    {
        enabled = false;
    }
}
