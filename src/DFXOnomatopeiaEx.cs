/*
 * Creates the named OnomatoManager item at the transform's position shifted by a 2D offset, with
 * no parent and true as the last Create argument.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Effects/Extensions/Onomatopeia Ex")]
public class DFXOnomatopeiaEx : DFXTransformModifyEffect
{
    public string _name;
    public Vector2 _pos;
    public OnomatoPlayType _play;

    public override void Play(float i_duration)
    {
        if(_transform != null)
        {
            // The offset gets a z of 0, so (1, 2) becomes (1, 2, 0).
            Vector3 l_offset = new Vector3(_pos.x, _pos.y);

            OnomatoManager.Instance.Create(_name, _transform.position + l_offset, null, _play, true);
        }
    }
}
