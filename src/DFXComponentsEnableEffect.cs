/*
 * Enables or disables, according to _enableValue, each Behaviour whose type name appears in
 * _typeNames. It works on _transform alone or, with _recursive, on _transform and all its
 * descendants, inactive ones included.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Effects/Object/Components Enable Set")]
public class DFXComponentsEnableEffect : DFXTransformModifyEffect
{
  public string[] _typeNames;
  public bool _recursive;
  public bool _enableValue = true;
  
  public override void Play(float i_duration)
  {
    if (_transform != null && _typeNames.Length > 0)
    {
      if (_recursive == false)
      {
        foreach (string typeName in _typeNames)
        {
          Component component = _transform.GetComponent(typeName);
          // GetComponent by name yields one component per object, and non-Behaviour components
          // have no enabled flag, so they are skipped.
          if (component != null && component is Behaviour)
          {
            Behaviour behaviour = component as Behaviour;
            behaviour.enabled = _enableValue;
          }
        }
      }
      else
      {
        Transform[] allChildren = _transform.GetComponentsInChildren<Transform>(true);
        foreach (Transform child in allChildren)
        {
          foreach (string typeName in _typeNames)
          {
            Component component = child.GetComponent(typeName);
            if (component != null && component is Behaviour)
            {
              Behaviour behaviour = component as Behaviour;
              behaviour.enabled = _enableValue;
            }
          }
        }
      }
    }
  }
}
