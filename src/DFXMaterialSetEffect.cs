/*
 * On Play, assigns _newMaterial as the shared material of the renderers on the affected transform.
 */
using UnityEngine;


[AddComponentMenu("Belderen FX/Effects/Renderer/Material Set")]
public class DFXMaterialSetEffect : DFXTransformModifyEffect
{
	public Material _newMaterial = null;
	public bool _recursive = true;

	public override void Play( float i_duration )
	{
		if( _transform != null )
		{
			MaterialSet( _newMaterial );
		}
	}
	
	protected void MaterialSet( Material i_material )
	{
		// Recursive mode also reaches inactive children (the true argument); otherwise only the
		// transform's own renderer changes, if it has one.
		if( _recursive )
		{
			foreach( Renderer comp in _transform.GetComponentsInChildren< Renderer >( true ) )
			{
				comp.sharedMaterial = i_material;
			}
		}
		else if( _transform.renderer != null )
		{
			_transform.renderer.sharedMaterial = i_material;
		}
	}
}
