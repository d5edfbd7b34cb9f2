using UnityEngine;

/// <summary>
/// MonoBehaviour singleton with a policy. Instance is the registered instance; when there is none,
/// the first one found in the scene, else whatever the policy gives. Classes that cannot derive from
/// it register themselves with InstanceSet and InstanceDestroyed.
/// </summary>
public class Singleton<T, P> : MonoBehaviour where T : MonoBehaviour where P : SingletonPolicy, new()
{
	private static T sp_instance;
	private static readonly P sp_policy = new P();

	public static T Instance
	{
		get
		{
			// Unity's null check: a destroyed instance reads as none.
			if(sp_instance == null)
			{
				T l_found = (T)FindObjectOfType(typeof(T));
				if(l_found == null)
				{
					l_found = sp_policy.OnSingletonInstanceNotFound<T>();
				}
				if(l_found != null)
				{
					InstanceSet(l_found);
				}
			}
			return sp_instance;
		}
	}

	/// <summary>
	/// Registers the instance; false when another one is already registered.
	/// </summary>
	public static bool InstanceSet(T i_instance)
	{
		if(sp_instance != null)
		{
			return sp_instance == i_instance;
		}
		sp_instance = i_instance;
		sp_policy.OnSingletonInstanceSet<T>(i_instance);
		Singleton<T, P> l_singleton = i_instance as Singleton<T, P>;
		if(l_singleton != null)
		{
			l_singleton.OnSetAsSingletonInstance();
		}
		return true;
	}

	/// <summary>
	/// Unregisters the instance; false when it was not the registered one.
	/// </summary>
	public static bool InstanceDestroyed(T i_instance)
	{
		if(!ReferenceEquals(sp_instance, i_instance))
		{
			return false;
		}
		sp_instance = null;
		sp_policy.OnSingletonInstanceDestroyed<T>(i_instance);
		Singleton<T, P> l_singleton = i_instance as Singleton<T, P>;
		if(l_singleton != null)
		{
			l_singleton.OnSingletonInstanceDestroyed();
		}
		return true;
	}

	public virtual void Awake()
	{
		if(!InstanceSet(this as T))
		{
			OnDoubleInstanceDetected();
		}
	}

	private void OnDestroy()
	{
		InstanceDestroyed(this as T);
	}

	/// <summary>
	/// Another instance is already registered; this one is not.
	/// </summary>
	protected virtual void OnDoubleInstanceDetected()
	{
		Debug.LogWarning(typeof(T).Name + " instance already exists!");
	}

	protected virtual void OnSetAsSingletonInstance()
	{
	}

	protected virtual void OnSingletonInstanceDestroyed()
	{
	}
}
