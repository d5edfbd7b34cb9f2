using System;
using System.IO;
using Xunit;

/// <summary>
/// Runs the example's start in-process with a fresh prefs file and returns what it printed.
/// </summary>
public static class Start
{
	public static string Prefs;

	/// <summary>Runs the commands from a first start; the given locks (id, value, ...) are set once
	/// the menu is up, as earlier play would have left them.</summary>
	public static string Run(string i_commands, params object[] i_locks)
	{
		Prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid() + ".txt");
		Environment.SetEnvironmentVariable("UNITY_PREFS", Prefs);
		UnityEngine.Engine.Echo = true;
		StringWriter l_out = new StringWriter();
		Host.Start(l_out);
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
		Assert.Contains("[tap] UI/Controls/Touch", l_looks[4]);
		Assert.StartsWith("comic", l_looks[5]);
		Assert.StartsWith("world1", l_looks[6]);
		Assert.Contains("HUD/Health: X 3", l_looks[6]);
		Assert.Contains("HUD/Fuel: 10", l_looks[6]);
		Assert.Contains("[player] tile (0, 0)", l_looks[6]);
		Assert.Contains("unknown command: bogus", l_out);
		Assert.Contains("no object: Nowhere", l_out);
		Assert.DoesNotContain("Exception", l_out);
	}
}
