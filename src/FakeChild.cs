/*
 * Each LateUpdate moves this object to the parent's world position plus a fixed world-space
 * offset; it follows position only, not rotation or scale.
 */
using UnityEngine;

public class FakeChild : MonoBehaviour
{
    public Transform _parent;
    public Vector3 _localPosition;

    private void LateUpdate()
    {
        if(_parent != null)
        {
            transform.position = _parent.position + _localPosition;
        }
    }
}
