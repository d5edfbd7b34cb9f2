using UnityEngine;

// Controls how the mesh of a perso is applied
public class PersoConfig: MonoBehaviour
{
    // Variables
    public PersoElement[] _defaultList;  // Default reference correspondence
    /// <summary>
    /// Indices run from -_defaultList.Length up to _shopList.Length - 1; negative values select
    /// defaults, as in Apply(int).
    /// </summary>
    public PersoElement[] _shopList;     // Shop reference correspondence
    /// <summary>
    /// Zero or less disables the component in Awake, so no cycling happens and Apply is only called
    /// from outside.
    /// </summary>
    public float _showCadence;           // Cadence that for each element (> 0 to enable cycle)

    // Internal
    private int p_indexMin;         // Min cicle index
    private int p_indexMax;         // Max cicle index
    private int p_index;            // Actual cicle index
    private float p_counter;        // Cadence counter

    // Use this for initialization
    void Awake ()
    {
        // If the cadence is not valid, disable the component
        if(_showCadence <= 0.0f)
            enabled = false;
        else
        {
            // Init cicle indices
            p_indexMin = -_defaultList.Length;
            // With 2 defaults and 3 shop items the cycle visits -2, -1, 0, 1, 2 and then wraps
            // back to -2.
            p_indexMax = _shopList.Length;

            // Init counter
            p_index = p_indexMin;
            // Starts at the first default so the cycle shows every default before any shop item.
            p_counter = 0.0f;

            // Apply initial element
            Apply(p_index);
        }
    }

    // Update is called once per frame
    void Update ()
    {
        // Increment counter
        p_counter += Time.deltaTime;

        // Is it time to change?
        if(p_counter >= _showCadence)
        {
            // Decrement counter (don't set to 0)
            p_counter -= _showCadence;

            // Change
            p_index++;
            // Subtracting rather than zeroing keeps leftover time, so a long frame does not drift
            // the cadence.
            if(p_index >= p_indexMax)
                p_index = p_indexMin;

            // Apply new one
            Apply(p_index);
        }
    }

    // Apply a certain element
    // A negative number applies a default one, other number one from the list
    public void Apply(int i_index)
    {
        // Positive number?
        int index = i_index;
        // Negative indices map to defaults as -1 to 0, -2 to 1, and so on, which keeps 0 free for
        // the first shop item.
        if(index < 0)
        {
            // Default element
            index = -index - 1;
            // Out of range indices on either side are ignored silently and the current visibility
            // is left as is.
            if(index < _defaultList.Length)
                Apply(_defaultList[index]);
        }
        else
        {
            // Shop element
            if(index < _shopList.Length)
                Apply(_shopList[index]);
        }
    }

    // Internal apply method
    void Apply(PersoElement i_perso)
    {
        // Sets all childs as invisible
        CommonUtils.VisibilitySet(gameObject, false);

        // Show the perso indicated
        i_perso.Apply(true);
    }
}
