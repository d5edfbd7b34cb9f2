using UnityEngine;

/// <summary>
/// The shop screen: a grid of item boxes in a draggable panel.
/// </summary>
public static class ShopUi
{
	public static GuiScreenShop Build(GameObject i_ui, GuiLogic i_logic, HUDLogic i_hud)
	{
		GameObject l_go = Kit.Obj("Shop", i_ui);
		GuiScreenShop l_shop = l_go.AddComponent<GuiScreenShop>();
		l_shop._guiLogic = i_logic;
		l_shop._hudLogic = i_hud;
		GameObject l_panel = Kit.Obj("Panel", l_go);
		l_panel.AddComponent<UIPanel>();
		l_panel.AddComponent<UIDraggablePanel>();
		l_shop._grid = Kit.Add<UIGrid>(l_panel, "Grid");
		l_shop._grid.gameObject.AddComponent<TweenRotation>().enabled = false;
		Kit.Button(l_go, "Back", i_logic != null ? i_logic.gameObject : null, "ActivateMainMenu");
		return l_shop;
	}
}
