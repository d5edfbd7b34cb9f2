/*
 * Picks the sliced sprite's name from _names by upgrade level. Levels past the end use the last
 * name, while negative levels, an empty list or a missing sprite leave the sprite unchanged.
 */
using UnityEngine;

public class GuiShopUpgradePics : MonoBehaviour {
public string[] _names;
    
    private UISlicedSprite p_image;
    
    void Awake() {
        p_image = GetComponent<UISlicedSprite>();
    }
    
    public void Set(int i_level) {
        if(_names == null) {
            return;
        }
        if(i_level >= _names.Length) {
            i_level = _names.Length - 1;
        }
        if(i_level >= 0 && p_image) {
            p_image.spriteName = _names[i_level]; 
        }
    }
}
