/*
 * A clickable panel item that stays hidden and inert until its panel's show effect stops, then
 * swaps between an off and an on material while the mouse is held over it, and raises _onClicked
 * when the button is released over it. When the panel's hide effect starts, it hides and disables
 * itself again.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Renderer))]
[RequireComponent(typeof(Collider))]

public class CameraPanelButton : CameraPanelItem
{
	public event Action _onClicked;
	private bool p_pressed;
	private Material p_offMaterial;
	private Material p_onMaterial;

	public override void Start ()
	{
		if (p_panel != null) {
			p_panel._showEffect._onStopCallback += PanelShowEnd;
			p_panel._hideEffect._onStartCallback += PanelHideStart;
		}
		// Stays hidden, untappable and without Update until PanelShowEnd turns it on.
		renderer.enabled = false;
		collider.enabled = false;
		enabled = false;
	}

	public virtual void Update()
	{
		// A click needs both the press and the release to land on the collider bounds.
		if( Input.GetMouseButtonDown(0) && TapCheck() ) {
			p_pressed = true;
			renderer.sharedMaterial = p_onMaterial;
			// With no material set for the state, the renderer is hidden rather than drawn without
			// one.
			renderer.enabled = renderer.sharedMaterial != null;
		}
		if (Input.GetMouseButtonUp(0) && p_pressed) {
			p_pressed = false;
			renderer.sharedMaterial = p_offMaterial;
			renderer.enabled = renderer.sharedMaterial != null;
			if( TapCheck() ) {
				Clicked();
			}
		}
	}

	public override void SetMaterial(Material i_material)
	{
		p_offMaterial = i_material;
	}

	public override void SetMaterials (Material[] i_materials, int i_index, int i_length)
	{
		if( i_materials != null ) {
			if( i_length > 0 ) {
				// The slice is read as off at i_index and on at i_index+1; with i_length 1 only
				// the off material is set.
				p_offMaterial = i_materials[i_index];
			}
			if( i_length > 1 ) {
				p_onMaterial = i_materials[i_index+1];
			}
		}
	}

	protected override int GetMaterialCount()
	{
		return 2;
	}

	protected virtual void PanelShowEnd(DFXSequence i_seq)
	{
		p_pressed = false;
		renderer.sharedMaterial = p_offMaterial;
		renderer.enabled = renderer.sharedMaterial != null;
		collider.enabled = true;
		enabled = true;
	}
	protected virtual void PanelHideStart(DFXSequence i_seq)
	{
		p_pressed = false;
		renderer.enabled = false;
		collider.enabled = false;
		enabled = false;
	}
	private bool TapCheck()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// The ray is tested against the axis-aligned bounds box, not the collider's exact shape.
		return collider.bounds.IntersectRay(ray);
	}
	protected virtual void Clicked()
	{
		if (_onClicked != null)
			_onClicked();
	}
}
