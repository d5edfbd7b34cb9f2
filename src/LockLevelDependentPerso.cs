using UnityEngine;

// Control the visibility of all perso children with regards to a lock value
public class LockLevelDependentPerso: MonoBehaviour
{
    // The name of the lock
    public string _lockName;

    // The reference correspondence
    public PersoElement[] _persoList;

    // Variables
    LockManager p_locks;    // Lock manager

    // Use this for initialization
    void Awake()
    {
        // Ref to the lock manager
        p_locks = LockManager.Instance;

        // If there's a specified lock name
        if(_lockName.Length > 0)
        {
            // Init the visibility
            LockValueChanged(_lockName, p_locks[_lockName]);

            // Listen to all lock changes
            p_locks.Listen(_lockName, LockValueChanged);
        }
    }

    // OnDestroy
    void OnDestroy()
    {
        // If there's a specified lock name
        if(_lockName.Length > 0)
        {
            // Stop listening to lock changes
            p_locks.Unlisten(_lockName, LockValueChanged);
        }
    }

    // Monitor the lock value
    void LockValueChanged(string i_id, int i_value)
    {
        // Make sure that the lock value is ok
        if(i_value < _persoList.Length)
        {
            // Set all childs invisible
            CommonUtils.VisibilitySet(gameObject, false);

            // Apply the right lock instead
            _persoList[i_value].Apply(true);
        }
    }
}
