using UnityEngine;
using System;

// Defines mapping between a renderer and its material
[System.Serializable]
public class RendererMaterialRelation
{
    // Variables
    public Renderer _renderer;              // The renderer
    /// <summary>
    /// Written as sharedMaterial, so the change applies to the shared material slot rather than a
    /// per-instance copy.
    /// </summary>
    public Material _material;              // The material that will replace the current material
    /// <summary>
    /// Not read by Apply.
    /// </summary>
    public int _atlasIndex = -1;            // If the material is shared, the index into the material list (invalid if -1)

    // Apply this relation
    public void Apply(bool i_rendererEnable)
    {
        // Do it
        _renderer.sharedMaterial = _material;

        // Enable the renderer if disabled (if enable == true)
        if(i_rendererEnable)
            _renderer.enabled = true;
    }
}
