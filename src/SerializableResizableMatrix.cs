using System;
using UnityEngine;


/// <summary>
/// The <c>SerializableResizableMatrix</c> class is a two-dimensions array
/// data container that can be serializable in Unity clients. 
/// </summary>
/// <remarks>
/// <para>
/// The user can re-size the internal data container.
/// </para>
/// <para>
/// USE case: Unity editor narrow data container customization.
/// </para>
/// </remarks>
/// <typeparam name="T">Any data type</typeparam> 
[Serializable]
public class SerializableResizableMatrix<T>
{
    #region Data Container
    /// <summary>
    /// Width
    /// </summary>
    [SerializeField] [HideInInspector] private Int32 p_width;

    /// <summary>
    /// Height
    /// </summary>
    [SerializeField] [HideInInspector] private Int32 p_height;

    /// <summary>
    /// Matrix content in row-major array representation
    /// </summary>
    [SerializeField] [HideInInspector] private T[] p_array;
    #endregion

    #region Property Accessors
    /// <summary>
    /// The width of the matrix
    /// </summary>
    public Int32 _width
    {
        get
        {
            return p_width;
        }
        set
        {
            // Negative or unchanged sizes are ignored. Each setter rebuilds one dimension, so
            // Rebuild sees only one size change per call.
            if (value >= 0 && p_width != value)
            {
                Rebuild(value, p_height);
            }
        }
    }

    /// <summary>
    /// The height of the matrix
    /// </summary>
    public Int32 _height
    {
        get
        {
            return p_height;
        }
        set
        {
            if (value >= 0 && p_height != value)
            {
                Rebuild(p_width, value);
            }
        }
    }
    #endregion

    #region Index accessors
    /// <summary>
    /// Gets or sets the value at the specified position in the current SerializableResizableMatrix.
    /// </summary>
    /// <param name="i">The indices horizontally where the value is located</param>
    /// <param name="j">The indices vertically where the value is located</param>
    public T this[Int32 i, Int32 j]
    {
        get
        {
            if (i < 0 || i >= p_width || j < 0 || j >= p_height)
                return default(T);

            // Row-major order: with width 4, element (1,2) is at 2*4 + 1 = 9.
            return p_array[j * p_width + i];
        }

        set
        {
            if (i < 0 || i >= p_width || j < 0 || j >= p_height)
                return;

            p_array[j * p_width + i] = value;
        }
    }
    #endregion

    #region Array Rebuild
    /// <summary>
    /// Perform a size/content rebuild for the matrix in array representation
    /// </summary>
    private void Rebuild(Int32 w, Int32 h)
    {
        // A zero in either size drops all content, while the other size is still stored. Growing
        // back yields only default values.
        if (h == 0 || w == 0)
        {
            p_array = null;
        }
        else if (p_array == null)
        {
            p_array = new T[w * h];
        }
        else if (h != p_height)
        {
            // Only the height differs here. Rows are contiguous blocks, so resizing keeps existing
            // rows, and added rows hold default(T).
            Array.Resize<T>(ref p_array, w * h);
        }
        else if (w > p_width)
        {
            // Resize array to the final length
            Array.Resize<T>(ref p_array, w * h);

            // Shift content to new position (this exploits shifts capacity)
            for (Int32 j = p_height - 1; j > 0; j--)
            {
                for (Int32 i = p_width - 1; i >= 0; i--)
                {
                    // Rows are walked bottom-up and right-to-left because every element moves to a
                    // higher index. Row 0 is already in place. When width grows 2→3, element (1,1)
                    // moves from 3 to 4.
                    p_array[j * w + i] = p_array[j * p_width + i];
                }
            }

            // Clear new blocks from old content
            for (Int32 j = 0; j < p_height; j++)
            {
                // The new columns still hold stale values from the old rows, so they must be
                // cleared.
                for (Int32 i = p_width; i < w; i++)
                {
                    p_array[j * w + i] = default(T);
                }
            }
        }
        else
        {
            // Keep first row, shift remaining rows to their new position before shrinking.
            for (Int32 j = 1; j < p_height; j++)
            {
                for (Int32 i = 0; i < w; i++)
                {
                    p_array[j * w + i] = p_array[j * p_width + i];
                }
            }

            // Resizing happens after the shift, so the kept data already fills the first w*h
            // slots. When width shrinks 3→2, element (0,1) moves from 3 to 2.
            Array.Resize<T>(ref p_array, w * h);
        }

        // Updated last because the shift loops read the old sizes.
        p_width  = w;
        p_height = h;
    }
    #endregion
}
