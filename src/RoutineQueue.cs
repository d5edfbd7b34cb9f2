using System.Collections;
using UnityEngine;

/// <summary>
/// This script extends the MonoBehaviour class capacity
/// introducing a routine table. Routines will be called
/// one by one if they are added by any class WITH CURRENT
/// MONOBEHAVIOUR INHERITED!
/// </summary>
public class RoutineQueue : MonoBehaviour
{
    #region Routine Table
    /// <summary>
    /// A table to keep a single routine table.
    /// </summary>
    private Queue p_routines = new Queue();
    #endregion

    #region Running Routine *property*
    /// <summary>
    /// Property to keep a reference to the routine in execution
    /// AND as a flag to detect the routine processing
    /// </summary>
    public Coroutine _routine { get; private set; }
    #endregion

    #region Ctor
    public RoutineQueue() : base()
    {
        _routine = null;
    }
    #endregion

    #region *Interface* Reset
    /// <summary>
    /// Stop all running coroutines! Disclaimer: This is really an "SHUT-IT-DOWN"
    /// and won't work if the object is disabled/deleted/etc...
    /// </summary>
    public void Reset()
    {
        // Stop Unity MonoBehavior Coroutine
        StopAllCoroutines();

        // Ensure the flag is capable to "enqueue" new routines from outside
        _routine = null;

        // Clear up any existing routine in queue
        p_routines.Clear();
    }
    #endregion

    #region *Interface* RoutineAdd
    /// <summary>
    /// Add a routine to this instance queue (FIFO)
    /// </summary>
    /// <param name="i_routine">The routine to be added</param>
    public void RoutineAdd(IEnumerator i_routine)
    {
        // The routine is enqueued before the check, so a newly started manager finds it on its
        // first pass.
        p_routines.Enqueue(i_routine);

        // Begin task if not running...
        if (_routine == null)
            _routine = StartCoroutine(RoutineManager());
    }
    #endregion

    #region *Coroutine* RoutineManager
    private IEnumerator RoutineManager()
    {
        // Count is read on every pass, so routines added while another is running still run in
        // order.
        while (p_routines.Count > 0)
        {
            // Each routine must finish before the next one is dequeued.
            yield return StartCoroutine((IEnumerator)p_routines.Dequeue());
        }

        // Cleared only once the queue is empty, so the next RoutineAdd starts a new manager.
        _routine = null;
    }
    #endregion
}
