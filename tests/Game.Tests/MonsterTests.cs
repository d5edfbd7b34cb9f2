using UnityEngine;
using Xunit;

[Collection("engine")]
public class MonsterTests
{
	static string Play(int i_level, string i_commands, params object[] i_locks)
	{
		return Start.Level(2, i_level, i_commands, 1, i_locks);
	}

	static string Monster(string i_look)
	{
		int l_at = i_look.IndexOf("[monster] ");
		return l_at < 0 ? "" : i_look.Substring(l_at, i_look.IndexOf('\n', l_at) - l_at);
	}

	[Fact]
	public void EachKindOfMonsterSpawnsAndMovesByItsOwnRule()
	{
		foreach(int l_level in new[] { 1, 3, 4 })
		{
			string[] l_looks = Start.Looks(Play(l_level, "wait 1\nlook\nwait 2\nlook"));
			Assert.NotEqual("", Monster(l_looks[^2]));
			Assert.NotEqual(Monster(l_looks[^2]), Monster(l_looks[^1]));
		}
		string l_rabbit = Play(5, "wait 4\nlook");
		Assert.Contains("[monster] Rabbit(Clone) tile (0, 3)", Start.Looks(l_rabbit)[^1]);
		Assert.Contains("Hurt", l_rabbit);
		// the rabbit of level 9 shoots only once the player is in its sight
		string l_seen = Play(9, "wait 3\nlook\ntile 0 1\nwait 2\nlook");
		Assert.DoesNotContain("[monster] Shot(Clone)", Start.Looks(l_seen)[0]);
		Assert.Contains("hit-by:Shot(Clone)", l_seen);
		// the bat of level 10 hides from the player near it, then flies its row on
		string[] l_bat = Start.Looks(Start.Level(2, 10, "wait 0.5\nlook\nwait 2\nlook", 1, "keys", 10));
		Assert.Contains("[monster] Bat(Clone) tile (1, 1) hidden", l_bat[^2]);
		Assert.Contains("[monster] Bat(Clone) tile (0, 1)\n", l_bat[^1]);
		// the stealer walks its route to the power-up that appeared, takes it and goes back
		string l_steal = Play(6, "look\nwait 2\nlook");
		string[] l_stealer = Start.Looks(l_steal);
		Assert.Contains("powerups:Armor", l_steal);
		Assert.Contains("[monster] Stealer(Clone) tile (4, 2)", l_stealer[^2]);
		Assert.Contains("[monster] Stealer(Clone) tile (5, 3)", l_stealer[^1]);
		Assert.DoesNotContain("[power-up]", l_stealer[^1]);
		// the buried skeleton of level 2 rises two tiles from the player
		Assert.Contains("[monster] Skeleton(Clone) tile (0, 2)\n", Start.Looks(Start.Run("wait 1\ntap Play\ntap World2\nwait 1\ntap BtnLevel2\nwait 2.3\nlook", "lock.level.1", 2))[^1]);
	}

	[Fact]
	public void AMonsterHurtsThePlayerWhoThenFlashesAndArmorAbsorbsAHit()
	{
		string l_out = Play(2, "wait 1\nlook");
		Assert.Contains("HurtStep: ouch", l_out);
		Assert.Contains("health 2", Start.Looks(l_out)[^1]);
		string l_armored = Play(2, "tap ShopButton\nwait 1.5\ntap power.armor/Box\nwait 0.5\ntap power.armor/Side/Buy\nwait 1.5\nlook");
		Assert.Contains("hit-by:Skeleton", l_armored);
		Assert.DoesNotContain("HurtStep: ouch", l_armored);
		Assert.Contains("health 3", Start.Looks(l_armored)[^1]);
	}

	[Fact]
	public void AKilledMonsterPaysItsKillerAndAnotherOneComesFromTheStock()
	{
		string l_out = Play(2, "tap Mower1\nwait 0.5\nlook");
		Assert.Contains("coins:spawn value 2", l_out);
		Assert.Contains("[monster] Skeleton(Clone)", Start.Looks(l_out)[^1]);
	}

	[Fact]
	public void ABoughtCostumeDressesTheLevelsMonstersAndTheUpgradedMowerShowsItsLevel()
	{
		Assert.Contains("CostumeStep: the zombie wears its hat", Play(3, "wait 1", "shop.perso.zombie.1", 1));
		string l_plain = Play(3, "wait 1", "shop.upgrades.mower.1", 2);
		Assert.DoesNotContain("wears its hat", l_plain);
		Assert.Contains("Look2Step: mower 1 looks upgraded 2 times", l_plain);
	}

	const string c_twister = "wait 1\ntap ShopButton\nwait 1.5\ntap power.twister/Box\nwait 0.5\ntap power.twister/Side/Buy\nwait 0.2\n";

	[Fact]
	public void TheTiltedTwisterKillsTheMonsterAndBreaksTheRockInItsWayThenEnds()
	{
		// idle, the twister touches nothing: the monster that hurts the player beside it lives
		string l_idle = Start.Looks(Play(4, "wait 3\nlook"))[^1];
		Assert.Contains("health 2", l_idle);
		Assert.Contains("[monster] Turner(Clone)", l_idle);
		// from the row of the two ghosts that keep their tiles
		string l_out = Play(8, "tile 0 2\nwait 1.5\n" + c_twister + "tilt 1 0 0\nwait 2.5\nlook\nwait 2\nlook");
		Assert.Contains("[twister] tile (5, 2)", Start.Looks(l_out)[^2]);
		Assert.DoesNotContain("[monster]", Start.Looks(l_out)[^2]);
		Assert.Contains("coins:spawn value 2", l_out);
		Assert.DoesNotContain("[twister]", Start.Looks(l_out)[^1]);
		// the rock on tile (1,0) is gone, so the player walks onto it
		// the player stays on screen once the camera's view is set back
		Assert.Matches(@"\[player\] tile \(1, 0\) at screen \d+ \d+ ", Start.Looks(Start.Level(9, c_twister + "tilt 1 0 0\nwait 4\ntile 1 0\nwait 1\nlook"))[^1]);
	}

	[Fact]
	public void TheUpgradedSecondMowerLeavesAMineThatBlowsUpTheMonsterReachingIt()
	{
		const string c_mine = "tile 0 3\nwait 1.2\ntap Mower2\ntile 0 0\nwait 5\nlook";
		string l_out = Play(4, c_mine, "shop.upgrades.mower.2", 1);
		Assert.Contains("ArmStep: the mine is armed", l_out);
		Assert.Contains("ExplodeStep: boom", l_out);
		Assert.DoesNotContain("[monster]", Start.Looks(l_out)[^1]);
		Assert.DoesNotContain("ArmStep", Play(4, c_mine));
	}

	[Fact]
	public void TwoKillsInOneMowerRunPayTheComboBonusAndShowItsWord()
	{
		string l_out = Play(8, "tile 0 2\nwait 1.5\ntap Mower1\ntile 3 2\nwait 1\nlook");
		Assert.Contains("ShowStep: 2 kills combo", l_out);
		// the second kill's 2 coins and the bonus of 3
		Assert.Contains("coins:spawn value 5", l_out);
		Assert.Contains("[word] combo", Start.Looks(l_out)[^1]);
	}

	[Fact]
	public void AThumbtackLeftOnTheWayHoldsTheMonsterThatReachesIt()
	{
		// the tacks laid on the way to (2,0) catch the monster that follows
		string l_out = Play(4, "tap ShopButton\nwait 1.5\ntap power.thumbtack/Box\nwait 0.5\ntap power.thumbtack/Side/Buy\nwait 0.5\ntile 2 0\nwait 3.5\nlook\nwait 1.5\nlook");
		Assert.Contains("TrapStep: a monster is caught", l_out);
		Assert.Contains("[monster] Turner(Clone) tile (2, 0)", Start.Looks(l_out)[^2]);
		Assert.Contains("[monster] Turner(Clone) tile (2, 0)", Start.Looks(l_out)[^1]);
	}
}

[Collection("engine")]
public class MapPieceTests
{
	[Fact]
	public void AClosedDoorBlocksUntilItsSwitchOpensItAndATeleportCarriesThePlayer()
	{
		string[] l_looks = Start.Looks(Start.Level(2, 7, "tile 2 0\nwait 2\nlook\ntile 0 2\nwait 2\ntile 2 0\nwait 3\nlook\ntile 2 3\nwait 3\ntile 2 4\nwait 3\nlook\ntile 3 3\nwait 2\nlook", 1));
		Assert.Contains("[player] tile (0, 0)", l_looks[^4]);
		Assert.Contains("[player] tile (2, 0)", l_looks[^3]);
		Assert.Contains("[player] tile (5, 3)", l_looks[^2]);
		// carried once: he stays and goes on where he is sent
		Assert.Contains("[player] tile (3, 3)", l_looks[^1]);
	}

	[Fact]
	public void BreakingTheGhostTotemKillsEveryGhostAndNoneComesBack()
	{
		string l_out = Start.Level(2, 8, "tap Mower2\ntile 2 0\nwait 2\nlook\nwait 3\nlook", 1);
		Assert.Contains("TotemFallsStep: the totem falls", l_out);
		Assert.DoesNotContain("[monster]", Start.Looks(l_out)[^2]);
		Assert.DoesNotContain("[monster]", Start.Looks(l_out)[^1]);
	}
}
