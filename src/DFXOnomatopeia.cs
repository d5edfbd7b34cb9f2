/*
 * Each time the effect plays, asks OnomatoManager to create the item named _name at the effect
 * transform's position under _parent; the duration is not used.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Effects/Extensions/Onomatopeia")]
public class DFXOnomatopeia : DFXTransformModifyEffect
{
	public string _name;
	public OnomatoPlayType _play;
    public Transform _parent;

    public override void Play( float i_duration )
    {
        if( _transform != null )
        {
            OnomatoManager.Instance.Create( _name, _transform.position, _parent, _play, false );
        }
    }
}
