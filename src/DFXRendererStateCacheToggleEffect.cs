/*
 * Toggles renderers through a RendererStateCache on the target: asking for the configured value
 * applies it through the cache, and any other value restores the cached state.
 */
using UnityEngine;

[AddComponentMenu("Belderen FX/Effects/Renderer/Toggle (with cache)")]
public class DFXRendererStateCacheToggleEffect : DFXToggleConfig<bool>
{
    private RendererStateCache p_stateCache;

    protected override bool OriginalValueGet(out bool o_value)
    {
        bool l_valid = false;
        o_value = false;

        // Valid only when the target has a cache, which is also kept for ValueSet, so ValueSet
        // relies on this having returned true first; the reported original is the opposite of
        // _newValue, e.g. false when _newValue is true.
        if(_transform != null)
        {
            p_stateCache = _transform.GetComponent<RendererStateCache>();
            if(p_stateCache != null)
            {
                o_value = !_newValue;
                l_valid = true;
            }
        }

        return l_valid;
    }

    protected override void ValueSet(bool i_newValue)
    {
        if(i_newValue == _newValue)
        {
            p_stateCache.RendererStateSet(_newValue);
        }
        else
        {
            p_stateCache.RendererStateRestore();
        }
    }
}
