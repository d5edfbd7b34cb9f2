/*
 * Builds one four-tile corridor map per test and checks it through the map's public calls. The
 * constructor fills the tile and wall matrices, places a rock, then calls Generate. One test walks
 * moves along row 0 while the rock is activated, deactivated and destroyed. The other converts
 * tiles to world positions and back, then destroys and regenerates the map.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class TiledMapTests
{
	TiledMap map;
	MapDestructibleTile rock;

	// A corridor of four tiles, open at both ends (a tunnel), with a wall between tiles 0 and 1 and a
	// destructible rock on tile 3.
	public TiledMapTests()
	{
		// Engine.Reset clears the shared engine state that every test in the "engine" collection
		// relies on.
		Engine.Reset();
		Engine.Echo = false;
		GameObject prefabs = new GameObject("prefabs");
		// Prefabs parented here stay inactive in the hierarchy.
		prefabs.SetActive(false);
		GameObject wall = new GameObject("wall"), floor = new GameObject("floor");
		wall.transform.parent = floor.transform.parent = prefabs.transform;
		map = new GameObject("map").AddComponent<TiledMap>();
		map.transform.position = new Vector3(5f, 0f, -3f);
		map._mapWidth = 4;
		map._mapHeight = 1;
		Layout(map._tiles, 4, 1, floor, (x, y) => true);
		// Five vertical wall slots bound four tiles. Only slot 1, between tiles 0 and 1, gets a
		// wall, so slots 0 and 4 leave both ends open.
		Layout(map._verticalWalls, 5, 1, wall, (x, y) => x == 1);
		// A wall above and below every tile leaves only left and right movement.
		Layout(map._horizontalWalls, 4, 2, wall, (x, y) => true);
		rock = new GameObject("rock").AddComponent<MapDestructibleTile>();
		rock.transform.parent = map.transform;
		rock.transform.position = map.Tile2World(new Vector2i(3, 0));
		map.Generate();
	}

	/// <summary>
	/// Cells where the predicate is false are left at their defaults.
	/// </summary>
	static void Layout(TileConfigMatrix m, int w, int h, GameObject prefab, System.Func<int, int, bool> where)
	{
		m._width = w;
		m._height = h;
		for(int x = 0; x < w; ++x)
			for(int y = 0; y < h; ++y)
				if(where(x, y))
					m[x, y] = new TileConfig { _prefab = prefab };
	}

	/// <summary>
	/// Checks a move along row 0 from column x to tx, requesting the right direction.
	/// </summary>
	bool Advance(int x, int tx)
	{
		Vector3 req = Vector3.right;
		return map.LineAdvancePossible(x, 0, tx, 0, ref req, true);
	}

	[Fact]
	public void WallsAndBlockingTilesStopMovesUntilTheTileOpensOrIsDestroyed()
	{
		Assert.False(Advance(0, 1));
		Assert.False(map.MovementAllowed(new Vector2i(0, 0), MovementDirection.Right));
		Assert.True(Advance(1, 2));
		Assert.False(Advance(2, 3));

		rock.MowerActivationStateChanged(true);
		Assert.True(Advance(1, 3));
		// Column 4 lies past the last tile, so this move goes through the open right end.
		Assert.True(Advance(3, 4));
		Assert.Equal(MovementDirection.Left | MovementDirection.Right, map.GetAllowedMovement(3, 0));
		rock.MowerActivationStateChanged(false);
		Assert.False(Advance(2, 3));

		List<Vector2i> destroyed = new List<Vector2i>();
		map._onTileDestroyed += (m, t) => destroyed.Add(t);
		map.DestroyTile(new Vector2i(3, 0));
		Assert.True(Advance(2, 3));
		Assert.Equal(new[] { new Vector2i(3, 0) }, destroyed);
		Assert.Equal(MovementDirection.Right, map.GetAllowedFreeMovement(0, 0));
	}

	[Fact]
	public void TilesConvertBothWaysAndTheMapGeneratesAgain()
	{
		for(int x = 0; x < 4; ++x)
			Assert.Equal(new Vector2i(x, 0), map.World2Tile(map.Tile2World(new Vector2i(x, 0))));
		GameObject first = map.TileInstanceGet(new Vector2i(1, 0));
		Assert.NotNull(map.WallInstanceGet(new Vector2i(1, 0), true));
		Assert.Null(map.WallInstanceGet(new Vector2i(4, 0), true));

		// A destroyed Unity object compares as false, so the first instance must be gone.
		map.Destroy();
		Assert.False(first);
		map.Generate();
		GameObject again = map.TileInstanceGet(new Vector2i(1, 0));
		Assert.True(again && again != first);
		Assert.Equal(map.Tile2World(new Vector2i(1, 0)), again.transform.position);
		Assert.False(Advance(0, 1));

		GameObject coin = new GameObject("coin");
		// Tile 2 is inside the map and gives false while still moving the coin there. Column 5 is
		// outside the map and gives true.
		Assert.False(map.PlaceObject(coin, new Vector2i(2, 0)));
		Assert.Equal(map.Tile2World(new Vector2i(2, 0)), coin.transform.position);
		Assert.True(map.PlaceObject(coin, new Vector2i(5, 0)));
	}
}
