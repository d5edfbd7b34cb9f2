/*
 * Each frame, keeps the scrolling camera's target in the first height band whose range holds its y
 * position, and copies that band's height and viewport offsets onto the target's
 * CameraTargetAttributes. A band stays chosen until the target leaves it.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CameraOffsetConfig
{
	public float _yMin;
	public float _yMax;
	public float _heightOffset;
	public float _viewportOffset;
}

public class CameraOffsetManager : MonoBehaviour
{
	public CameraOffsetConfig[] _frontiers;
	CameraScrolling p_camScrolling;
	CameraOffsetConfig p_currentConfig;

	public void Start()
	{
		p_camScrolling = FindObjectOfType(typeof(CameraScrolling)) as CameraScrolling;
		// Disabling here keeps LateUpdate from running with no camera or no bands.
		if (p_camScrolling == null || _frontiers == null || _frontiers.Length < 1)
		{
			enabled = false;
		}
	}
	
	public void LateUpdate()
	{
		Transform t_target = p_camScrolling.GetTarget();
		if (t_target != null)
		{
			float t_yPosition;
			CameraTargetAttributes t_camAttributes = t_target.GetComponent<CameraTargetAttributes>();
			if (t_camAttributes != null)
			{
				t_yPosition = t_target.position.y;
				if (p_currentConfig != null)
				{
					// Ranges are half-open, so with 0..10, y = 10 falls outside.
					if( t_yPosition < p_currentConfig._yMin || t_yPosition >= p_currentConfig._yMax )
					{
						// `t_target` is not into the current camera offset config bounds
						p_currentConfig = null;
					}
				}
				if (p_currentConfig == null)
				{
					//must update current config
					foreach (CameraOffsetConfig t_offsetConfig in _frontiers)
					{
						// The first match in array order wins; with none, the search repeats next
						// frame.
						if ( t_offsetConfig._yMin <= t_yPosition && t_yPosition < t_offsetConfig._yMax )
						{
							p_currentConfig = t_offsetConfig;
							// Offsets are written only when a band is newly chosen.
							t_camAttributes.heightOffset = t_offsetConfig._heightOffset;
							t_camAttributes.viewportOffset = t_offsetConfig._viewportOffset;
							break;
						}
					}
				}
			}
		}
	}
}
