using UnityEngine;

/**
 * Label que se reajusta solo cuando detecta que se están cortando las palabras. Utilizar el metodo forceUpdate
 * un frame después de cambiarle el texto
 */
[RequireComponent(typeof(UILabel))]
public class UILabelAutoShrink : MonoBehaviour
{
    private UILabel p_label;
    private int p_lineWidth;

	// Use this for initialization
	void Awake ()
    {
        p_label = GetComponent<UILabel>();
        // The configured width becomes the target that Update fits the text into.
        p_lineWidth = p_label.lineWidth;
        p_label.lineWidth = 0; // desactivamos el lineWidth del texto para poder obtener su ancho real
	}
	
	// Update is called once per frame
	void Update ()
    {
        var localScale = p_label.cachedTransform.localScale;
        // Only x is shrunk, never above y. For example, width 200 and text 250 wide at scale 1
        // give x 0.8.
        float scale = Mathf.Clamp01(p_lineWidth / (p_label.relativeSize.x * localScale.y));
        scale *= localScale.y;
        if (scale != localScale.x)
        {
            localScale.x = scale;
            p_label.cachedTransform.localScale = localScale;
        }
    }
}
