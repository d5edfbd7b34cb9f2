using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Controls the persos of a single prefab
public class PrefabPersoRelation
{
    // Data
    private GameObject p_prefab;                // The prefab that is being managed
    /// <summary>
    /// Holds shop indices whose lock value is above zero, packed at the front; only the first
    /// p_shopPersoNumber entries are valid.
    /// </summary>
    private int[] p_shopPersoIndex;             // Each mesh from the shop that can be applied (is unlocked) will be stored here (each time a new mesh is purchased, it rebuilds itself)
    private int p_shopPersoNumber;              // Number of available shop meshes
    private int p_defaultPersoNumber;           // Number of default meshes
    /// <summary>
    /// Boxed ints in the same encoding as PersoConfig.Apply: 0 and up for shop items, negative for
    /// defaults.
    /// </summary>
    private ArrayList p_persoList;              // List of available meshes (already initialized, so only iteration is needed)
    private int p_persoNumber;                  // Number of available meshes
    private int p_persoIndex;                   // Current available mesh
    /// <summary>
    /// Each refill adds one more slot than the last, so every new permutation mixes one more
    /// default pick in with the shop items.
    /// </summary>
    private int p_nExtra;                       // Number of reorders
    private bool p_hasPerso;                    // Does this prefab have any perso (if not, it must be skipped)

    // Poper constructor
    public PrefabPersoRelation(GameObject i_prefab)
    {
        // Lock manager
        LockManager lkMngr = LockManager.Instance;

        // Int vars
        int i, j;   // Iterator
        
        // Has perso?
        p_hasPerso = false;

        // Prefab ref
        p_prefab = i_prefab;

        // Instantiate the prefab to see what it has
        PersoConfig persoCfg = null;
        p_shopPersoIndex = null;
        p_shopPersoNumber = 0;
        p_defaultPersoNumber = 0;
        p_persoList = new ArrayList();
        p_persoNumber = 0;
        p_persoIndex = 0;
        p_nExtra = 0;
        if(p_prefab != null)
        {
            // Instance and find persoconfig
            GameObject go = GameObject.Instantiate(p_prefab) as GameObject;
            // A temporary instance is made only to read the lists and lock names, then destroyed;
            // unlock state is read once, at construction.
            persoCfg = go.GetComponentInChildren<PersoConfig>();
            if(persoCfg != null)
            {
                // Save the number of default meshes
                p_defaultPersoNumber = persoCfg._defaultList.Length;

                // Generate indexing into shop array (only unlocked ones)
                p_shopPersoIndex = new int[persoCfg._shopList.Length];
                // With locks open on shop items 0 and 2 of three, the packed array starts 0, 2 and
                // p_shopPersoNumber is 2.
                for(i = 0, j = persoCfg._shopList.Length; i < j; i++)
                    if(lkMngr[persoCfg._shopList[i]._lockName] > 0)
                        p_shopPersoIndex[p_shopPersoNumber++] = i;
                
                // Has perso?
                p_hasPerso = p_defaultPersoNumber + p_shopPersoNumber > 0;
            }
            
            // Destroy the instance
            GameObject.Destroy(go);
        }
    }

    // Initialize the prefab (level changed)
    public void LevelInit()
    {
        // Nothing done yet
        p_nExtra = 0;
        // Clears the sequence so the next AvailableAdd builds fresh permutations for the new
        // level.
        p_persoIndex = 0;
        p_persoNumber = 0;
        p_persoList.Clear();
    }

    // Increments the number of available persos
    public void AvailableAdd(int i_number)
    {
        // Has to have perso
        if(p_hasPerso)
        {
            // Requested counts add up until LevelInit; the list is refilled only as much as needed
            // to cover them.
            p_persoNumber += i_number;
            while(p_persoNumber > p_persoList.Count)
            {
                // Permutations cover 0 to p_shopPersoNumber + p_nExtra - 1, so values at or above
                // p_shopPersoNumber become random defaults (and are skipped when there are none).
                p_nExtra++;  // extra increment on number of persos

                // Generate random permutation of N items
                int[] p = CommonUtils.PermutationGenerate(0, p_shopPersoNumber + p_nExtra - 1);

                int r;

                // Add them to the control list
                // If p[i] < p_shopPersoNumber then it's a shop item
                // else it's a default item (must be registered)
                foreach(int i in p)
                    if(i < p_shopPersoNumber)
                        p_persoList.Add(p_shopPersoIndex[i]);
                    else if(p_defaultPersoNumber > 0)
                    {
                        // Default picks are drawn independently, so the same default can repeat,
                        // unlike shop items within one permutation.
                        r = UnityEngine.Random.Range(0, p_defaultPersoNumber);
                        // Encodes default r as -(r + 1), so default 0 becomes -1, matching what
                        // PersoConfig.Apply decodes.
                        r = -(r + 1);
                        p_persoList.Add(r);
                    }
            }
        }
    }

    // Instance a perso
    public GameObject InstanceCreate()
    {
        // This function will create and eventually apply the perso

        // Create
        GameObject go = GameObject.Instantiate(p_prefab) as GameObject;

        // Apply perso if it has (uses it)
        if(p_hasPerso)
        {
            // Find next available perso and use it
            int index = (int)p_persoList[p_persoIndex];
            // Needs a PersoConfig on the prefab, which p_hasPerso already checked when this
            // relation was built.
            go.GetComponentInChildren<PersoConfig>().Apply(index);

            // Increment perso index
            p_persoIndex++;
            // Wraps within the requested count, not the whole list, so instances reuse the first
            // p_persoNumber entries.
            if(p_persoIndex >= p_persoNumber)
                p_persoIndex = 0;
        }

        // Return game object
        return go;
    }
}
