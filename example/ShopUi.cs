/*
 * Builds the shop screen as a tree of GameObjects with NGUI components, and fills the price list
 * its items read. Build takes the menu form when i_hud is null: four sections, Player, Costumes,
 * Upgrades and Specials, drawn from sp_menuItems. Otherwise it takes the level form: one section
 * from sp_levelItems. Item makes each item, and Upgrades adds the mower's extras. Items find their
 * prices by price id, and every id in both tables has an entry in Prices.
 */
using UnityEngine;

/// <summary>
/// The shop screen: one draggable section per kind of item, each a grid of items (a box that folds
/// out a side panel with the buy button), with a checkbox per section; and the price list.
/// </summary>
public static class ShopUi
{
	/// <summary>The menu shop's items by section: price id, type, increase (player, costumes,
	/// upgrades, specials).</summary>
	static readonly object[][][] sp_menuItems =
	{
		new object[][] { new object[] { "continue", EShopItemType.DeathCoins, 1 }, new object[] { "keys.pack.1", EShopItemType.Keys, 2 } },
		new object[][] { new object[] { "costume.zombie", EShopItemType.SimpleLock, 0 } },
		new object[][] { new object[] { "mower.1", EShopItemType.SimpleLock, 0 }, new object[] { "armor", EShopItemType.SimpleLock, 0 }, new object[] { "mower.2", EShopItemType.SimpleLock, 0 },
			new object[] { "fuel", EShopItemType.SimpleLock, 0 }, new object[] { "lamp", EShopItemType.SimpleLock, 0 }, new object[] { "compass.grass", EShopItemType.SimpleLock, 0 },
			new object[] { "compass.power", EShopItemType.SimpleLock, 0 }, new object[] { "zombie", EShopItemType.SimpleLock, 0 }, new object[] { "death", EShopItemType.SimpleLock, 0 },
			new object[] { "trap", EShopItemType.SimpleLock, 0 }, new object[] { "twister", EShopItemType.SimpleLock, 0 } },
		new object[][] { new object[] { "lucky.hat", EShopItemType.SimpleLock, 0 } }
	};

	/// <summary>The in-level shop's items: price id, what it grants, the level flag that offers it.</summary>
	static readonly object[][] sp_levelItems =
	{
		new object[] { "fuel", HudShopItemBox.EType.Fuel, "shop.fuel" },
		new object[] { "potion", HudShopItemBox.EType.Potion, "shop.potion.life" },
		new object[] { "power.death", HudShopItemBox.EType.PowerDeath, "shop.power.death" },
		new object[] { "power.armor", HudShopItemBox.EType.PowerArmor, "shop.power.armor" },
		new object[] { "power.twister", HudShopItemBox.EType.PowerTwister, "shop.power.twister" },
		new object[] { "power.thumbtack", HudShopItemBox.EType.PowerThumbtack, "shop.power.thumbtack" },
		new object[] { "compass.grass", HudShopItemBox.EType.GrassCompass, "shop.compass.grass" }
	};

	/// <summary>The price list the menu scene holds (the menu's prices, and those in a level).</summary>
	public static void Prices(GShopPriceList i_list)
	{
		// Costs are arrays whose length varies by item: "mower.1" has three (80, 160, 320),
		// "continue" has one, and the in-app "keys.pack.1" has none.
		i_list._prices = new GShopPriceElement[]
		{
			new GShopPriceElement { _id = "continue", _currency = ECurrencyType.Standard, _cost = new int[] { 50 }, _lock = "" },
			new GShopPriceElement { _id = "keys.pack.1", _currency = ECurrencyType.InApp, _cost = new int[0], _lock = "keys.pack.1" },
			new GShopPriceElement { _id = "costume.zombie", _currency = ECurrencyType.Standard, _cost = new int[] { 150 }, _lock = "shop.perso.zombie.1" },
			new GShopPriceElement { _id = "mower.1", _currency = ECurrencyType.Standard, _cost = new int[] { 80, 160, 320 }, _lock = "shop.upgrades.mower.1" },
			new GShopPriceElement { _id = "armor", _currency = ECurrencyType.Premium, _cost = new int[] { 2, 4 }, _lock = "shop.upgrades.armor" },
			new GShopPriceElement { _id = "mower.2", _currency = ECurrencyType.Standard, _cost = new int[] { 100, 200 }, _lock = "shop.upgrades.mower.2" },
			new GShopPriceElement { _id = "fuel", _currency = ECurrencyType.Standard, _cost = new int[] { 50, 100, 150, 200, 250 }, _lock = "shop.upgrades.fuel" },
			new GShopPriceElement { _id = "lamp", _currency = ECurrencyType.Standard, _cost = new int[] { 40, 80, 120 }, _lock = "shop.upgrades.lamp" },
			new GShopPriceElement { _id = "compass.grass", _currency = ECurrencyType.Standard, _cost = new int[] { 60 }, _lock = "shop.upgrades.compass.grass" },
			new GShopPriceElement { _id = "compass.power", _currency = ECurrencyType.Standard, _cost = new int[] { 60 }, _lock = "shop.upgrades.compass.power" },
			new GShopPriceElement { _id = "zombie", _currency = ECurrencyType.Standard, _cost = new int[] { 40, 80, 120 }, _lock = "shop.upgrades.zombie" },
			new GShopPriceElement { _id = "death", _currency = ECurrencyType.Standard, _cost = new int[] { 40, 80, 120 }, _lock = "shop.upgrades.death" },
			new GShopPriceElement { _id = "trap", _currency = ECurrencyType.Standard, _cost = new int[] { 40, 80, 120 }, _lock = "shop.upgrades.trap" },
			new GShopPriceElement { _id = "twister", _currency = ECurrencyType.Standard, _cost = new int[] { 40, 80, 120 }, _lock = "shop.upgrades.twister" },
			new GShopPriceElement { _id = "lucky.hat", _currency = ECurrencyType.Lottery, _cost = new int[] { 1 }, _lock = "shop.perso.hat.1" }
		};
		// Only "potion" has a lock here, "_nPotionsBought", and it has two costs (30, 60); every
		// other in-game entry has an empty lock and one cost.
		i_list._inGamePrices = new GShopPriceElement[]
		{
			new GShopPriceElement { _id = "fuel", _currency = ECurrencyType.Standard, _cost = new int[] { 20 }, _lock = "" },
			new GShopPriceElement { _id = "potion", _currency = ECurrencyType.Standard, _cost = new int[] { 30, 60 }, _lock = "_nPotionsBought" },
			new GShopPriceElement { _id = "power.death", _currency = ECurrencyType.Premium, _cost = new int[] { 1 }, _lock = "" },
			new GShopPriceElement { _id = "power.armor", _currency = ECurrencyType.Standard, _cost = new int[] { 10 }, _lock = "" },
			new GShopPriceElement { _id = "power.twister", _currency = ECurrencyType.Standard, _cost = new int[] { 10 }, _lock = "" },
			new GShopPriceElement { _id = "power.thumbtack", _currency = ECurrencyType.Standard, _cost = new int[] { 10 }, _lock = "" },
			new GShopPriceElement { _id = "compass.grass", _currency = ECurrencyType.Standard, _cost = new int[] { 40 }, _lock = "" }
		};
	}

	/// <summary>
	/// i_hud picks the form of the shop. The Back button goes to i_logic when it is given and to
	/// i_hud otherwise, so one of the two must be non-null.
	/// </summary>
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
		// outside the shop, which may hide at once
		l_shop._defaultBuyEffect = Kit.Effect(i_ui, "BuyEffect", "bought", 0.2f);

		// With i_hud set there is one name, so the loop runs once with s = 0. That section's tab
		// then calls "EnterPlayerSection". In the menu form, the four names index
		// sp_menuItems[0..3] in order.
		string[] l_names = i_hud == null ? new string[] { "Player", "Costumes", "Upgrades", "Specials" } : new string[] { "Items" };
		string[] l_handlers = { "EnterPlayerSection", "EnterCostumesSection", "EnterUpgradesSection", "EnterSpecialsSection" };
		// Both arrays are sized by the section count and filled at index s, so a section screen
		// and its tab share an index.
		l_shop._sectionScreens = new UIDraggablePanel[l_names.Length];
		l_shop._sectionsCheckboxes = new UICheckbox[l_names.Length];
		for(int s = 0; s < l_names.Length; ++s)
		{
			// Sections are children of the shop's grid, and each holds its own grid of items.
			GameObject l_section = Kit.Obj(l_names[s], l_shop._grid.gameObject);
			l_section.AddComponent<UIPanel>();
			l_shop._sectionScreens[s] = l_section.AddComponent<UIDraggablePanel>();
			GameObject l_grid = Kit.Add<UIGrid>(l_section, "Grid").gameObject;
			// a section keeps where it was scrolled to only while it is shown
			l_section.AddComponent<GuiShopDragPanel>();
			if(i_hud == null)
			{
				// A section's items are made in table order, so reordering sp_menuItems[s]
				// reorders them on screen.
				foreach(object[] l_item in sp_menuItems[s])
				{
					// Entries are positional: [0] price id, [1] type, [2] increase. For example,
					// "keys.pack.1" gives Keys and 2.
					GuiShopItemBox l_box = Item(l_grid, (string)l_item[0], (EShopItemType)l_item[1], (int)l_item[2]);
					if((string)l_item[0] == "mower.1")
					{
						// Only "mower.1" reaches this call, so the deal panel and its effect are
						// created once, and only in the menu form.
						Upgrades(l_shop, l_box);
					}
					if((string)l_item[0] == "armor")
					{
						// the armor slides its side panel out and fades it in
						l_box._animType = false;
						// This relies on Item naming the side panel "Side" and making it a sibling
						// of the box under the item's container.
						GameObject l_side = l_box.transform.parent.Find("Side").gameObject;
						Kit.Label(l_side, "Offer", "Three hits before the first hurts");
						l_side.AddComponent<GuiFadePanel>();
					}
				}
			}
			else
			{
				// a header over the compass, shown while it is offered
				GameObject l_header = Kit.Label(l_grid, "Compasses", "Compasses").gameObject;
				l_header.AddComponent<GuiShopSectionBox>();
				foreach(object[] l_item in sp_levelItems)
				{
					GuiShopItemBox l_box = Item(l_grid, (string)l_item[0], EShopItemType.InGame, 0);
					// The check sits on the container, so it covers both the box and its side
					// panel.
					HudShopAvailCheck l_offered = l_box.transform.parent.gameObject.AddComponent<HudShopAvailCheck>();
					l_offered._levelFlag = (string)l_item[2];
					// Every level item has type InGame and increase 0. What it grants is set here
					// from column [1].
					l_box.gameObject.AddComponent<HudShopItemBox>()._type = (HudShopItemBox.EType)l_item[1];
					if((HudShopItemBox.EType)l_item[1] == HudShopItemBox.EType.GrassCompass)
					{
						// an owned compass is no longer offered
						l_offered._optionalGVarsFlag = GVars._grassCompass_str;
						// The header is tied only to the grass compass's check, so the header's
						// list holds that single item.
						l_header.AddComponent<HudShopSectionHeader>()._items = new HudShopAvailCheck[] { l_offered };
					}
				}
			}
			// Tabs are children of the shop root, not of the scrolling panel. With the root as
			// radio root, checking one tab unchecks the others, and only the first starts checked.
			UICheckbox l_check = Kit.Button(l_go, l_names[s] + "Tab").gameObject.AddComponent<UICheckbox>();
			l_check.startsChecked = s == 0;
			l_check.radioButtonRoot = l_go.transform;
			l_check.eventReceiver = l_go;
			// The handler is called by name on the shop root, so renaming a handler method breaks
			// the tab without a compile error.
			l_check.functionName = l_handlers[s];
			l_shop._sectionsCheckboxes[s] = l_check;
		}
		// Index 0 always exists, because each form has at least one section.
		l_shop._firstCheckbox = l_shop._sectionsCheckboxes[0];
		if(i_logic != null)
		{
			// As with the tabs, the target method is given by name on the receiving object.
			Kit.Button(l_go, "Back", i_logic.gameObject, "ActivateMainMenu");
		}
		else
		{
			Kit.Button(l_go, "Back", i_hud.gameObject, "OnShopExitClick");
		}
		return l_shop;
	}

	/// <summary>The mower's box shows a picture of each upgrade level, and a purchase shows the level
	/// reached in the shop's deal panel.</summary>
	static void Upgrades(GuiScreenShop i_shop, GuiShopItemBox i_box)
	{
		// There are four level pictures, "mower.1.0" to "mower.1.3", one for each level including
		// the starting one.
		Kit.Add<UISlicedSprite>(i_box.gameObject, "LevelPic").gameObject.AddComponent<GuiShopUpgradePics>()._names = new string[] { "mower.1.0", "mower.1.1", "mower.1.2", "mower.1.3" };
		// The deal panel is a child of the shop itself, unlike the effect below.
		i_shop._dealPanel = Kit.Obj("Deal", i_shop.gameObject);
		GuiShopItemDealPicture l_deal = i_box.gameObject.AddComponent<GuiShopItemDealPicture>();
		l_deal._sprite = Kit.Sprite(i_shop._dealPanel, "Pic");
		// There are three deal pictures, starting at level 1, as many as "mower.1" has costs in
		// Prices.
		l_deal._spriteNames = new string[] { "mower.1.1", "mower.1.2", "mower.1.3" };
		l_deal._label = Kit.Label(i_shop._dealPanel, "Text", "");
		// The label's text comes from this tag.
		l_deal._textTag = "slots-prize-upgrade";
		// only this item's purchase shows the deal
		i_box._buyEffect = Kit.Effect(i_shop.transform.parent.gameObject, "DealEffect", "bought", 0.2f);
		// The effect is made under the shop's parent, as the default effect is made under the UI
		// root.
		Kit.Switch(i_box._buyEffect, i_shop._dealPanel, true);
	}

	/// <summary>An item: its box (picture, price, upgrade level) and the side panel with the buy button.</summary>
	static GuiShopItemBox Item(GameObject i_grid, string i_priceId, EShopItemType i_type, int i_increase)
	{
		// The container is named by the price id, which is unique within each grid. "fuel" and
		// "compass.grass" occur in both tables, but in different grids.
		GameObject l_container = Kit.Obj(i_priceId, i_grid);
		l_container.AddComponent<UIDragPanelContents>();
		GameObject l_box = Kit.Button(l_container, "Box").gameObject;
		// The spring starts disabled, so the box stays where the grid places it.
		l_box.AddComponent<GuiSpringPosition>().enabled = false;
		Kit.Sprite(l_box, "Pic").spriteName = i_priceId;
		// The price component goes on "Price", the label's parent, not on the label.
		Kit.Label(Kit.Obj("Price", l_box), "Label", "").transform.parent.gameObject.AddComponent<GuiShopPrice>();
		// The slider is named "Level" and shows the upgrade level.
		Kit.Add<UISlider>(l_box, "Level");
		GuiShopItemBox l_item = l_box.AddComponent<GuiShopItemBox>();
		l_item._priceId = i_priceId;
		l_item._specialType = i_type;
		// Only "continue" (1) and "keys.pack.1" (2) pass a non-zero increase. Every other item
		// passes 0.
		l_item._optionalIncreaseValue = i_increase;
		// The side panel scales out and, folded back, goes away (the box is told when its tween ends).
		l_item._animType = true;
		GameObject l_side = Kit.Obj("Side", l_container);
		l_side.AddComponent<GuiShopItemSideBox>();
		l_side.AddComponent<GuiSpringPosition>().enabled = false;
		// The side panel's scale tween lasts 0.2 seconds.
		TweenScale l_scale = Kit.Tween<TweenScale>(l_side, 0.2f);
		l_scale.eventReceiver = l_box;
		// The callback is given by name and resolved on the box, so it must match a method there.
		l_scale.callWhenFinished = "OnSideBoxTweenEnd";
		// The buy button is the only control in the side panel.
		Kit.Button(l_side, "Buy").gameObject.AddComponent<GuiShopBuyButton>();
		// This returns the box component, not the container. Callers reach the container and
		// "Side" through transform.parent.
		return l_item;
	}
}
