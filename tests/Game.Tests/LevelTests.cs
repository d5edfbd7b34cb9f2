/*
 * Plays whole levels through Start.Level, which takes a level number, a script of commands (tile,
 * wait, look, tap, press, move, release, frames) and optionally a number and prefs key/value pairs
 * to preset, and returns what the run printed. Start.Looks splits that output into the snapshots
 * printed by each look, so [^1] is the last one. Start.Lock reads a saved prefs value afterwards,
 * and Host.Execute runs more commands on the level left running. The classes cover moving and
 * mowing, rewards, tiles, triggers, mowers, power-ups, compasses, game modes, pause, analytics and
 * tips.
 */
using UnityEngine;
using Xunit;

[Collection("engine")]
public class LevelTests
{
	[Fact]
	public void TapToGoWalksTheAllowedRouteAndNeverThroughAWall()
	{
		string[] l_looks = Start.Looks(Start.Level(1, "tile 2 0\nframes 5\nlook\nwait 2\nlook\ntile 5 0\nwait 3\nlook\ntile 5 3\nwait 4\nlook"));
		// the gardener runs, and the free mower's blades spin, while he goes
		Assert.Contains(" mower -1 playing run playing blades.spin", l_looks[^4]);
		Assert.Contains(" mower -1 playing idle playing blades.still", l_looks[^3]);
		// The tap on (5, 0) leaves the player on (2, 0), while (5, 3) is then reached by another
		// way.
		Assert.Contains("[player] tile (2, 0)", l_looks[^2]);
		Assert.Contains("[player] tile (5, 3)", l_looks[^1]);
	}

	[Fact]
	public void TheJoystickMovesAlongOneAxis()
	{
		// The first drag is 150 across and 20 down, so only x moves, to column 2; the second is 10
		// across and 150 down, so only y moves, to row 2.
		string[] l_looks = Start.Looks(Start.Level(1, "press 150 150\nmove 300 170\nwait 0.6\nrelease\nlook\npress 150 150\nmove 160 300\nwait 0.6\nrelease\nlook", 0));
		Assert.Contains("[player] tile (2, 0)", l_looks[^2]);
		Assert.Contains("[player] tile (2, 2)", l_looks[^1]);
	}

	[Fact]
	public void MowingTheLastGrassEndsTheLevelWithItsRewards()
	{
		string[] l_looks = Start.Looks(Start.Level(1, Start.MowAll + "look\ntap Success/Next\nwait 3\nlook"));
		Assert.Contains("HUD/Success/GrassTrophy: Level complete", l_looks[^2]);
		Assert.Contains("HUD/Success/NewTime: New!", l_looks[^2]);
		Assert.Contains("HUD/Success/KillsCoins: 66", l_looks[^2]);
		Assert.Contains("HUD/Success/CoinsBefore: 100", l_looks[^2]);
		// The level stops running while the Success panel shows, and after Next a level runs
		// again.
		Assert.Contains("[level] running False", l_looks[^2]);
		Assert.Equal(1, Start.Lock("lock.level.0.0.completed"));
		Assert.Equal(10, Start.Lock("lock.level.0"));
		Assert.Contains("[level] running True", l_looks[^1]);
		Assert.Contains("grass 23", l_looks[^1]);
	}
}

[Collection("engine")]
public class LevelPlayTests
{
	[Fact]
	public void FlowersSpawnCoinsThatArePickedUpAndBadGrassHurts()
	{
		string[] l_looks = Start.Looks(Start.Level(1, "tile 2 0\nwait 2\nlook"));
		// The pattern accepts 103 to 119 coins, so the flower pickups may vary from run to run.
		Assert.Matches(@"\[level\] running True health 3 coins 1(0[3-9]|1[0-9]) fuel 11", l_looks[^1]);
		string l_bad = Start.Level(7, "tile 0 3\nwait 2\nlook");
		Assert.Contains("[level] running True health 2", Start.Looks(l_bad)[^1]);
		Assert.Contains("SpinesStep: the bad grass pricks", l_bad);
		Assert.Contains(": player.hurt volume", l_bad);
	}

	[Fact]
	public void TheTileThePlayerStandsOnTurnsSeeThroughAndTheOneHeLeftSolidAgain()
	{
		string l_out = Start.Level(4, "look\ntile 1 0\nwait 1\nlook\ntile 2 0\nwait 1\nlook\ntile 2 1\nwait 1\ntile 1 1\nwait 1\nlook\ntile 0 1\nwait 1\ntile 0 2\nwait 1\nlook\ntile 0 0\nwait 1");
		string[] l_looks = Start.Looks(l_out);
		// the tuft is thinned to 3 or 4 of its 8 leaves, and its full drawing is gone
		Assert.InRange(l_looks[0].Split("[sample] Leaf ").Length - 1, 3, 4);
		Assert.DoesNotContain("FullTuft", l_looks[0]);
		// Each look comes a second after a move: [0] before any move, [1] on (1, 0), [2] on (2,
		// 0), [3] after (2, 1) then (1, 1), and [4] after (0, 1) and the blocked (0, 2).
		Assert.Contains("HidingTile(Clone) at (1.7, 0.0, 0.6) turned 0 scale 1 hidden", l_looks[1]);
		Assert.Contains("HidingTile(Clone) at (1.7, 0.0, 0.6) turned 0 scale 1\n", l_looks[2]);
		Assert.Contains("GlassTile(Clone) at (2.8, 0.0, 0.6) turned 0 scale 1 material see-through", l_looks[2]);
		// the tile beside the proxy turns see-through
		Assert.Contains("GlassTile(Clone) at (2.8, 0.0, 0.6) turned 0 scale 1 material solid", l_looks[3]);
		Assert.Contains("HidingTile(Clone) at (2.8, 0.0, 1.7) turned 0 scale 1 hidden", l_looks[3]);
		// the hedge blocks the way
		Assert.Contains("[player] tile (0, 1)", l_looks[4]);
		// By then the tile hidden in [3] shows again.
		Assert.Contains("HidingTile(Clone) at (2.8, 0.0, 1.7) turned 0 scale 1\n", l_looks[4]);
		Assert.Matches(@"FadeOutStep: the tile fades out[\s\S]*FadeInStep: the tile fades in", l_out);
	}

	[Fact]
	public void TriggersFireAfterSecondsWithNoMowingAndOnALifeDropThatSkipsAValue()
	{
		// Start.Level leaves level 2 running, so the triggers below are enabled on it and
		// Host.Execute goes on from there.
		Start.Level(2, "wait 1");
		int l_idle = 0, l_life = 0;
		new LevelTriggerConfig { _kind = LevelTriggerConfig.EKind.LastGrassTime, _value = 2 }.TriggerEnable(t => l_idle++);
		new LevelTriggerConfig { _kind = LevelTriggerConfig.EKind.LifeLowerThan, _value = 3 }.TriggerEnable(t => l_life++);
		Host.Execute("wait 3");
		// Health jumps from 3 to 1, skipping 2, and LifeLowerThan 3 still fires exactly once; the
		// idle trigger fired once in the 3 s with no mowing, past its 2 s.
		GVars.Instance._manager.Set(GVars._health_str, 1);
		Assert.Equal(1, l_idle);
		Assert.Equal(1, l_life);
	}

	[Fact]
	public void PaidMowersSpendFuelWhileTheyLastThenTheNormalOneReturns()
	{
		// mower -1 is the normal mower: Mower1 is gone again by the second look, six seconds on.
		string[] l_looks = Start.Looks(Start.Level(2, "tap Mower1\nlook\nwait 6\nlook\ntap Mower2\nlook"));
		Assert.Contains("fuel 7", l_looks[^3]);
		Assert.Contains("mower 1", l_looks[^3]);
		Assert.Contains("mower -1", l_looks[^2]);
		Assert.Contains("mower 2", l_looks[^1]);
		Assert.Contains("fuel 4", l_looks[^1]);
		// On level 9 the normal mower stops at (0, 0) before the Rock; with Mower2 the same tap
		// reaches (2, 0) and the Rock is gone.
		string[] l_rock = Start.Looks(Start.Level(9, "tile 2 0\nwait 2\nlook\ntap Mower2\ntile 2 0\nwait 2\nlook"));
		Assert.Contains("[player] tile (0, 0)", l_rock[^2]);
		Assert.Contains("[player] tile (2, 0)", l_rock[^1]);
		Assert.Null(GameObject.Find("Rock"));
	}

	[Fact]
	public void APowerUpAppearsOnTheMapAndItsPowerRunsWithTheHudCountdown()
	{
		string[] l_looks = Start.Looks(Start.Level(6, "tile 2 0\nwait 2\ntile 2 2\nwait 2\ntile 4 2\nwait 2\nlook\nwait 8\nlook"));
		Assert.Contains(" god", l_looks[^2]);
		Assert.Contains("HUD/PowerUp", l_looks[^2]);
		Assert.DoesNotContain(" god", l_looks[^1]);
		// The same route with shop.upgrades.death preset to 5 must still show god 6.5 s after
		// reaching (4, 2).
		string l_upgraded = Start.Looks(Start.Level(6, "tile 2 0\nwait 2\ntile 2 2\nwait 2\ntile 4 2\nwait 6.5\nlook", 1, "shop.upgrades.death", 5))[^1];
		Assert.Contains(" god", l_upgraded);
	}

	[Fact]
	public void OwnedCompassesShowTheWayToTheGrassAndToAPowerUpOnceOneIsOut()
	{
		// The grass compass shows from the start, the power-up compass only once mowing (2, 0) has
		// brought a power-up out, and without the upgrades no grass compass shows at all.
		string[] l_looks = Start.Looks(Start.Level(6, "look\ntile 2 0\nwait 2\nlook", 1, "shop.upgrades.compass.power", 1, "shop.upgrades.compass.grass", 1));
		Assert.Contains("HUD/GrassCompass/Arrow [sprite] arrow", l_looks[^2]);
		Assert.DoesNotContain("HUD/PowerUpCompass", l_looks[^2]);
		Assert.Contains("HUD/PowerUpCompass/Arrow [sprite] arrow", l_looks[^1]);
		Assert.DoesNotContain("HUD/GrassCompass", Start.Looks(Start.Level(6, "look"))[^1]);
	}
}

[Collection("engine")]
public class LevelModeTests
{
	[Fact]
	public void TimeAttackWarnsThenFailsTimeSurviveEndsAndDarkTurnsTheLightOff()
	{
		string[] l_attack = Start.Looks(Start.Level(3, "wait 15\nlook\nwait 20\nlook"));
		// Fifteen seconds in, the clock starts with 00:1; by 35 s time is up and, with no
		// continues preset, the game-over panel offers Retry without a Continue.
		Assert.Contains("HUD/Time/Clock: 00:1", l_attack[^2]);
		Assert.Contains("[tap] HUD/GameOver/Retry", l_attack[^1]);
		Assert.DoesNotContain("ContinuePanel/Continue", l_attack[^1]);
		string[] l_survive = Start.Looks(Start.Level(4, "wait 35\nlook"));
		Assert.Contains("HUD/Success/GrassTrophy: Level complete", l_survive[^1]);
		Start.Level(2, "wait 3");
		// Level 2 runs dark, with its Light under 0.5 intensity after 3 s, and level 5 does not.
		Assert.True(GameObject.FindWithTag("Light").GetComponent<Light>().intensity < 0.5f);
		Start.Level(5, "wait 3");
		Assert.True(GameObject.FindWithTag("Light").GetComponent<Light>().intensity > 0.5f);
	}

	[Fact]
	public void GameOverOffersAContinueThatRaisesThePlayerAndExitWorks()
	{
		string l_out = Start.Level(7, "tile 0 3\nwait 2\ntile 5 3\nwait 3\nlook\ntap Continue\nwait 3\nlook\ntile 5 3\nwait 3\ntap Continue\nlook\ntap GameOver/Exit\nwait 2\nlook", 1, "shop.consumibles.continues", 1);
		// With one continue preset, the first death offers Continue, which restores health 3 and
		// uses the continue up; the second death shows NoContinues, and Exit returns to the menu
		// scene.
		string[] l_looks = Start.Looks(l_out);
		Assert.Contains("GAME OVER", l_out);
		Assert.Contains("[tap] HUD/GameOver/ContinuePanel/Continue", l_looks[^4]);
		Assert.Contains("[level] running True health 3", l_looks[^3]);
		Assert.Equal(0, Start.Lock("shop.consumibles.continues"));
		Assert.Contains("HUD/GameOver/ContinuePanel/NoContinues", l_looks[^2]);
		Assert.StartsWith("menu", l_looks[^1]);
	}

	[Fact]
	public void PauseFromTheButtonOrTheAppLeavingOpensThePausePanel()
	{
		string[] l_looks = Start.Looks(Start.Level(2, "tile 2 0\nwait 2\ntap Pause\nwait 1.1\nlook\ntap PausePanel/Continue\nwait 1.1\nlook\npause\nresume\nwait 1.1\nlook\ntap PausePanel/Retry\nwait 3\nlook\ntile 2 0\nwait 2\nlook\ntap Pause\nwait 1.1\ntap PausePanel/Exit\nwait 2\nlook"));
		// pause then resume stands for the app leaving and coming back; the panel it opens shows
		// through its Retry, which restarts the player on (0, 0).
		Assert.Contains("[tap] HUD/PausePanel/Continue", l_looks[^6]);
		Assert.DoesNotContain("PausePanel", l_looks[^5]);
		Assert.Contains("[tap] HUD/PausePanel/Retry", l_looks[^4]);
		Assert.Contains("[player] tile (0, 0)", l_looks[^3]);
		// after Retry the grass still standing counts too: mowing the same tiles again ends nothing
		Assert.Contains("[level] running True", l_looks[^2]);
		Assert.StartsWith("menu", l_looks[^1]);
	}

	[Fact]
	public void TheLevelEndBonusConvertsToKeysAndOnlyTheFirstCompletionRewardsTrophies()
	{
		Start.Level(2, Start.MowAll, 1, "lock.level.0", 2);
		// level 2: 60 coins, doubled the first time, +110% time, +120% kills: 100 + 258 = 358 = 2 keys + 58
		Assert.Equal(58, Start.Lock("coins"));
		Assert.Equal(5, Start.Lock("keys"));
		Assert.Equal(3, Start.Lock("lock.level.0"));
		Start.Level(2, Start.MowAll, 1, "lock.level.0.1.completed", 1, "lock.level.0.1.time", 1, "lock.level.0.1.kills", 1);
		// again: 100 + 60 = 160 = 1 key + 10, and no key for trophies already held
		Assert.Equal(10, Start.Lock("coins"));
		// Keys are not carried over from the first run, so this reads 1, not 6.
		Assert.Equal(1, Start.Lock("keys"));
	}

	[Fact]
	public void LevelStatsReachTheAnalyticsStandIn()
	{
		string l_out = Start.Level(2, "tile 2 0\nwait 2");
		Assert.Contains("[GA] area level-1-1", l_out);
		Assert.Contains("[GA] design level-1-1:start", l_out);
		Assert.Contains("[GA] design level-1-1:fuel value 1", l_out);
	}
}

[Collection("engine")]
public class LevelTipTests
{
	[Fact]
	public void TheLevelsDialogueHoldsItsStartUntilSkipped()
	{
		string[] l_looks = Start.Looks(Start.Level(8, "look\ntap ComicInGame/Skip\nwait 1\nlook"));
		Assert.Contains("ComicInGame/Left/Text/Label: Another lawn, another day.", l_looks[^2]);
		Assert.Contains("[level] running False", l_looks[^2]);
		Assert.DoesNotContain("ComicInGame/Left", l_looks[^1]);
		Assert.Contains("[level] running True", l_looks[^1]);
	}

	[Fact]
	public void TipsShowOnTheirTileOrConditionOnceAndTheBlockingTipWaitsForATap()
	{
		string l_out = Start.Level(8, "tap ComicInGame/Skip\nwait 1\ntile 1 0\nwait 1\nlook\nwait 2\ntile 0 0\nwait 2\ntile 2 0\nwait 2\nlook\n"
			+ "tile 2 1\nwait 1\nlook\nwait 8\nlook\npress 100 100\nrelease\nwait 1\nlook");
		string[] l_looks = Start.Looks(l_out);
		// Looks in order: after (1, 0); after crossing (1, 0) again on the way from (0, 0) to (2,
		// 0); on (2, 1); 8 s later; and after the screen tap.
		Assert.Contains("ComicInGame/TipBox/Text: Mow around the flowers for coins", l_looks[^5]);
		// once a level: crossing its tile again shows nothing
		Assert.DoesNotContain("TipBox", l_looks[^4]);
		Assert.Contains("ComicInGame/TipBox/Text: Keep going, the fuel runs low", l_looks[^3]);
		// tip.mowed saved as 1 is what keeps this tip away on later starts.
		Assert.Equal(1, Start.Lock("tip.mowed"));
		Assert.Contains("ComicInGame/TipBox/Text: Tap to go on", l_looks[^2]);
		// paused until the tap
		Assert.True(l_out.IndexOf("Unpause Before BlockTip") > l_out.IndexOf("Text: Tap to go on"));
		Assert.DoesNotContain("TipBox", l_looks[^1]);
		// once in a lifetime: the next start does not show it again
		Assert.DoesNotContain("Keep going", Start.Again("wait 1\ntap Play\ntap World1\nwait 1\ntap BtnLevel8\nwait 3\ntap ComicInGame/Skip\nwait 1\ntile 1 0\nwait 3\ntile 0 0\nwait 2\ntile 2 0\nwait 2\ntile 2 1\nwait 1\nlook"));
		// stopped while it waits, the blocking tip hides and lets the level run again
		Start.Level(8, "tap ComicInGame/Skip\nwait 14");
		// After 14 s the blocking tip is up and waiting when Stop is called.
		BlockingTipEffect.FindById("tip-blocking").Stop();
		Host.Execute("wait 1");
		Host.Execute("look");
		// Start.Out holds the output so far, so its last look is the one just taken.
		Assert.DoesNotContain("TipBox", Start.Looks(Start.Out.ToString())[^1]);
		Assert.Contains("[level] running True", Start.Looks(Start.Out.ToString())[^1]);
	}
}
