using System.Collections.Generic;
using UnityEngine;

// Singleton class that rules perso creation and placing
public class PersoManager: Singleton<PersoManager>
{
    // Variables
    public GameObject[] _prefabList;     // A list of prefably (usually characters) managed by this object

    // Data
    Dictionary<GameObject, PrefabPersoRelation> p_table;    // This dictionary controls the perso indexing

    // Use this for initialization
    void Start()
    {
        // No update needed
        enabled = false;
    }

    // If you need to reset the persos on level ...
    public void LevelInit()
    {
        // Make sure that the dictionary is valid
        Init();

        // Level init all relations
        foreach(PrefabPersoRelation relation in p_table.Values)
            relation.LevelInit();
    }

    // Increment the number of persos available for a certain prefab
    public void AvailableAdd(GameObject i_prefab, int i_number)
    {
        // Make sure that the dictionary is valid
        Init();

        // If the prefab is managed by this object
        if(p_table.ContainsKey(i_prefab))
            p_table[i_prefab].AvailableAdd(i_number);
    }

    // Instantiate an object (will apply a perso if available)
    public GameObject InstanceCreate(GameObject i_prefab)
    {
        // Make sure that the dictionary is valid
        Init();

        // Prefabs not listed in _prefabList are instantiated plainly, with no perso applied.
        GameObject go;

        // If the prefab is managed by this object
        if(p_table.ContainsKey(i_prefab))
            go = p_table[i_prefab].InstanceCreate();
        else
            go = GameObject.Instantiate(i_prefab) as GameObject;

        // Return result
        return go;
    }

    // Initialize the needed data
    void Init()
    {
        // Create dictionary?
        if(p_table == null)
        {
            // Create and put all prefabs into it
            p_table = new Dictionary<GameObject, PrefabPersoRelation>();
            // Built lazily on first use from any public method, so calls before Start still work.
            // Duplicate prefabs in the list are kept once.
            foreach(GameObject pref in _prefabList)
                if(!p_table.ContainsKey(pref))
                    p_table.Add(pref, new PrefabPersoRelation(pref));
        }
    }
}
