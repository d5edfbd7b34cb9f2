/*
 * Drives the menu shop, the level shop, the key popups and the slot machine with scripted taps. It
 * checks their printed text, their saved locks and the engine's time scale. Each test starts from
 * Start.Run or Start.Level with locks such as coins and keys preset, then reads the results
 * through Start.Looks and Start.Lock. The amounts asserted are worked out from those presets.
 */
using Xunit;

[Collection("engine")]
public class ShopTests
{
	/// <summary>
	/// Shared prefix that opens the menu shop and its upgrades tab.
	/// </summary>
	const string c_upgrades = "wait 1\ntap Shop\nwait 1.5\ntap UpgradesTab\n";
	/// <summary>
	/// Tapping the box opens its side panel, and the panel's Buy button then buys one level.
	/// </summary>
	const string c_buyMower = "tap mower.1/Box\nwait 0.5\ntap mower.1/Side/Buy\nwait 1\n";

	[Fact]
	public void TheMenusShowcaseWalksItsZombiesAndABoughtCostumeJoinsAtOnce()
	{
		string l_out = Start.Run("wait 3\ntap Shop\nwait 1.5\ntap CostumesTab\ntap costume.zombie/Box\nwait 0.5\ntap costume.zombie/Side/Buy\nwait 1\ntap costume.zombie/Side/Buy\nwait 3", "coins", 400);
		// Splits the output at the purchase. If the purchase line never printed, IndexOf gives -1
		// and Substring throws, which fails the test at this point.
		int l_bought = l_out.IndexOf("BuyEffectStep: bought");
		Assert.Contains("the zombie wears its plain clothes", l_out.Substring(0, l_bought));
		Assert.DoesNotContain("wears its hat", l_out.Substring(0, l_bought));
		Assert.Contains("the zombie wears its hat", l_out.Substring(l_bought));
	}

	[Fact]
	public void BuyingAnUpgradeSpendsCoinsRaisesItsLockAndShowsTheNextPrice()
	{
		// From 300 coins, the first mower level costs 80 and leaves 220; the next level's price
		// then reads 160.
		string l_look = Start.Looks(Start.Run(c_upgrades + c_buyMower + "look", "coins", 300))[^1];
		Assert.Contains("UI/Coins: 220", l_look);
		Assert.Contains("mower.1/Box/Price/Label: 160", l_look);
		Assert.Contains("mower.1/Box/LevelPic [sprite] mower.1.1", l_look);
		Assert.Contains("UI/Shop/Deal/Text: Mower level 1", l_look);
		Assert.Equal(1, Start.Lock("shop.upgrades.mower.1"));
		// the section tabs are one radio group: back to a tab in one tap
		Assert.Contains("Upgrades/Grid/mower.1/Box", Start.Looks(Start.Run(c_upgrades + "tap PlayerTab\ntap UpgradesTab\nwait 0.5\nlook"))[^1]);
	}

	[Fact]
	public void TheUpgradesThatLevelsReadAreSoldInTheMenuShop()
	{
		string l_buy = "tap mower.2/Box\nwait 0.5\ntap mower.2/Side/Buy\nwait 1\n";
		// Run is used instead of Level so that mower.2 can be bought twice, taking it to level 2,
		// before entering the level. The locks open world 1's levels and pick the controls, as
		// Level would.
		string l_out = Start.Run(c_upgrades + l_buy + l_buy + "look\ntap Shop/Back\nwait 1\ntap Play\ntap World1\nwait 1\ntap BtnLevel2\nwait 3\ntap Mower2\nwait 0.5\nlook",
			"coins", 300, "lock.level.0", 10, "settings.controlSet", 1, "settings.tapToGo", 1);
		// an item with no deal shows no deal panel
		Assert.DoesNotContain("UI/Shop/Deal", Start.Looks(l_out)[^2]);
		// the second mower's first level leaves mines, its second costs 2 fuel, not 3
		Assert.Contains("ArmStep: the mine is armed", l_out);
		Assert.Contains("fuel 8", Start.Looks(l_out)[^1]);
	}

	[Fact]
	public void ShortCoinsOfferKeysAndShortKeysOfferAPackThatIsRefusedUnpaid()
	{
		// With 20 coins the 80-coin mower is out of reach, so the coins popup offers keys. With 0
		// keys, the keys popup then offers an 8-key pack.
		string l_out = Start.Run(c_upgrades + c_buyMower + "look\ntap NoCoinsPopup/Buy\nwait 0.5\nlook\ntap NoKeysPopup/Buy\nwait 5\nlook", "coins", 20, "keys", 0);
		string[] l_looks = Start.Looks(l_out);
		Assert.Contains("UI/NoCoinsPopup/Price: 1", l_looks[^3]);
		Assert.Contains("[tap] UI/NoKeysPopup/Buy", l_looks[^2]);
		Assert.Contains("UI/NoKeysPopup/Buy/Pack: 8 keys", l_looks[^2]);
		Assert.Contains("Checking ", l_out);
		// The pack is checked but never bought, so the keys and the upgrade lock both stay at 0.
		Assert.DoesNotContain(".Unity_purchase(", l_out);
		Assert.DoesNotContain("NoKeysPopup", l_looks[^1]);
		Assert.Equal(0, Start.Lock("keys"));
		Assert.Equal(0, Start.Lock("shop.upgrades.mower.1"));
		// With 3 keys, the coins popup pays its 1-key price: 3 − 1 leaves 2, and the upgrade is
		// bought.
		Start.Run(c_upgrades + c_buyMower + "tap NoCoinsPopup/Buy\nwait 1", "coins", 20, "keys", 3);
		Assert.Equal(2, Start.Lock("keys"));
		Assert.Equal(1, Start.Lock("shop.upgrades.mower.1"));
	}

	[Fact]
	public void TheLevelShopSellsFuelPotionsAndPowerUpsWhileTheGamePauses()
	{
		string l_out = Start.Level(2, "tap BuyFuel\nlook\ntap ShopButton\nwait 1.5\nlook\ntap power.death/Box\nwait 0.5\ntap power.death/Side/Buy\nwait 2\nlook", 1, "coins", 100, "keys", 3);
		string[] l_looks = Start.Looks(l_out);
		// One tap on BuyFuel takes coins from 100 to 80 and leaves fuel at 11.
		Assert.Contains("[level] running True health 3 coins 80 fuel 11", l_looks[^3]);
		Assert.Contains("HUD/MiniShop/Tanks: 11", l_looks[^3]);
		Assert.Contains("HUDShop/Shop/Panel/Grid/Items/Grid/potion/Box/Price/Label: 30", l_looks[^2]);
		Assert.Contains("shop:show", l_out);
		Assert.Contains(" god", l_looks[^1]);
		Assert.Equal(2, Start.Lock("keys"));
	}

	[Fact]
	public void TheArmorsSidePanelFadesInAndOut()
	{
		string[] l_looks = Start.Looks(Start.Run(c_upgrades + "tap armor/Box\nwait 0.5\nlook\ntap armor/Box\nwait 0.5\nlook"));
		Assert.Contains("armor/Side/Offer: Three hits before the first hurts", l_looks[^2]);
		Assert.DoesNotContain("armor/Side/Offer", l_looks[^1]);
	}

	[Fact]
	public void AnOwnedCompassIsNoLongerOfferedAndItsHeaderGoes()
	{
		string[] l_looks = Start.Looks(Start.Level(2, "tap ShopButton\nwait 1.5\nlook\ntap compass.grass/Box\nwait 0.5\ntap compass.grass/Side/Buy\nwait 2\ntap ShopButton\nwait 1.5\nlook", 1, "coins", 100));
		Assert.Contains("Items/Grid/Compasses: Compasses", l_looks[^2]);
		Assert.DoesNotContain("Compasses", l_looks[^1]);
		Assert.DoesNotContain("compass.grass/Box", l_looks[^1]);
	}

	[Fact]
	public void ALevelFirstOffersWhatKeysBuyToAPlayerShortOfKeysAndItsPacksAreRefusedUnpaid()
	{
		// World 2's level 10 starts with 3 keys. Two offers and a pack are tapped before the level
		// starts, and the keys end at 0.
		string[] l_looks = Start.Looks(Start.Level(2, 10, "look\ntap Offers/Slot1/Buy\ntap Offers/Slot2/Buy\ntap Packs/Slot2/Buy\nwait 0.5\nlook\npress 10 10\nrelease\nwait 1\nlook", 1, "keys", 3));
		Assert.Contains("ComicInGame/KeyPurchase/Offers/Slot1/Number: 1X", l_looks[^3]);
		Assert.Contains("ComicInGame/KeyPurchase/Packs/Slot2/Number: 8X", l_looks[^3]);
		Assert.DoesNotContain("Offers/Slot1", l_looks[^2]);
		Assert.Equal(0, Start.Lock("keys"));
		// what the panel sold is held once the level starts
		Assert.DoesNotContain("KeyPurchase", l_looks[^1]);
		Assert.Contains("HUD/MiniShop/Potions: 1", l_looks[^1]);
		// The coins are still the default 100, so the panel's offers were paid in keys.
		Assert.Contains("[level] running True health 3 coins 100 fuel 15", l_looks[^1]);
	}

	[Fact]
	public void ClosingTheKeysPopupKeepsTheGamePausedUnderTheOpenShop()
	{
		string l_out = Start.Level(2, "tap ShopButton\nwait 1.5\ntap power.death/Box\nwait 0.5\ntap power.death/Side/Buy\nwait 0.5\nlook\ntap NoKeysPopup/Buy\nwait 0.5\n"
			+ "tap power.death/Side/Buy\nwait 0.5\ntap NoKeysPopup/Close\nwait 0.5", 1, "keys", 0);
		// the first popup of a level already says what is missing
		Assert.Contains("HUDPopups/NoKeysPopup/Keys: You need 1 keys", Start.Looks(l_out)[^1]);
		// Time.timeScale is engine state read after the run; the open shop keeps it at 0.
		Assert.Equal(0f, UnityEngine.Time.timeScale);
		// A fresh run that closes the shop with Back shows the scale back at 1.
		Start.Level(2, "tap ShopButton\nwait 1.5\ntap HUDShop/Shop/Back\nwait 1");
		Assert.Equal(1f, UnityEngine.Time.timeScale);
	}
}

[Collection("engine")]
public class SlotTests
{
	const string c_spin = "wait 1\ntap Lottery\ntap Spin\nwait 6\nlook\n";

	[Fact]
	public void TheFirstSpinOfTheDayIsFreeThenEachCostsAKey()
	{
		// With 1 key, the first spin is free, the second spends the key, and the third finds no
		// key left and brings up the keys popup.
		string l_out = Start.Run(c_spin + "tap Spin\nwait 6\ntap Spin\nlook", "keys", 1);
		Assert.Contains("slots:play-free", l_out);
		Assert.Contains("slots:play-pay", l_out);
		Assert.Contains("UI/Slots/Message: Spin for 1 key", Start.Looks(l_out)[0]);
		Assert.Contains("[tap] UI/NoKeysPopup/Buy", Start.Looks(l_out)[^1]);
		Assert.Equal(0, Start.Lock("keys"));
		Assert.Equal(1, Start.Lock("slots.lock.num"));
	}

	[Fact]
	public void ASpinWithNoPrizeSaysSoAndFreesTheScreen()
	{
		// This seed draws past the three lines' probabilities.
		Start.Seed = 1;
		string l_out = Start.Run(c_spin);
		string l_look = Start.Looks(l_out)[^1];
		Assert.Contains("slots:result:3", l_out);
		Assert.Contains("NoPrizeStep: no prize this time", l_out);
		Assert.Contains("[tap] UI/Slots/Spin", l_look);
		Assert.Contains("[tap] UI/Slots/Back", l_look);
	}
}
