/*
 * Gathers the CameraPanelItem children, inactive ones included, and hands them materials. An input
 * array is split across the items according to how many each requires, and the required total is
 * summed on first read and cached. Start hides the panel's game object and disables the component.
 */
using UnityEngine;

public class CameraPanel : MonoBehaviour {
	public DFXSequence _showEffect;
	public DFXSequence _hideEffect;

    private CameraPanelItem[] p_items;
    /// <summary>
    /// -1 marks the sum as not yet computed.
    /// </summary>
    private int p_requiredMaterials = -1;

	public int _requiredMaterials {
		get {
			if (p_requiredMaterials < 0) {
				p_requiredMaterials = 0;
				foreach (CameraPanelItem item in p_items) {
					p_requiredMaterials += item._requiredMaterials;
				}
			}
			return p_requiredMaterials;
		}
	}

	public void Awake() {
		p_items = GetComponentsInChildren<CameraPanelItem>(true);
	}

	public void Start() {
		CommonUtils.ActiveStateSet(gameObject, false, false);
		this.enabled = false;
	}

	public void SetMaterial(Material i_material) {
		// A single material goes only to the first item.
		if (i_material != null && p_items.Length > 0) {
			p_items[0].SetMaterial(i_material);
		}
	}

	public void SetMaterials(Material[] i_materials) {
		if (i_materials != null) {
			int index = 0;
			int inputLength = i_materials.Length;
			foreach (CameraPanelItem item in p_items) {
				int requiredMaterials = item._requiredMaterials;
				// Each item gets min(remaining, required) materials. For example, items needing 2
				// and 3 with 4 inputs receive indices 0–1 and 2–3; items needing 0 are skipped.
				if (requiredMaterials > 0 && index < inputLength) {
					int newLength = inputLength - index;
					newLength = (newLength > requiredMaterials) ? requiredMaterials : newLength;
					item.SetMaterials(i_materials, index, newLength);
					index += newLength;
				}
			}
		}
	}
}
