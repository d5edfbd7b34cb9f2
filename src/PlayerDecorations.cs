/*
 * Switches the decoration renderers together; the component turns itself off at Start because it
 * needs no updates.
 */
using UnityEngine;

public class PlayerDecorations : MonoBehaviour
{

    public Renderer[] _decorations;

	void Start()
    {
        enabled = false;
	}

    public void VisibleStateSet(bool i_value)
    {
        foreach (Renderer renderer in _decorations)
        {
            renderer.enabled = i_value;
        }
    }
}
