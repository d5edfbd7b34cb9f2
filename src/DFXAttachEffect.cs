/*
 * Reparents _transform under _parentTransform when played. Awake picks the parent from _parent for
 * the Player, MainCamera and None choices. When _parent is Origin or Player, the parent is kept in
 * step as the origin or target object changes.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Effects/Transform/Attach")]
public class DFXAttachEffect : DFXTransformModifyEffect 
{
  public DFXModifiesObject _parent = DFXModifiesObject.Origin; 
	public Transform _parentTransform;

  #region DFXTransformModifyEffect implementation
  public override void Awake()
  {
    base.Awake();
    AutomaticTransformSelect(_parent, ref _parentTransform);
  }

	public override void Play (float i_duration)
	{
    if (_transform != null)
    {
		  // A null _parentTransform detaches the object to the scene root.
		  _transform.parent = _parentTransform;
    }
	}

  protected override GameObject OriginChange(GameObject i_newOrigin)
  {
    if (_parent == DFXModifiesObject.Origin)
		{
      _parentTransform = (i_newOrigin == null) ? null : i_newOrigin.transform;
		}
    return base.OriginChange(i_newOrigin);
  }

  protected override GameObject TargetChange(GameObject i_newTarget)
  {
    if (_parent == DFXModifiesObject.Player)
		{
			_parentTransform = (i_newTarget == null) ? null : i_newTarget.transform;
		}
    return base.TargetChange(i_newTarget);
  }

  public override void ConsistencyCheck()
  {
    base.ConsistencyCheck();
    SpecificTransformCheck(_parent, _parentTransform, "_parent");
  }
  #endregion
}
