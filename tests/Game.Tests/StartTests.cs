using System;
using System.IO;
using Xunit;

/// <summary>
/// Runs the example's start in-process with a fresh prefs file and returns what it printed.
/// </summary>
public static class Start
{
	public static string Prefs;
	/// <summary>What the last run has printed so far (commands run after it add to it).</summary>
	public static StringWriter Out;
	/// <summary>What the next run's random numbers start from; each run starts the same way.</summary>
	public static int Seed = 12345;
	/// <summary>The scene the next run starts in.</summary>
	public static string Scene = "menu";

	/// <summary>Runs the commands from a first start; the given locks (id, value, ...) are set once
	/// the menu is up, as earlier play would have left them.</summary>
	public static string Run(string i_commands, params object[] i_locks)
	{
		// the last run's file goes (the collection's fixture deletes the last one)
		if(Prefs != null)
		{
			File.Delete(Prefs);
		}
		Prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid() + ".txt");
		return Again(i_commands, i_locks);
	}

	/// <summary>Starts again on the last run's prefs file, as the next start would.</summary>
	public static string Again(string i_commands, params object[] i_locks)
	{
		Environment.SetEnvironmentVariable("UNITY_PREFS", Prefs);
		UnityEngine.Engine.Echo = true;
		UnityEngine.Random.seed = Seed;
		Seed = 12345;
		StringWriter l_out = Out = new StringWriter();
		Host.Start(l_out, Scene);
		Scene = "menu";
		for(int i = 0; i + 1 < i_locks.Length; i += 2)
		{
			LockManager.Instance[(string)i_locks[i]] = (int)i_locks[i + 1];
		}
		foreach(string l_line in i_commands.Split('\n'))
		{
			if(!Host.Execute(l_line))
			{
				break;
			}
		}
		return l_out.ToString();
	}

	/// <summary>The value a lock has in the prefs file (0 when unset).</summary>
	public static int Lock(string i_id)
	{
		foreach(string l_line in File.ReadAllLines(Prefs))
		{
			string[] l_parts = l_line.Split('\t');
			if(l_parts.Length == 3 && l_parts[1] == "lock." + i_id)
			{
				return int.Parse(l_parts[2]);
			}
		}
		return 0;
	}

	/// <summary>The text of each look, in order.</summary>
	public static string[] Looks(string i_out)
	{
		string[] l_parts = i_out.Split("--- scene ");
		return l_parts[1..];
	}

	/// <summary>Plays level N (1 to 10) of world 1 with all ten open and tap-to-go (0 for the
	/// joystick); the commands run once the level has started.</summary>
	public static string Level(int i_level, string i_commands, int i_tapToGo = 1, params object[] i_locks)
	{
		return Level(1, i_level, i_commands, i_tapToGo, i_locks);
	}

	public static string Level(int i_world, int i_level, string i_commands, int i_tapToGo, params object[] i_locks)
	{
		object[] l_locks = new object[i_locks.Length + 8];
		new object[] { "lock.level.0", 10, "lock.level.1", 10, "settings.controlSet", 1, "settings.tapToGo", i_tapToGo }.CopyTo(l_locks, 0);
		i_locks.CopyTo(l_locks, 8);
		// World 1's first level asks for the controls and shows the comic first.
		string l_first = i_world == 1 && i_level == 1 ? (i_tapToGo == 1 ? "tap Touch\n" : "tap Pad\n") + "tap Skip\n" : "";
		return Run("wait 1\ntap Play\ntap World" + i_world + "\nwait 1\ntap BtnLevel" + i_level + "\n" + l_first + "wait 3\n" + i_commands, l_locks);
	}

	/// <summary>A route over every tile of a level (from tile 0,0).</summary>
	public const string MowAll = "tile 2 0\nwait 2\ntile 2 1\nwait 2\ntile 0 1\nwait 2\ntile 0 2\nwait 2\ntile 5 2\nwait 3\ntile 5 3\nwait 2\ntile 0 3\nwait 3\n"
		+ "tile 3 3\nwait 2\ntile 3 0\nwait 2\ntile 4 0\nwait 2\ntile 4 1\nwait 2\ntile 5 1\nwait 2\ntile 5 0\nwait 3\n";

	/// <summary>From the first start to world 1's first level, with tap-to-go controls.</summary>
	public const string ToFirstLevel = "wait 1\ntap Play\ntap World1\nwait 1\ntap BtnLevel1\ntap Touch\ntap Skip\nwait 3\n";
}

[Collection("engine")]
public class StartTests
{
	[Fact]
	public void TheStartShowsTheMenuAndReachesALevelWithItsHud()
	{
		string l_out = Start.Run("look\nwait 1\ntap Play\nlook\ntap World1\nwait 1\nlook\ntap BtnLevel1\nlook\ntap Touch\nlook\ntap Skip\nwait 3\nlook\nbogus\ntap Nowhere\nquit");
		string[] l_looks = l_out.Split("--- scene ");
		Assert.Contains("[tap] UI/MainMenu/Credits", l_looks[1]);
		Assert.DoesNotContain("UI/MainMenu/Play", l_looks[1]);
		Assert.Contains("[tap] UI/Worlds/Grid/World1", l_looks[2]);
		Assert.Contains("UI/Worlds/Grid/World1/Stats/Percentage: 0 levels, 0 trophies", l_looks[2]);
		Assert.Contains("[tap] UI/Stages/TopGrid/BtnLevel1", l_looks[3]);
		Assert.DoesNotContain("[tap] UI/Stages/TopGrid/BtnLevel2", l_looks[3]);
		// each box shows its trophies and its level's mode
		Assert.Contains("UI/Stages/TopGrid/BtnLevel1/TimeTrophy [sprite] logro time off_", l_looks[3]);
		Assert.Contains("UI/Stages/TopGrid/BtnLevel2/Dark [sprite] mode dark", l_looks[3]);
		Assert.DoesNotContain("BtnLevel1/Dark", l_looks[3]);
		Assert.Contains("[tap] UI/Controls/Touch", l_looks[4]);
		Assert.StartsWith("comic", l_looks[5]);
		Assert.StartsWith("world1", l_looks[6]);
		Assert.Contains("HUD/Health: X 3", l_looks[6]);
		Assert.Contains("HUD/Fuel: 10", l_looks[6]);
		// he stands mid-screen
		Assert.Contains("[player] tile (0, 0) at screen 512 384", l_looks[6]);
		Assert.Contains("StartEffectStep: the level starts", l_out);
		Assert.Contains("unknown command: bogus", l_out);
		Assert.Contains("no object: Nowhere", l_out);
		Assert.DoesNotContain("Exception", l_out);
	}

	[Fact]
	public void TheIntroComicShowsItsPagesInTurnThenGoesOnIntoTheFirstLevel()
	{
		string[] l_looks = Start.Looks(Start.Run("wait 1\ntap Play\ntap World1\nwait 1\ntap BtnLevel1\ntap Touch\nwait 1.5\nlook\nwait 3\nlook\nwait 3\nlook"));
		Assert.Contains("Comic/TextBox/Text: Somewhere, a lawn grows wild...", l_looks[^3]);
		Assert.Contains("Comic/TextBox/Text: Time to mow!", l_looks[^2]);
		Assert.StartsWith("world1", l_looks[^1]);
	}

	[Fact]
	public void TheMenuCrossFadesItsSoundtracksALevelFadesItsMusicAtGameOverAndSoundsPlayByTheirIds()
	{
		// after the intro, the first fade tops out at the music's volume, not above it
		typeof(FirstStartGame).GetField("p_firstTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, true);
		Assert.Contains("[sound] Music/Source1: menu-theme volume 1.00", Start.Looks(Start.Run("frames 182\nlook"))[^1]);
		// the intro already seen, as on a return to the menu: one menu music
		typeof(FirstStartGame).GetField("p_firstTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		string l_menu = Start.Run("wait 0.5\nlook\nwait 3\nlook");
		Assert.DoesNotContain("Intro: ", Start.Looks(l_menu)[^2]);
		Assert.Contains("switching to source 2", l_menu);
		Assert.Contains("[sound] Music/Source2: menu-theme-2 volume 0.", Start.Looks(l_menu)[^1]);
		string[] l_level = Start.Looks(Start.Level(3, "look\nwait 30.5\nlook"));
		Assert.Contains("[sound] Logic: level-music volume 1.00", l_level[^2]);
		Assert.Contains("[sound] Logic: level-music volume 0.00", l_level[^1]);
		string l_door = Start.Looks(Start.Level(2, 7, "tile 0 2\nwait 1.5\nlook", 1))[^1];
		Assert.Contains(": door.button volume 1.00", l_door);
		Assert.Contains("Door: door.open volume 1.00", l_door);
	}

	[Fact]
	public void AchievementsReportTheirProgressCompleteTheirParentAndAreKept()
	{
		// the sign-in follows the intro, which a new process plays
		typeof(FirstStartGame).GetField("p_firstTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, true);
		string l_out = Start.Level(2, "tap Mower1\nwait 6\ntap Mower2\nwait 1");
		int l_first = l_out.IndexOf("[Social] ReportProgress mower.first 100");
		Assert.True(l_first >= 0);
		Assert.True(l_out.IndexOf("[Social] ReportProgress mower 50") > l_first);
		Assert.True(l_out.IndexOf("[Social] ReportProgress mower 100") > l_out.IndexOf("[Social] ReportProgress mower.second 100"));
		Assert.Contains("local-ach-prg-mower\t1", File.ReadAllText(Start.Prefs));
	}

	[Fact]
	public void WhatIsEarnedIsSavedForTheNextStart()
	{
		Start.Run("wait 1\ntap Shop\nwait 1.5\ntap UpgradesTab\ntap mower.1/Box\nwait 0.5\ntap mower.1/Side/Buy\nwait 1", "coins", 500);
		Assert.Contains("UI/Coins: 420", Start.Looks(Start.Again("wait 1\nlook"))[^1]);
	}

	[Fact]
	public void TheScreenAndThePlatformChooseWhatTheMenuShows()
	{
		string l_look = Start.Looks(Start.Run("wait 1\nlook"))[^1];
		Assert.Contains("UI/Background [texture] background-hd", l_look);
		Assert.Contains("UI/AndroidOnly: Android", l_look);
		Assert.DoesNotContain("IOSOnly", l_look);
	}
}
