/*
 * Drives the menus with Start.Run, which starts the game, runs a command script and returns the
 * output, and with Start.Again, which starts once more on the prefs the last run left; key/value
 * pairs after the script preset prefs for either. Tests cover the intro movie, the main menu
 * buttons, the TapToGo setting, a locked world, the control choice, language texts, a demo build
 * and the in-game manual with its shop panels. Every manual test begins with the c_open script.
 */
using UnityEngine;
using System;
using System.Reflection;
using Xunit;

[Collection("engine")]
public class MenuTests
{
	[Fact]
	public void TheIntroVideoPlaysOnceThenMusicAndSocialLoginStart()
	{
		// Setting FirstStartGame's private static p_firstTime makes this run a first start; the
		// movie must come before the sign-in line, and the next run in the same process shows no
		// movie.
		typeof(FirstStartGame).GetField("p_firstTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
		string l_first = Start.Run("frames 3");
		int l_movie = l_first.IndexOf("[Handheld] PlayFullScreenMovie intro.mp4");
		Assert.True(l_movie >= 0 && l_first.IndexOf("Authenticated, loading friends and achievements") > l_movie);
		Assert.DoesNotContain("PlayFullScreenMovie", Start.Run("frames 3"));
	}

	[Fact]
	public void MainMenuButtonsOpenTheirScreensAndQuitEndsTheProgram()
	{
		string l_out = Start.Run("wait 1\ntap Credits\nlook\ntap Web\ntap Credits/Back\ntap Lottery\nlook\ntap Slots/Back\ntap Quit\nlook");
		string[] l_looks = Start.Looks(l_out);
		Assert.Contains("UI/Credits/Text: credits", l_looks[0]);
		Assert.Contains("[Application] OpenURL http://localhost/", l_out);
		Assert.Contains("[tap] UI/Slots/Back", l_looks[1]);
		Assert.Contains("[Application] Quit", l_out);
		// Quit ends the script there, so the last look never prints and only two looks are found.
		Assert.Equal(2, l_looks.Length);
	}

	[Fact]
	public void TheTapToGoCheckboxAndTheLockStayInStep()
	{
		string l_out = Start.Run("look\ntap TapToGo\nframes 1\nlook", "settings.tapToGo", 1, "coins", 250);
		string[] l_looks = Start.Looks(l_out);
		Assert.Contains("[tap] UI/MainMenu/TapToGo (on)", l_looks[0]);
		Assert.Contains("UI/Coins: 250", l_looks[0]);
		Assert.Contains("[tap] UI/MainMenu/TapToGo (off)", l_looks[1]);
		Assert.Equal(0, Start.Lock("settings.tapToGo"));
		// back from a level, one tap is one control event
		l_out = Start.Level(2, "tap Pause\nwait 1.1\ntap PausePanel/Exit\nwait 2\ntap TapToGo\nframes 1");
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(l_out, "design control:pad"));
	}

	[Fact]
	public void ALockedWorldRefusesTapsAndShowsItsLock()
	{
		string l_out = Start.Run("wait 1\ntap Play\ntap World2\nlook");
		string l_look = Start.Looks(l_out)[0];
		Assert.Contains("UI/Worlds/Grid/World2/SprLocked/Lock [sprite] lock", l_look);
		Assert.DoesNotContain("World1/SprLocked", l_look);
		Assert.DoesNotContain("UI/Stages", l_look);
	}

	[Fact]
	public void ControlsAreAskedWhenNoneIsSavedAndTheChoiceIsKept()
	{
		// settings.controlSet at 0 counts as no saved choice, so tapping a level asks first;
		// choosing Pad saves 1 and sets tapToGo to 0, and the level opens after the rule text.
		string l_out = Start.Run("wait 1\ntap Play\ntap World1\nwait 1\ntap BtnLevel2\nlook\ntap Pad\nlook\nwait 3\nlook", "lock.level.0", 3, "settings.controlSet", 0);
		string[] l_looks = Start.Looks(l_out);
		Assert.Contains("[tap] UI/Controls/Pad", l_looks[0]);
		Assert.Contains("[gui] Mow all the grass to finish a level", l_looks[1]);
		Assert.StartsWith("world1", l_looks[2]);
		Assert.Contains("HUD/Health", l_looks[2]);
		Assert.Equal(1, Start.Lock("settings.controlSet"));
		Assert.Equal(0, Start.Lock("settings.tapToGo"));
		// Without that preset, the same taps go straight to world1.
		Assert.StartsWith("world1", Start.Looks(Start.Run("wait 1\ntap Play\ntap World1\nwait 1\ntap BtnLevel2\nwait 3\nlook", "lock.level.0", 3))[0]);
	}

	[Fact]
	public void TextsComeFromTheLanguageFileWithEnglishAsTheFallback()
	{
		try
		{
			// The texts are loaded once a run (a static of GLang): each start here is a new run.
			FieldInfo l_texts = typeof(GLang).GetField("sp_current_lang", BindingFlags.NonPublic | BindingFlags.Static);
			l_texts.SetValue(null, null);
			Environment.SetEnvironmentVariable("GAME_LANGUAGE", "Spanish");
			Assert.Contains("UI/Title: Cortacésped", Start.Run("look"));
			// its font stands in for the game's, and the labels move down once, in the menu and in each scene after
			Assert.Equal(-2.0f, GameObject.Find("UI/Title").transform.localPosition.y);
			Start.Run("wait 1\ntap Play\ntap World2\nwait 1\ntap BtnLevel1\nwait 3", "lock.level.1", 1);
			UILabel l_health = GameObject.Find("HUD/Health").GetComponent<UILabel>();
			Assert.Equal(-2.0f, l_health.transform.localPosition.y);
			Assert.Equal("SpanishFont", l_health.font.replacement.name);
			l_texts.SetValue(null, null);
			Environment.SetEnvironmentVariable("GAME_LANGUAGE", "French");
			Assert.Contains("UI/Title: Lawn Mower", Start.Run("look"));
			// a name that is no language is ignored: the system's shows
			l_texts.SetValue(null, null);
			Environment.SetEnvironmentVariable("GAME_LANGUAGE", "Klingon");
			Assert.Contains("UI/Title: Lawn Mower", Start.Run("look"));
		}
		finally
		{
			// Clearing the variable and the cached texts lets later tests load the default
			// language again.
			Environment.SetEnvironmentVariable("GAME_LANGUAGE", null);
			typeof(GLang).GetField("sp_current_lang", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
	}

	[Fact]
	public void ADemoBuildShowsTheDemoLogoAndKeepsTheNextWorldShut()
	{
		// Opens level 10 of world 1 from the menu and mows all of it.
		string l_lastLevel = "wait 1\ntap Play\ntap World1\nwait 1\ntap BtnLevel10\nwait 3\n" + Start.MowAll;
		try
		{
			Environment.SetEnvironmentVariable("GAME_DEMO", "1");
			Assert.Contains("UI/DemoLogo [texture]", Start.Run("frames 2\nlook"));
			// Level 10 is unlocked and the controls are preset so the script runs straight
			// through; as a demo, finishing it leaves lock.level.1, the next world, at 0.
			Start.Again(l_lastLevel, "lock.level.0", 10, "settings.controlSet", 1, "settings.tapToGo", 1);
			Assert.Equal(0, Start.Lock("lock.level.1"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_DEMO", null);
		}
		// the full game, on the demo's prefs, opens it
		Assert.DoesNotContain("DemoLogo", Start.Again("frames 2\nlook"));
		// Finishing level 10 again, now as the full game, sets lock.level.1 to 1.
		Start.Again(l_lastLevel);
		Assert.Equal(1, Start.Lock("lock.level.1"));
	}
}

[Collection("engine")]
public class ManualTests
{
	/// <summary>
	/// Taps Info in the main menu and waits for the manual to open.
	/// </summary>
	const string c_open = "wait 1\ntap MainMenu/Info\nwait 1\n";

	[Fact]
	public void TheManualWalksFromMenuToMenuToPageAndBackThenCloses()
	{
		// Entry0 opens a submenu, and Entry1 in it opens the Armor page; Back returns to the
		// submenu and Close shuts the manual.
		string[] l_looks = Start.Looks(Start.Run(c_open + "tap Entry0\nwait 1\ntap Entry1\nwait 1\nlook\ntap InfoPage(Clone)/Back\nwait 1\nlook\ntap InfoMenu(Clone)/Close\nwait 1\nlook"));
		Assert.Contains("InfoPage(Clone)/Title: Armor", l_looks[^3]);
		Assert.Contains("InfoMenu(Clone)/Entry2/Label: Lucky hat", l_looks[^2]);
		Assert.DoesNotContain("InfoManual/", l_looks[^1]);
	}

	[Fact]
	public void APagesLowerPanelBuysWithCoinsRefusesWithoutKeysAndLeadsToTheLottery()
	{
		// From 500 coins, the first page's buy takes 80, leaving 420, and then shows a cost of
		// 160; the second page has no keys to spend and shows NoKeysPopup; the third leads to the
		// lottery's Slots.
		string l_out = Start.Run(c_open + "tap Entry0\nwait 1\ntap Entry0\nwait 1\ntap Lower\nwait 1\nlook\ntap InfoPage(Clone)/Back\nwait 1\ntap Entry1\nwait 1\ntap Lower\nwait 1\nlook\n"
			+ "tap NoKeysPopup/Close\ntap InfoPage(Clone)/Back\nwait 1\ntap Entry2\nwait 1\ntap Lower\nwait 2\nlook", "coins", 500);
		string[] l_looks = Start.Looks(l_out);
		Assert.Contains("UI/Coins: 420", l_looks[^3]);
		Assert.Contains("Lower/Buy/Cost: 160", l_looks[^3]);
		Assert.Contains("[tap] UI/NoKeysPopup/Close", l_looks[^2]);
		Assert.Contains("[tap] UI/Slots/Spin", l_looks[^1]);
	}

	[Fact]
	public void TheCollectionLightsOwnedMonstersAndTurnsItsPages()
	{
		// Owning shop.perso.zombie.1 lights the zombie icon; Next shows a page whose first
		// monster, the hat, is not owned and is shown off.
		string[] l_looks = Start.Looks(Start.Run(c_open + "tap CollectionLink\nwait 1\nlook\ntap Next\nwait 1\nlook", "shop.perso.zombie.1", 1));
		Assert.Contains("Monster0/Icon [sprite] monster-zombie-on", l_looks[^2]);
		Assert.Contains("Monster1/Frame [sprite] collection-border-base", l_looks[^2]);
		Assert.Contains("Monster0/Icon [sprite] monster-hat-off", l_looks[^1]);
	}

	[Fact]
	public void InALevelAMainShopItemsPageSaysSo()
	{
		// The manual is opened from the pause panel; the looks come in order: the popup, then 3 s
		// later, then after a second popup is closed by hand, then after the page is closed.
		string l_out = Start.Level(2, "tap Pause\nwait 1\ntap PausePanel/Info\nwait 1\ntap Entry0\nwait 1\ntap Entry0\nwait 1\ntap Lower\nwait 1\nlook\nwait 3\nlook\ntap Lower\ntap GenericPopup/Close\nlook\ntap InfoPage(Clone)/Close\nwait 1\nlook");
		Assert.Contains("HUDPopups/GenericPopup/Text: Only in the main shop", Start.Looks(l_out)[^4]);
		// it goes after its time, or at once by its Close
		Assert.DoesNotContain("GenericPopup", Start.Looks(l_out)[^3]);
		Assert.DoesNotContain("GenericPopup", Start.Looks(l_out)[^2]);
		// The camera's image effect stays on while the manual is open and goes off with it.
		Assert.Contains("[camera] image effect on", Start.Looks(l_out)[^2]);
		Assert.DoesNotContain("[camera] image effect on", Start.Looks(l_out)[^1]);
	}
}
