/*
 * A base item that finds its CameraPanel, starts disabled, and fills its renderer from a slice of
 * a shared material array, with _requiredMaterials telling callers how long that slice should be.
 */
using UnityEngine;

public class CameraPanelItem : MonoBehaviour
{
	protected CameraPanel p_panel;
	public int _requiredMaterials{
		get{return GetMaterialCount();}
	}
	public CameraPanel _panel{
		get{return p_panel;}
	}
	public virtual void Awake()
	{
		p_panel = GetComponent<CameraPanel>();
		// Only the item itself and its direct parent are searched.
		if( p_panel == null && transform.parent != null ) {
			p_panel = transform.parent.GetComponent<CameraPanel>();
		}
	}
	public virtual void Start()
	{
		enabled = false;
	}
	public virtual void SetMaterial(Material i_material)
	{
		if (renderer != null && i_material != null) {
			renderer.sharedMaterial = i_material;
		}
	}
	public virtual void SetMaterials(Material[] i_materials, int i_index, int i_count)
	{
		bool hasAllMaterials = true;
		if ( renderer != null && i_materials != null ) {
			Material[] mats = new Material[i_count];
			// For example, i_index 2 and i_count 2 copy entries 2 and 3.
			for (int i=0; i<i_count; i++ ) {
				mats[i] = i_materials[i_index+i];
				if (mats[i] == null) hasAllMaterials = false;
			}
			renderer.sharedMaterials = mats;
			// The renderer is shown only if no copied slot is null.
			renderer.enabled = hasAllMaterials;
		}
	}
	protected virtual int GetMaterialCount() {
		int requiredMaterials = 0;
		if (renderer != null) {
			requiredMaterials = renderer.sharedMaterials.Length;
		}
		return requiredMaterials;
	}
}
