using UnityEngine;
using System;

// Defines a perso mesh data
[System.Serializable]
public class PersoElement
{
    // Variables
    public string _lockName;                            // If it's lockable, this is the associated lock's name
    /// <summary>
    /// Every relation is applied in order; an empty array only hides the children and plays the
    /// effect.
    /// </summary>
    public RendererMaterialRelation[] _config;          // Actual renderer/material list
    /// <summary>
    /// Played on every Apply, including each step of a PersoConfig cycle.
    /// </summary>
    public DFXSequence _applyEffect;                    // Effect to be triggered when applied

    // Apply this perso
    public void Apply(bool i_rendererEnable)
    {
        // Apply the renderer/material configuration
        foreach(RendererMaterialRelation rendMtr in _config)
            rendMtr.Apply(i_rendererEnable);

        // Effect?
        if(_applyEffect != null)
            _applyEffect.Play();
    }
}
