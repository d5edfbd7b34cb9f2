/*
 * Swaps textures on the UITexture's material: SetProgress sets _MainTex from _bitedFrames and
 * SetCard sets _TopTex from _cards, each by an index that must be in range.
 */
using UnityEngine;

public class PowerupProgress : MonoBehaviour {

    public Texture2D[] _cards;
    public Texture2D[] _bitedFrames;

    private UITexture p_texture;
    private Material p_material;

    public void SetProgress(int i_index)
    {
        p_material.SetTexture("_MainTex", _bitedFrames[i_index]);
    }
    
    public void SetCard(int i_bites)
    {        
        p_material.SetTexture("_TopTex", _cards[i_bites]);
    }

	void Awake ()
    {
        p_texture = GetComponent<UITexture>();
        // Awake must run before either setter, since both write to this cached material.
        p_material = p_texture.material;
	}
}
