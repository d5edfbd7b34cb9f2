using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class EnemyTests : IEnemyKiller
{
	readonly List<int> coins = new List<int>();
	public void MonsterKilled(Transform i_monsterPos, int i_generatedCoins) { coins.Add(i_generatedCoins); }

	TiledMap map;
	MonsterGenerator generator;

	// A closed corridor of four tiles with a wall between tiles 2 and 3, and a generator on tile 0
	// with two random walkers in stock, one alive at a time.
	public EnemyTests()
	{
		Engine.Reset();
		Engine.Echo = false;
		GameObject globals = new GameObject("globals");
		globals.SetActive(false);
		GVars vars = globals.AddComponent<GVars>();
		globals.AddComponent<GlobalsManager>()._managedScript = vars;
		vars._levelRunning = true;
		globals.SetActive(true);
		new GameObject("persos").AddComponent<PersoManager>();

		GameObject prefabs = new GameObject("prefabs");
		prefabs.SetActive(false);
		GameObject wall = new GameObject("wall");
		wall.transform.parent = prefabs.transform;
		GameObject monster = new GameObject("monster");
		monster.transform.parent = prefabs.transform;
		monster.AddComponent<EnemyRandom>();

		map = new GameObject("map").AddComponent<TiledMap>();
		map._mapWidth = 4;
		map._mapHeight = 1;
		Fill(map._verticalWalls, 5, 1, wall, x => x != 1 && x != 2);
		Fill(map._horizontalWalls, 4, 2, wall, x => true);
		map.Generate();

		generator = new GameObject("generator").AddComponent<MonsterGenerator>();
		generator._map = map;
		generator._config = new MonsterGeneratorConfig
		{
			_monster = monster, _availableMonsters = 2, _spawnCheckTime = 1f, _monsterSpeed = 3f,
			_randomConfig = new MonsterGeneratorConfig.RandomConfig()
		};
	}

	static void Fill(TileConfigMatrix m, int w, int h, GameObject prefab, System.Func<int, bool> where)
	{
		m._width = w;
		m._height = h;
		for(int x = 0; x < w; ++x)
			for(int y = 0; y < h; ++y)
				if(where(x))
					m[x, y] = new TileConfig { _prefab = prefab };
	}

	[Fact]
	public void GeneratedMonstersWalkWhereTheMapAllowsAndAKillCountsAndRespawns()
	{
		Engine.Frames(3);
		EnemyRandom walker = Object.FindObjectOfType(typeof(EnemyRandom)) as EnemyRandom;
		Assert.NotNull(walker);
		Assert.Equal(1, GVars.Instance._monstersAlive);
		HashSet<int> visited = new HashSet<int>();
		for(int i = 0; i < 300; ++i)
		{
			Engine.Frame();
			visited.Add(walker.TileCoord.x);
			Assert.Equal(0, walker.TileCoord.y);
		}
		Assert.Equal(new HashSet<int> { 0, 1, 2 }, visited);

		walker.SendMessage("Kill", this);
		Engine.Frame();
		Assert.False(walker);
		Assert.Equal(0, GVars.Instance._monstersAlive);
		Assert.True(coins.Count == 1 && coins[0] >= 1 && coins[0] <= 5);
		Assert.False(generator.KillAchievementCheck());

		Engine.RunSeconds(1.1f);
		EnemyRandom second = Object.FindObjectOfType(typeof(EnemyRandom)) as EnemyRandom;
		Assert.True(second && second != walker);
		second.SendMessage("Kill", (object)null);
		Engine.RunSeconds(1.1f);
		Assert.NotNull(Object.FindObjectOfType(typeof(EnemyRandom)));
		Assert.Single(coins);
		Assert.Empty(Engine.Errors);
	}
}
