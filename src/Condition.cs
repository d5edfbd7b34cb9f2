/*
 * Base for named boolean conditions. In Awake each instance registers itself under _id in a shared
 * static dictionary, so Find can look it up; on destroy it removes itself, but only if it is the
 * registered one. Reads and writes of _value go through the subclass's ValueGet and ValueSet, and
 * _onNewValue carries change notifications.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Condition : MonoBehaviour 
{

  public System.Action<Condition, bool> _onNewValue;

  public string _id; //used by static functions to find the condition
  protected static Dictionary<string, Condition> sp_dict = new Dictionary<string, Condition>();

  public static Condition Find(string i_id)
  {
    // Returns null when no condition is registered under the id.
    Condition c = null;
    if (sp_dict.ContainsKey(i_id))
    {
      c = sp_dict[i_id];
    }
    return c;
  }

  public bool _value
  {
    get { return ValueGet(); }
    set { ValueSet(value); }
  }

  protected abstract bool ValueGet();
  protected abstract void ValueSet(bool i_value);

  protected virtual void Awake()
  {
    // A second object with the same _id is not registered, so Find keeps returning the first.
    if (sp_dict.ContainsKey(_id) == true)
    {
      Debug.LogWarning("Duplicated condition. ID = '" + _id + "'");
    }
    else
    {
      sp_dict.Add(_id, this);
    }
  }

  protected virtual void Start()
  {
    this.enabled = false;
  }

  protected virtual void OnDestroy()
  {
    // A duplicate leaves the registered condition in place.
    if (Find(_id) == this) sp_dict.Remove(_id);
  }
}
