/*
 * Abstract tile that reports blocking and switches off its own per-frame updates at start.
 */
using UnityEngine;

public abstract class MapTile : MonoBehaviour
{
    public abstract bool IsBlocking();

    void Start()
    {
        enabled = false;
    }
}
