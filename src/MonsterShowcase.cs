using UnityEngine;

/**
 * Utilidad para mostrar monstruos por pantalla. En este caso concreto
 * la utilizamos para la pantalla del selector de monstruos
 */
[System.Serializable]
public class MonsterShowcasePrefab
{
    public GameObject _prefab;
    public float _speed;
}

/// <summary>
/// Spawns up to _numMonsters available monsters, one every _spawnTime seconds. Each walks the next
/// route and is destroyed at its end.
/// </summary>
public class MonsterShowcase : Singleton<MonsterShowcase>
{
    public float _spawnTime;
    public int _numMonsters;

    public MonsterShowcasePrefab[] _prefabs;
    public iTweenPath[] _availableRoutes;
    
    /// <summary>
    /// One spawnable variant: a prefab plus the PersoConfig entry to apply to it.
    /// </summary>
    private class Element
    {
        public GameObject _prefab;
        public float _speed;
        // index del monstruo desbloqueable dentro del prefab. si es negativo es un monstruo por defecto (-1, -2, etc)
        public int _persoIndex;
        public string _lockName;
        public bool _available;
    }

    private Element[] p_elements;
    private int p_elementNumber;
    private int p_elementIndex;
    private int[] p_elementShuffle; // para cambiar de elemento no de manera secuencial
    private int p_routeIndex;
    private float p_spawnTime; // mutable
    private float p_spawnCounter;
    private int p_spawnedNumber;

    /// <summary>
    /// Listener for a shop lock. When the lock is above zero, the cursor jumps to the element's
    /// shuffled position so it is the next one spawned.
    /// </summary>
    public void MonsterBought(string i_lockName, int i_value)
    {
        int i = 0;
        var lm = LockManager.Instance;

        // una vez que el monstruo es comprado ya no necesitamos su callback
        lm.Unlisten(i_lockName, MonsterBought);

        foreach (Element e in p_elements)
        {
            if (!e._available && i_lockName.Equals(e._lockName))
            {
                // determinamos si está disponible por cualquier otro medio que no sea el desbloqueado (por ej. on consumible)
                e._available = LockManager.Instance[i_lockName] > 0;
                if (e._available)
                {
                    // buscamos la nueva posición de dicho elemento
                    p_elementIndex = System.Array.FindIndex(p_elementShuffle, item => item == i);
                }
            }
            // i must advance for every element so it stays equal to the element's index in
            // p_elements.
            ++i;
        }
    }

	private void Start ()
    {
        // comprobación por si algún dato ha sido mal configurado
        if (_availableRoutes.Length <= 0 || _prefabs.Length <= 0 || _numMonsters <= 0 || _spawnTime <= 0)
        {
            enabled = false;
            return;
        }

        var lm = LockManager.Instance;

        // 1ª IMPORTANTE: determinar el número de monstruos a spawnear aquí en Start()
        p_elementNumber = 0;
        // This pass only counts, to size the array. Each prefab is instantiated just to read its
        // PersoConfig, and one without PersoConfig counts as a single element.
        foreach (MonsterShowcasePrefab p in _prefabs)
        {
            GameObject o = Instantiate(p._prefab) as GameObject;
            PersoConfig config = o.GetComponentInChildren<PersoConfig>();
            if (config != null)
            {
                p_elementNumber += config._defaultList.Length;
                p_elementNumber += config._shopList.Length;
            }
            else
            {
                ++p_elementNumber;
            }

            Destroy(o);
        }
        // comprobación si ha habido algún fallo de instanciación...
        if (p_elementNumber == 0)
        {
            enabled = false;
            return;
        }

        p_elements = new Element[p_elementNumber];
        p_elementIndex = 0;
        // Fills in the same order as the count. For example, 2 defaults and 3 shop entries give
        // indices -1, -2, 0, 1, 2.
        foreach (MonsterShowcasePrefab p in _prefabs)
        {
            GameObject o = Instantiate(p._prefab) as GameObject;
            PersoConfig config = o.GetComponentInChildren<PersoConfig>();
            if (config != null)
            {
                for (int i = 0; i < config._defaultList.Length; ++i)
                {
                    Element e = new Element();
                    e._prefab = p._prefab;
                    e._speed = p._speed;
                    e._persoIndex = -(i + 1);
                    e._available = true;

                    p_elements[p_elementIndex++] = e;
                }
                
                for (int i = 0; i < config._shopList.Length; ++i)
                {
                    Element e = new Element();
                    e._prefab = p._prefab;
                    e._speed = p._speed;
                    e._persoIndex = i;
                    e._lockName = config._shopList[i]._lockName;
                    // Locked shop monsters are skipped in Update until MonsterBought sees their
                    // lock above zero.
                    e._available = lm[e._lockName] > 0;

                    if (!e._available)
                        lm.Listen(e._lockName, MonsterBought);

                    p_elements[p_elementIndex++] = e;
                }
            }
            else
            {
                Element e = new Element();
                e._prefab = p._prefab;
                e._speed = p._speed;
                e._persoIndex = 0;
                e._available = true;

                p_elements[p_elementIndex++] = e;
            }

            Destroy(o);
        }

        p_spawnedNumber = 0;
        p_routeIndex = 0;
        // From here p_elementIndex is a position in p_elementShuffle, not in p_elements.
        p_elementIndex = 0;
        p_spawnCounter = 0f;
        p_elementShuffle = CommonUtils.PermutationGenerate(0, p_elementNumber - 1);
	}

    private void Update()
    {
        if (enabled && p_spawnedNumber < _numMonsters)
        {
            // The counter starts at 0, so the first monster spawns on the first frame.
            p_spawnCounter -= Time.deltaTime;
            if (p_spawnCounter <= 0f)
            {
                p_spawnCounter = _spawnTime;

                // At most one full lap of the shuffle. If nothing is available, nothing spawns and
                // the timer still restarts.
                int index = p_elementIndex;
                do
                {
                    Element e = p_elements[p_elementShuffle[p_elementIndex]];
                    p_elementIndex = (p_elementIndex + 1) % p_elementNumber;
                    if (e._available)
                    {
                        Spawn(e);
                        break;
                    }
                } while (p_elementIndex != index);
            }
        }
    }

    private void Spawn(Element e)
    {
        GameObject o = Instantiate(e._prefab) as GameObject;
        PersoConfig config = o.GetComponentInChildren<PersoConfig>();
        if (config != null)
            config.Apply(e._persoIndex);

        // Routes are taken in turn, whichever monster is spawned.
        iTweenPath route = _availableRoutes[p_routeIndex];
        p_routeIndex = (p_routeIndex + 1) % _availableRoutes.Length;
        ++p_spawnedNumber;

        iTween.MoveTo(o, iTween.Hash("path", route.GetPath(),   // array de posiciones por las que pasar
                                     "speed", e._speed,         // velocidad
                                     "orienttopath", true,      // orientar el objeto al path
                                     "looktime", 0,             // tiempo de orientarse al spawnear ¿?
                                     "easetype", iTween.EaseType.linear,
                                     "oncomplete", "TweenFinished",
                                     "oncompletetarget", gameObject,
                                     "oncompleteparams", o));
    }

    /// <summary>
    /// Called by iTween on this object when a monster finishes its route.
    /// </summary>
    private void TweenFinished(GameObject obj)
    {
        Destroy(obj);

        // apuro de contador
        if (p_spawnedNumber == _numMonsters)
            p_spawnCounter = 0f;

        --p_spawnedNumber;
    }
}
