using UnityEngine;

/// <summary>
/// Base policy: no instance is created when none is found, and set or destroy notifications are
/// ignored.
/// </summary>
public class SingletonPolicy
{
    /// <summary>
    /// A callback to notify the policy that the singleton instance was not found.
    /// </summary>
    public virtual T OnSingletonInstanceNotFound<T>() where T : MonoBehaviour
    {
        return null;
    }
    public virtual void OnSingletonInstanceSet<T>(T i_instance) where T : MonoBehaviour
    {

    }
    public virtual void OnSingletonInstanceDestroyed<T>(T i_instance) where T : MonoBehaviour
    {
    }
}

public class SingletonStandardPolicy : SingletonPolicy
{
    /// <summary>
    /// Overriden method to log an pattern initialization failure
    /// </summary>
    public override T OnSingletonInstanceNotFound<T>()
    {
        // Only a warning is logged, and the lookup still gets null.
        Debug.LogWarning(typeof(T).Name + " object not found!");
        return null;
    }
}

public class SingletonAutoCreatePolicy : SingletonPolicy
{
    // Singleton object holder
    static GameObject sp_object = null;

    /// <summary>
    /// Create automatically the Singleton component in a non conventional game object. Hierarchy
    /// may require special attention when it is declared as an InstanceManager.
    /// </summary>
    public override T OnSingletonInstanceNotFound<T>()
    {
        // This holder is shared by every T under this policy. Unity's null check is also true
        // after the object is destroyed, so a new holder is created then.
        if (sp_object == null)
            sp_object = new GameObject("Singletons (auto-created)");

        // Every call adds another component; no existing component is looked up here.
        return sp_object.AddComponent<T>();
    }
}

public class SingletonPersistentPolicy : SingletonPolicy
{
    // Singleton object holder
    static GameObject sp_object = null;

    /// <summary>
    /// Create automatically the Singleton component that will cross level boundaries (DontDestroyOnLoad)
    /// in a non conventional game object. Hierarchy may require special attention when it is declared
    /// as an InstanceManager.
    /// </summary>
    public override T OnSingletonInstanceNotFound<T>()
    {
        if (sp_object == null)
        {
            sp_object = new GameObject("Singletons (persistent)");
            // Components added to this holder later also survive scene loads.
            Object.DontDestroyOnLoad(sp_object);
        }

        return sp_object.AddComponent<T>();
    }

    /// <summary>
    /// Marks this instance as a level boundary crosser. It does not destroy or do something when the
    /// singleton instance is destroyed in the context **of this policy**.
    /// </summary>
    public override void OnSingletonInstanceSet<T>(T i_instance)
    {
        // Applies to the instance's whole GameObject, not only the component.
        Object.DontDestroyOnLoad(i_instance.gameObject);
    }
}
