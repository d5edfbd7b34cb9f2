using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Internal;

/// <summary>
/// 
/// This script provides a simple way to modify the renderer state
/// of a hierarchy of lots of gameobject's renderers. It does this
/// iteratively, something that may be useful in lower end hardware.
/// 
/// This component implies that the Game Object exposing it is the 
/// root container of the hierarchy which will be affected by it.
/// 
/// Example:
/// 
/// J has Renderers: 
///     -----------------------
///     * part-1.reg [false]		-->	x
///     * part-2.reg [true ]      	-->	1
///     * part-3.reg [true ]      	-->	2
///     * part-4.reg [false]		-->	x
///     * part-5.reg [false]		-->	x
///     Cache Config: S0={x,1,2,x,x}->S1={x,x,x,x,x}->S2={x,x,x,x,x}
///     
/// R has Renderers: 
///     -----------------------
///     * part-1.reg [true]      	-->	1
///     * part-2.reg [true]      	-->	2
///     * part-3.reg [false]     	-->	x
///     * part-4.reg [false]     	-->	x
///     * part-5.reg [true]      	-->	3
///     * part-6.reg [false]     	-->	x
///  	Cache Config: S0={1,2,x,x,3,x}->S1={1,2,x,x,3,x}->S2={x,x,x,x,x}
///      
/// K has Renderers: 
///     -----------------------
///     * part-1.reg [true ]      	-->	1
///     * part-2.reg [false]     	-->	x
///     * part-3.reg [false]		-->	x
///     * part-4.reg [true ]     	-->	2
///     * part-5.reg [true ]     	-->	3
///     * part-6.reg [false]		-->	x
///     * part-3.reg [true ]     	-->	4
///     Cache Config: S0={1,x,x,2,3,x}->S1={1,x,x,2,x,x}->S2={x,x,x,x,x}
/// P has Renderers: NONE!
/// </summary>
public class RendererStateCache : MonoBehaviour
{
    /// <summary>
    /// p_count and the array order are fixed at Awake. Every cached snapshot is indexed the same
    /// way as p_rList.
    /// </summary>
    private int p_count; 
    private Renderer[] p_rList;
    /// <summary>
    /// Each set pushes one snapshot and each restore pops one, so the calls nest. Disabling twice
    /// needs two restores to get back.
    /// </summary>
    private Stack<bool[]> p_stateCache = new Stack<bool[]>();

    /// <summary>
    /// The list includes renderers on inactive children. Renderers added to the hierarchy after
    /// Awake are never managed.
    /// </summary>
    private void Awake()
    {
        // Get the list of related renderers
        p_rList = GetComponentsInChildren<Renderer>(true);

        // Keep renderer list count to an easier and faster access
        p_count = p_rList.Length;

        // Ensure that this script will not be executed at runtime
        enabled = false;
    }
	
    /// <summary>
    /// Set the renderer state of all managed renderers
    /// </summary>
    public void RendererStateSet(bool i_state)
    {
        // Insert state config into cache
        Cache();

        // Perform the state config
        foreach(Renderer r in p_rList)
        {
            r.enabled = i_state;
        }
    }

    /// <summary>
    /// Disable the renderer state of all managed renderers
    /// </summary>
    public void RendererStateDisable()
    {
        RendererStateSet(false);
    }

    /// <summary>
    /// Enable the renderer state of all managed renderers
    /// </summary>
    public void RendererStateEnable()
    {
        RendererStateSet(true);
    }

    /// <summary>
    /// Restore the last cached state
    /// </summary>
    public void RendererStateRestore()
    {
        // Restoring with an empty cache does nothing.
        if (p_stateCache.Count > 0)
        {
            bool[] state = p_stateCache.Pop();
            for (int i = 0; i < p_count; i++)
            {
                // The snapshot length always equals p_count, because the list never changes after
                // Awake.
                p_rList[i].enabled = state[i];
            }
        }
    }
	
    /// <summary>
    /// Insert the current renderers state in cache.
    /// </summary>
    private void Cache()
    {
        // The snapshot is taken before the new state is applied, so a restore returns the state
        // that held before the change.
        bool[] state = new bool[p_count];

        for (int i = 0; i < p_count; i++)
            state[i] = p_rList[i].enabled;

        p_stateCache.Push(state);
    }
}
