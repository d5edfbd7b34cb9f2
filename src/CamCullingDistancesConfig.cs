/*
 * Builds a 32-entry table of cull distances, one per layer, from the configured masks. Awake
 * assigns it and the spherical flag to the main camera once, and Start then disables the
 * component.
 */
using UnityEngine;

[System.Serializable]
public class CamCullingLayerItem {
	public LayerMask _layers;
	public float _cullValue;
}

public class CamCullingDistancesConfig : MonoBehaviour
{
	public CamCullingLayerItem[] _config;
	public bool _sphericalCulling;

	private void Awake() {
		float[] cullingStates = new float[32];
		foreach (CamCullingLayerItem item in _config) {
			int layerMask = item._layers.value;
			// Empty masks and non-positive distances are skipped, and their layers stay 0, which
			// Unity treats as the far clip plane.
			if (layerMask != 0 && item._cullValue > 0) {
				int i = 0;
                int bitIter = 1;
				while (i < 32) {
					// Bit i stands for layer i, so mask 0b1010 sets layers 1 and 3. A later item
					// overwrites an earlier one on shared layers.
					if ((layerMask & bitIter) != 0) {
						cullingStates[i] = item._cullValue;
					}
                    ++i;
                    bitIter = bitIter << 1;
				}
			}
		}

		Camera.main.layerCullDistances = cullingStates;
		Camera.main.layerCullSpherical = _sphericalCulling;
	}

	private void Start() {
		this.enabled = false;
	}
}
