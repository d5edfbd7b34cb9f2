using System;

/// <summary>
/// This class derives from <c>SerializableMArray</c> in order to
/// adapt it to the <c>Int32</c> (<c>System.Int32</c>) data type.
/// </summary>
[Serializable]
public class SerializableIntArray : SerializableMArray<Int32>
{
    /// <summary>
    /// A non-generic subclass, so a field of this type can be serialized.
    /// </summary>
    public SerializableIntArray(params Int32[] i_dimensions) : base(i_dimensions) { }
}
