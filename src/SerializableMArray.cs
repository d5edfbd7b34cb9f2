using System;
using UnityEngine;

/// <summary>
/// The <c>SerializableMArray</c> class is a multiple-dimension array
/// data container that can be serializable in Unity clients. 
/// </summary>
/// <remarks>
/// <para>
/// This class supports a limited number of dimensions which is provided 
/// in construction. The user cannot resize the internal data container.
/// </para>
/// <para>
/// USE case: Unity editor data container customization.
/// </para>
/// </remarks>
/// <typeparam name="T">Any data type</typeparam>
[Serializable]
public class SerializableMArray<T>
{
    #region Data Container
    /// <summary>
    /// Both fields are null when any dimension given to the constructor was non-positive, and Rank
    /// is then 0.
    /// </summary>
    [SerializeField] [HideInInspector] protected Int32[]      p_dimensions;
    [SerializeField] [HideInInspector] protected T[]    p_array;
    #endregion

    #region Interface
    /// <summary>
    /// Ctor
    /// </summary>
    /// <param name="i_dimensions">total capacity per dimension</param>
    public SerializableMArray(params Int32[] i_dimensions)
    {
        // Int64 holds products that exceed Int32. For example, 50000 x 50000 = 2.5e9.
        Int64 size   = 1;
        
        foreach(Int32 i in i_dimensions)
        {
            // One non-positive dimension empties the whole container. With no dimensions at all,
            // size stays 1: Rank is 0 and one element is reached with no indices.
            if (i <= 0)
            {
                Debug.LogWarning("SerializableMArray: A dimension is not greater than 0");
                size = 0;
                break;
            }

            size *= i;
        }

        if (size == 0)
        {
            p_dimensions = null;
            p_array      = null;
        }
        else
        {
            // Cloned so that later changes to the caller's array don't alter the shape.
            p_dimensions = (Int32[])i_dimensions.Clone();
            p_array      = new T[size];

            for (Int32 i = 0; i < size; i++)
                p_array[i] = default(T);
        }
    }

    /// <summary>
	/// Gets the rank (total number of dimensions) of the Array.
	/// </summary>
    public Int32 Rank
    {
        get
        {
            return (p_dimensions == null ? 0 : p_dimensions.Length);
        }
    }

    /// <summary>
    /// Gets a 32-bit integer that represents the number of elements 
    /// in the specified dimension of the current array.
    /// </summary>
    /// <param name="i_dimension">A zero-based dimension of the array whose length needs to be determined</param>
    /// <returns>
    /// An integer value (32-bit) that represents the number of elements in the specified dimension.
    /// Values less than 0 will be returned when invalid dimensions are given or if the object has no valid dimension.
    /// </returns>
    public Int32 GetLength(Int32 i_dimension)
    {
        // Also returns -1 for every dimension when Rank is 0.
        if (i_dimension < 0 || i_dimension >= Rank)
            return -1;

        return p_dimensions[i_dimension];
    }
    #endregion

    #region Index accessors
    /// <summary>
    /// Gets or sets the value at the specified position in the current SerializableMArray.
    /// </summary>
    /// <param name="i_indices">The indices where the value is located</param>
    public T this[params Int32[] i_indices]
    {
        get
        {
            Int64 index = GetIndex(i_indices);

            // An out-of-range read returns default(T) and an out-of-range write is ignored, so a
            // miss looks like a stored default.
            return (index < 0 ? default(T) : p_array[index]);
        }

        set
        {
            Int64 index = GetIndex(i_indices);

            if (index >= 0)
                p_array[index] = value;
        }
    }

    /// <summary>
    /// The first index varies fastest. With dimensions {3,4}, the indices [2,1] map to 2 + 1*3 = 5.
    /// </summary>
    private Int64 GetIndex(params Int32[] i_indices)
    {
        Int32 rank  = Rank;
        Int64 index = 0;
        Int64 inc   = 1;

        // A wrong number of indices gives -1, and so does any index list on an empty container.
        if (i_indices.Length != rank || p_array == null)
            return -1;

        for(Int32 i = 0; i < rank; i++)
        {
            Int32 idx  = i_indices[i];
            Int32 size = p_dimensions[i];

            if (idx < 0 || idx >= size)
                return -1;

            index += idx * inc;
            inc   *= size;
        }

        return index;
    }
    #endregion
}
