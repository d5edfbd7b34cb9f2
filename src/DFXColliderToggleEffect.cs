/*
 * Supplies the collider hooks for DFXToggleConfig. Reading reports failure when there is no
 * transform or collider, and writing sets the collider's enabled flag.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Effects/Collider/Enable Toggle")]
public class DFXColliderToggleEffect : DFXToggleConfig<bool>
{
  protected override bool OriginalValueGet(out bool o_value)
  {
    bool ok = false;
    o_value = false;
    if (_transform != null && _transform.collider != null)
    {
      o_value = _transform.collider.enabled;
      ok = true;
    }
    return ok;
  }

  protected override void ValueSet(bool i_value)
  {
    _transform.collider.enabled = i_value;
  }
}
