using UnityEngine;

/**
 * Utility para añadir el porcentaje de completado del mundo junto al texto
 */
[RequireComponent(typeof(UILabel))]
public class GuiWorldPercentageLabel : MonoBehaviour
{
    public int _numWorld;

    private UILabel p_label;

    private string p_achievementsLockName;
    private string p_levelLockName;
    
    private void Awake()
    {
        p_label = GetComponent<UILabel>();
        
        // _numWorld counts from 1 and the lock names from 0, so world 1 reads "lock.level.0" and
        // "lock.level.0.total".
        p_levelLockName = "lock.level." + (_numWorld - 1);
        p_achievementsLockName = p_levelLockName + ".total";
    }

	private void Start ()
    {
	
	}

    private void OnEnable()
    {
        var world = LockManager.Instance[p_levelLockName];
        var total = LockManager.Instance[p_achievementsLockName];

        // The newest unlocked level only counts once its ".completed" lock is set. For example, 3
        // unlocked with the third not completed shows 2.
        if (world > 0)
        {
            // si es el último nivel desbloqueado no contabilizamos
            var levelLock = p_levelLockName + "." + (world - 1) + ".completed";
            if (LockManager.Instance[levelLock] < 1)
                world--;
        }

        p_label.text = string.Format(GLang.TextGet("world-stats"), world, total);
    }
}
