using UnityEngine;

/// <summary>
/// This simple script helps to test the SerializableMArray class.
/// </summary>
public class SerializableMArrayTest : MonoBehaviour
{
    /// <summary>
    /// Public, so Unity serializes and shows this array on the component; the callbacks are empty.
    /// </summary>
    public SerializableIntArray intArray;

    /// Start is called on the frame when a script is enabled just before any of the Update methods is called the first time.
    void Start()
    {
    }

    /// Update is called every frame, if the MonoBehaviour is enabled. 
    void Update()
    {

    }
}
