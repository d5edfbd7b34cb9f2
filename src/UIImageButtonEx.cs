/*
 * Extends the image button so that disabling it shows disabledSprite on the target, resized
 * pixel-perfect.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Image Button Ex")]
public class UIImageButtonEx : UIImageButton
{
    public string disabledSprite;

    private Collider mCollider;

    void OnDisable ()
    {
        if (target != null)
        {
            target.spriteName = disabledSprite;
            target.MakePixelPerfect();
        }
    }
}
