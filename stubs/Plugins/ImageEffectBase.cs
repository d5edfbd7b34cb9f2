// Replacement for Unity's standard assets image effect base (ImageEffectBase): a behaviour that can be
// enabled and disabled; it draws nothing.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
}
