/*
 * Slides a grid found under the parent between two Y heights using a spring component; the grid is
 * switched on when shown, and OnHideEnded switches it off only if it is still hidden.
 */
using UnityEngine;

public class GuiGridUnfoldBtn : MonoBehaviour 
{
	public float _gridShownY;
	public float _gridHidenY;

	private UIGrid p_grid;
	private GuiSpringPosition p_springPosition;
	private Vector3 p_initialPos;
	private bool p_shown;

	private void Awake()
	{
		p_grid = transform.parent.GetComponentInChildren<UIGrid>();
		p_springPosition = transform.parent.GetComponentInChildren<GuiSpringPosition>();
		p_initialPos = p_springPosition.target;
		p_initialPos.y = _gridHidenY;
		p_shown = false;
		p_springPosition.enabled = false;
		NGUITools.SetActive(p_grid.gameObject, false);
	}

	private void OnEnable()
	{
		p_shown = false;
		p_springPosition.enabled = false;
		p_springPosition.target.y = _gridHidenY;
		// Snaps to the hidden height without animating.
		p_springPosition.SetPos(p_springPosition.target);
	}

	private void OnClick()
	{
		// Clicks are ignored while the spring is enabled, so p_shown and the spring target cannot
		// change mid-move.
		if(p_springPosition.enabled)
		{
			return;
		}

		p_springPosition.target.y = p_shown ? _gridHidenY : _gridShownY;
		p_shown = !p_shown;
		p_springPosition.enabled = true;

		if(p_shown)
		{
			NGUITools.SetActive(p_grid.gameObject, true);
		}
	}

	public void OnHideEnded()
	{
		if(!p_shown)
		{
			NGUITools.SetActive(p_grid.gameObject, false);
		}
	}
}
