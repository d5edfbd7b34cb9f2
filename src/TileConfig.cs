/*
 * Spawns a tile prefab under a parent at a local position, turned about Y in quarter turns.
 * Returns null when no prefab is set.
 */
using System;
using UnityEngine;

[Serializable]
public class TileConfig
{
    public GameObject _prefab;
    public TileRotation _rotation;
    public Color _editorColor = new Color(0f, 0f, 0f, 0f);

    public GameObject InstanceCreate(Transform i_parent, Vector3 i_position)
    {
        GameObject go = null;

        if (_prefab != null)
        {
            go = UnityEngine.Object.Instantiate(_prefab) as GameObject;

            if (i_parent != null)
            {
                go.transform.parent = i_parent;
            }

            go.transform.localPosition = i_position;
            // An enum value of 3 gives 270 degrees.
            go.transform.localEulerAngles = new Vector3(0, (int)_rotation * 90, 0);
        }

        return go;
    }
}
