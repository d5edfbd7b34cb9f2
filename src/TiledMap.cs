using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's grid of _mapWidth x _mapHeight tiles, laid from _bottomLeft (in the map's space) with
/// a pitch of tile size plus wall thickness. Generate builds the floor tiles and the walls from their
/// layouts, takes in the MapTile children placed on the map, and works out the moves each tile
/// allows: a wall or a blocking tile stops a move; a missing border wall lets the move wrap to the
/// other side of the map.
/// </summary>
public class TiledMap : MonoBehaviour
{
	public int _mapWidth = 10;
	public int _mapHeight = 10;
	public Vector2 _tileSize = new Vector2(1.0f, 1.0f);
	public float _wallThickness = 0.1f;
	public Vector3 _bottomLeft = Vector3.zero;

	// Layouts: each cell's prefab and rotation. Walls are indexed by their low corner: the vertical
	// wall (x, y) is the left side of tile (x, y) and the horizontal wall (x, y) its bottom side.
	public TileConfigMatrix _tiles = new TileConfigMatrix();
	public TileConfigMatrix _verticalWalls = new TileConfigMatrix();
	public TileConfigMatrix _horizontalWalls = new TileConfigMatrix();

	public event Action<TiledMap, Vector2i> _onTileDestroyed;

	private GameObject[,] p_tileInstances;
	private GameObject[,] p_verticalWallInstances;
	private GameObject[,] p_horizontalWallInstances;
	private MapTile[,] p_mapTiles;
	private MovementDirection[,] p_allowed;
	private Dictionary<Vector2i, MovementDirection> p_exceptions = new Dictionary<Vector2i, MovementDirection>();
	private Transform p_generated;
	private Vector2i p_playerTile = Vector2i.invalid;

	/// <summary>
	/// Distance between the centres of two neighbouring tiles.
	/// </summary>
	public Vector3 _Delta
	{
		get { return new Vector3(_wallThickness + _tileSize.x, 0.0f, _wallThickness + _tileSize.y); }
	}

	// ---------------------------------------------------------------- build

	public void Generate()
	{
		Destroy();
		p_tileInstances = new GameObject[_mapWidth, _mapHeight];
		p_verticalWallInstances = new GameObject[_mapWidth + 1, _mapHeight];
		p_horizontalWallInstances = new GameObject[_mapWidth, _mapHeight + 1];
		p_mapTiles = new MapTile[_mapWidth, _mapHeight];
		p_allowed = new MovementDirection[_mapWidth, _mapHeight];

		p_generated = new GameObject("Generated").transform;
		p_generated.parent = transform;
		p_generated.localPosition = Vector3.zero;
		p_generated.localRotation = Quaternion.identity;

		Vector3 l_delta = _Delta;
		for(int x = 0; x <= _mapWidth; ++x)
		{
			for(int y = 0; y <= _mapHeight; ++y)
			{
				Vector3 l_corner = _bottomLeft + new Vector3(x * l_delta.x, 0.0f, y * l_delta.z);
				if(x < _mapWidth && y < _mapHeight)
				{
					p_tileInstances[x, y] = Create(_tiles, x, y, l_corner + new Vector3(l_delta.x * 0.5f, 0.0f, l_delta.z * 0.5f));
				}
				if(y < _mapHeight)
				{
					p_verticalWallInstances[x, y] = Create(_verticalWalls, x, y, l_corner + new Vector3(0.0f, 0.0f, l_delta.z * 0.5f));
				}
				if(x < _mapWidth)
				{
					p_horizontalWallInstances[x, y] = Create(_horizontalWalls, x, y, l_corner + new Vector3(l_delta.x * 0.5f, 0.0f, 0.0f));
				}
			}
		}

		// Tiles placed on the map (doors, blocking and destructible tiles) and those the layout made.
		foreach(MapTile l_tile in GetComponentsInChildren<MapTile>(true))
		{
			Vector2i l_pos = World2Tile(l_tile.transform.position);
			if(Inside(l_pos.x, l_pos.y))
			{
				p_mapTiles[l_pos.x, l_pos.y] = l_tile;
			}
		}

		for(int x = 0; x < _mapWidth; ++x)
		{
			for(int y = 0; y < _mapHeight; ++y)
			{
				p_allowed[x, y] = AllowedCalc(x, y);
			}
		}

		List<MapLockedAction> l_actions = new List<MapLockedAction>();
		foreach(MonoBehaviour l_script in GetComponentsInChildren<MonoBehaviour>(true))
		{
			if(l_script is MapLockedAction)
			{
				l_actions.Add((MapLockedAction)l_script);
			}
		}
		foreach(MapLockedAction l_action in l_actions)
		{
			l_action.MapLocked(this);
		}
		foreach(MapLockedAction l_action in l_actions)
		{
			l_action.MapActivated(this);
		}
	}

	private GameObject Create(TileConfigMatrix i_layout, int i_x, int i_y, Vector3 i_pos)
	{
		TileConfig l_config = i_layout != null ? i_layout[i_x, i_y] : null;
		return l_config != null ? l_config.InstanceCreate(p_generated, i_pos) : null;
	}

	/// <summary>
	/// Undoes Generate: the tiles and walls it made are destroyed, so the map can be generated again.
	/// </summary>
	public void Destroy()
	{
		if(p_generated != null)
		{
			DestroyImmediate(p_generated.gameObject);
		}
		p_generated = null;
		p_tileInstances = null;
		p_verticalWallInstances = null;
		p_horizontalWallInstances = null;
		p_mapTiles = null;
		p_allowed = null;
		p_exceptions.Clear();
	}

	// ---------------------------------------------------------------- positions

	private bool Inside(int i_x, int i_y)
	{
		return i_x >= 0 && i_y >= 0 && i_x < _mapWidth && i_y < _mapHeight;
	}

	public Vector2i World2Tile(Vector3 i_pos)
	{
		Vector3 l_local = transform.InverseTransformPoint(i_pos) - _bottomLeft;
		Vector3 l_delta = _Delta;
		return new Vector2i(Mathf.FloorToInt(l_local.x / l_delta.x), Mathf.FloorToInt(l_local.z / l_delta.z));
	}

	/// <summary>
	/// World position of the tile's centre.
	/// </summary>
	public Vector3 Tile2World(Vector2i i_tile)
	{
		Vector3 l_delta = _Delta;
		return transform.TransformPoint(_bottomLeft + new Vector3((i_tile.x + 0.5f) * l_delta.x, 0.0f, (i_tile.y + 0.5f) * l_delta.z));
	}

	public void MatrixPosCalc(Vector2i i_tile, out Vector3 o_pos)
	{
		o_pos = Tile2World(i_tile);
	}

	/// <summary>
	/// Keeps the transform over the map, between the centres of its border tiles.
	/// </summary>
	public void TransformClamp(Transform i_transform)
	{
		Vector3 l_delta = _Delta;
		Vector3 l_local = transform.InverseTransformPoint(i_transform.position);
		l_local.x = Mathf.Clamp(l_local.x, _bottomLeft.x + l_delta.x * 0.5f, _bottomLeft.x + (_mapWidth - 0.5f) * l_delta.x);
		l_local.z = Mathf.Clamp(l_local.z, _bottomLeft.z + l_delta.z * 0.5f, _bottomLeft.z + (_mapHeight - 0.5f) * l_delta.z);
		i_transform.position = transform.TransformPoint(l_local);
	}

	// ---------------------------------------------------------------- movement

	private bool Blocking(int i_x, int i_y)
	{
		MapTile l_tile = p_mapTiles != null && Inside(i_x, i_y) ? p_mapTiles[i_x, i_y] : null;
		return l_tile != null && l_tile.IsBlocking();
	}

	private bool Wall(int i_x, int i_y, bool i_vertical)
	{
		return WallInstanceGet(new Vector2i(i_x, i_y), i_vertical) != null;
	}

	private MovementDirection AllowedCalc(int i_x, int i_y)
	{
		MovementDirection l_allowed = MovementDirection.None;
		if(Blocking(i_x, i_y))
		{
			return l_allowed;
		}
		// A move off the border wraps to the other side of the map, where both borders are open.
		if(!Wall(i_x, i_y, true) && (i_x > 0 || !Wall(_mapWidth, i_y, true)) && !Blocking((i_x + _mapWidth - 1) % _mapWidth, i_y))
		{
			l_allowed |= MovementDirection.Left;
		}
		if(!Wall(i_x + 1, i_y, true) && (i_x < _mapWidth - 1 || !Wall(0, i_y, true)) && !Blocking((i_x + 1) % _mapWidth, i_y))
		{
			l_allowed |= MovementDirection.Right;
		}
		if(!Wall(i_x, i_y, false) && (i_y > 0 || !Wall(i_x, _mapHeight, false)) && !Blocking(i_x, (i_y + _mapHeight - 1) % _mapHeight))
		{
			l_allowed |= MovementDirection.Down;
		}
		if(!Wall(i_x, i_y + 1, false) && (i_y < _mapHeight - 1 || !Wall(i_x, 0, false)) && !Blocking(i_x, (i_y + 1) % _mapHeight))
		{
			l_allowed |= MovementDirection.Up;
		}
		MovementDirection l_exception;
		if(p_exceptions.TryGetValue(new Vector2i(i_x, i_y), out l_exception))
		{
			l_allowed |= l_exception;
		}
		return l_allowed;
	}

	/// <summary>
	/// Works out again the moves of a tile and of its neighbours (after a door opens or closes, or a
	/// tile is destroyed).
	/// </summary>
	public void AllowedMovementRecalc(Vector2i i_tile)
	{
		if(p_allowed == null)
		{
			return;
		}
		Vector2i[] l_tiles = {
			i_tile,
			new Vector2i((i_tile.x + 1) % _mapWidth, i_tile.y),
			new Vector2i((i_tile.x + _mapWidth - 1) % _mapWidth, i_tile.y),
			new Vector2i(i_tile.x, (i_tile.y + 1) % _mapHeight),
			new Vector2i(i_tile.x, (i_tile.y + _mapHeight - 1) % _mapHeight)
		};
		foreach(Vector2i l_tile in l_tiles)
		{
			if(Inside(l_tile.x, l_tile.y))
			{
				p_allowed[l_tile.x, l_tile.y] = AllowedCalc(l_tile.x, l_tile.y);
			}
		}
	}

	/// <summary>
	/// Opens a passage out of the tile in that direction, whatever wall stands there (teleports).
	/// </summary>
	public void MovementExceptionAllow(Vector2i i_tile, MovementDirection i_dir)
	{
		MovementDirection l_current;
		p_exceptions.TryGetValue(i_tile, out l_current);
		p_exceptions[i_tile] = l_current | i_dir;
		AllowedMovementRecalc(i_tile);
	}

	public MovementDirection GetAllowedMovement(int i_x, int i_y)
	{
		return p_allowed != null && Inside(i_x, i_y) ? p_allowed[i_x, i_y] : MovementDirection.None;
	}

	/// <summary>
	/// Moves of an ethereal walker: through walls and blocking tiles, never off the map.
	/// </summary>
	public MovementDirection GetAllowedFreeMovement(int i_x, int i_y)
	{
		MovementDirection l_allowed = MovementDirection.None;
		if(!Inside(i_x, i_y))
		{
			return l_allowed;
		}
		if(i_x > 0) l_allowed |= MovementDirection.Left;
		if(i_x < _mapWidth - 1) l_allowed |= MovementDirection.Right;
		if(i_y > 0) l_allowed |= MovementDirection.Down;
		if(i_y < _mapHeight - 1) l_allowed |= MovementDirection.Up;
		return l_allowed;
	}

	public bool MovementAllowed(Vector2i i_tile, MovementDirection i_dir)
	{
		return MovementAllowed(i_tile.x, i_tile.y, i_dir, true);
	}

	/// <summary>
	/// Whether the tile allows a move in any of the directions (its own blocking state counts: every
	/// caller asks for that).
	/// </summary>
	public bool MovementAllowed(int i_x, int i_y, MovementDirection i_dir, bool i_checkBlocking)
	{
		if(!Inside(i_x, i_y) || p_allowed == null)
		{
			return false;
		}
		return (p_allowed[i_x, i_y] & i_dir) != MovementDirection.None;
	}

	/// <summary>
	/// Whether a straight walk from (i_x, i_y) to the target, on one row or column, passes no wall and
	/// no blocking tile. The target may be one step off the border, where the map wraps. When it is
	/// possible and i_setRequest is true, io_moveReq becomes the unit step towards the target (zero for
	/// the same tile); otherwise it is left as it is.
	/// </summary>
	public bool LineAdvancePossible(int i_x, int i_y, int i_targetX, int i_targetY, ref Vector3 io_moveReq, bool i_setRequest)
	{
		if(i_x != i_targetX && i_y != i_targetY)
		{
			return false;
		}
		int l_x = i_x, l_y = i_y;
		bool l_possible = true;
		while(l_possible && (l_x != i_targetX || l_y != i_targetY))
		{
			MovementDirection l_dir = i_targetX > l_x ? MovementDirection.Right : i_targetX < l_x ? MovementDirection.Left :
				i_targetY > l_y ? MovementDirection.Up : MovementDirection.Down;
			if(!MovementAllowed(l_x, l_y, l_dir, true))
			{
				return false;
			}
			l_x += l_dir == MovementDirection.Right ? 1 : l_dir == MovementDirection.Left ? -1 : 0;
			l_y += l_dir == MovementDirection.Up ? 1 : l_dir == MovementDirection.Down ? -1 : 0;
			// Stepped off the border: the wrap is the walk's end.
			l_possible = Inside(l_x, l_y) || (l_x == i_targetX && l_y == i_targetY);
		}
		if(l_possible && i_setRequest)
		{
			io_moveReq = new Vector3(Math.Sign(i_targetX - i_x), 0.0f, Math.Sign(i_targetY - i_y));
		}
		return l_possible;
	}

	/// <summary>
	/// Whether one sees the other tile: same row or column, and no wall or blocking tile between.
	/// </summary>
	public bool LineOfSight(int i_x0, int i_y0, int i_x1, int i_y1)
	{
		Vector3 l_unused = Vector3.zero;
		return Inside(i_x0, i_y0) && Inside(i_x1, i_y1) && LineAdvancePossible(i_x0, i_y0, i_x1, i_y1, ref l_unused, true);
	}

	// ---------------------------------------------------------------- instances

	public GameObject TileInstanceGet(Vector2i i_tile)
	{
		return p_tileInstances != null && Inside(i_tile.x, i_tile.y) ? p_tileInstances[i_tile.x, i_tile.y] : null;
	}

	public GameObject WallInstanceGet(Vector2i i_tile)
	{
		return WallInstanceGet(i_tile, false);
	}

	/// <summary>
	/// The wall made at the tile's low corner: its left side (vertical) or its bottom side.
	/// </summary>
	public GameObject WallInstanceGet(Vector2i i_tile, bool i_vertical)
	{
		GameObject[,] l_walls = i_vertical ? p_verticalWallInstances : p_horizontalWallInstances;
		if(l_walls == null || i_tile.x < 0 || i_tile.y < 0 || i_tile.x >= l_walls.GetLength(0) || i_tile.y >= l_walls.GetLength(1))
		{
			return null;
		}
		return l_walls[i_tile.x, i_tile.y];
	}

	/// <summary>
	/// The tile no longer counts for movement; listeners are told.
	/// </summary>
	public void DestroyTile(Vector2i i_tile)
	{
		if(p_mapTiles != null && Inside(i_tile.x, i_tile.y))
		{
			p_mapTiles[i_tile.x, i_tile.y] = null;
			AllowedMovementRecalc(i_tile);
		}
		if(_onTileDestroyed != null)
		{
			_onTileDestroyed(this, i_tile);
		}
	}

	/// <summary>
	/// Puts the object on the tile's centre under the parent (the map when none). Returns true when
	/// the tile cannot take it (off the map); the object is then left as it was.
	/// </summary>
	public bool PlaceObject(GameObject i_obj, Vector2i i_tile, Transform i_parent)
	{
		if(!Inside(i_tile.x, i_tile.y))
		{
			return true;
		}
		i_obj.transform.parent = i_parent != null ? i_parent : transform;
		i_obj.transform.position = Tile2World(i_tile);
		return false;
	}

	public bool PlaceObject(GameObject i_obj, Vector2i i_tile)
	{
		return PlaceObject(i_obj, i_tile, null);
	}

	/// <summary>
	/// Makes the object part of the level (under the map), where it stands.
	/// </summary>
	public void PlaceLevelObject(GameObject i_obj)
	{
		i_obj.transform.parent = transform;
	}

	public void PlaceLevelObject(GameObject i_obj, Vector2i i_tile)
	{
		PlaceObject(i_obj, i_tile, transform);
	}

	public void CreateAndPlaceObject(GameObject i_prefab, Vector2i i_tile)
	{
		PlaceObject((GameObject)Instantiate(i_prefab), i_tile);
	}

	/// <summary>
	/// The tile the player left turns solid again, and the one he entered see-through.
	/// </summary>
	public void PlayerChangedPos(int i_x, int i_y)
	{
		TransparencySet(p_playerTile, false);
		p_playerTile = new Vector2i(i_x, i_y);
		TransparencySet(p_playerTile, true);
	}

	private void TransparencySet(Vector2i i_tile, bool i_value)
	{
		GameObject l_tile = TileInstanceGet(i_tile);
		MapTileTransparencyHandler l_handler = l_tile != null ? l_tile.GetComponentInChildren<MapTileTransparencyHandler>() : null;
		if(l_handler != null)
		{
			l_handler.TransparencySet(i_value);
		}
	}
}
