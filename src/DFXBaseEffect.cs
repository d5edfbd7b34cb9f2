/*
 * Base for effects driven by a DFXTimedStep on the same GameObject. A caller sets target and
 * origin objects, then calls Play with a duration and a real-time flag. Subclasses override the
 * one-argument Play plus Stop, Pause and Resume, and can intercept target and origin changes to
 * update dependent transforms. The component starts disabled, so Update in a subclass runs only
 * once that subclass enables itself.
 */
using UnityEngine;

public class DFXBaseEffect : MonoBehaviour
{
  private DFXTimedStep p_step = null;
  /// <summary>
  /// Looked up lazily and cached; when no DFXTimedStep is attached it stays null and is looked up
  /// again on each access.
  /// </summary>
  public DFXTimedStep _step
  {
    get
    {
      if (p_step == null)
      {
        p_step = GetComponent<DFXTimedStep>();
      }
      return p_step;
    }
  }

  public DFXSequence _sequence
  {
    get
    {
      DFXTimedStep step = _step;
      if (step == null)
      {
        return null;
      }
      return step._sequence;
    }
  }

  protected GameObject p_target = null;
  protected GameObject p_origin = null;
  protected bool p_realTime = false;

  public virtual void Awake()
  {
    enabled = false;
  }
  
  public void SetTarget(GameObject i_target)
  {
    // The change hook runs only when the object actually differs, and its return value is what
    // gets stored.
    if (p_target != i_target)
    {
      p_target = TargetChange(i_target);
    }
  }

  public void SetOrigin(GameObject i_origin)
  {
    if (p_origin != i_origin)
    {
      p_origin = OriginChange(i_origin);
    }
  }
  
  
  /// <summary>
  /// Records the real-time flag before dispatching, so subclasses can read p_realTime inside
  /// Play(float).
  /// </summary>
  public virtual void Play(float i_duration, bool i_realTime)//do not override
  {
    p_realTime = i_realTime;
    Play(i_duration);
  }

  public virtual void Play(float i_duration)//to override
  {
  }
  
  public virtual void Stop()
  {
  }

  public virtual void Pause()
  {
  }
  
  public virtual void Resume()
  {
  }
  
  protected virtual GameObject TargetChange(GameObject i_newTarget)
  {
    return i_newTarget;
  }

  protected virtual GameObject OriginChange(GameObject i_newOrigin)
  {
    return i_newOrigin;
  }

  public virtual void ConsistencyCheck()
	{
		if(GetComponent<DFXTimedStep>() == null)
		{
			Debug.LogWarning("Found effect with no DFXTimedStep!\r\n   Obj: " + CommonUtils.GetFullHierarchyName(transform));
		}
	}

  /// <summary>
  /// Fills io_transform for Player (found by the Player tag), MainCamera and None. Any other
  /// choice, or a missing player or camera, leaves the passed-in value unchanged.
  /// </summary>
  protected void AutomaticTransformSelect(DFXModifiesObject i_who, ref Transform io_transform)
  {
    switch (i_who)
    {
      case DFXModifiesObject.Player:
        GameObject player = GameObject.FindWithTag("Player");
        if (player != null)
        {
          io_transform = player.transform;
        }
        break;

      case DFXModifiesObject.MainCamera:
        if (Camera.main != null)
        {
          io_transform = Camera.main.transform;
        }
        break;

      case DFXModifiesObject.None:
        io_transform = null;
        break;
    }
  }

  protected void SpecificTransformCheck(DFXModifiesObject i_affects, Transform i_transform, string i_property)
  {
    if (i_affects == DFXModifiesObject.Specific && i_transform == null)
    {
      Debug.LogWarning("Null specific transform in " + GetType().Name + ": " + "\r\n   Obj:  " + CommonUtils.GetFullHierarchyName(transform) + "\r\n   Prop: " + i_property);
    }
  }
}
