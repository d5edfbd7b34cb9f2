using System;
using UnityEngine;

/// <summary>
/// A monster that walks the TiledMap from tile centre to tile centre. Each frame it runs its AI (and
/// its plug-in's), then moves: at a centre it takes the requested step when the map allows it, else
/// goes on, else turns back (reversing) or stops; a requested step opposite to the current one is
/// taken at once. _speed is in world units per second along x and along y (its sign is ignored).
/// Ethereal monsters walk through walls, inside their limits. MapSet and TileSet (sent by name) put it
/// on the map; the AI starts on the first frame after. Kill removes it and tells the generator: a
/// kill with a killer counts (_onKilled); one without a killer sends it back to its generator's stock
/// (_onRespawn).
/// </summary>
public class EnemyBase : MonoBehaviour
{
	public Vector2 _speed = new Vector2(1.0f, 1.0f);
	public bool _ease;
	public bool _ethereal;
	public EnemyAIPlugin _plugin;

	public event Action<EnemyBase, IEnemyKiller> _onKilled;
	public event Action<EnemyBase> _onRespawn;

	protected TiledMap p_map;
	protected int p_tileX;
	protected int p_tileY;
	protected Vector2i p_movement;
	protected Vector2i p_movementReq;
	protected EEase p_ease;
	protected bool p_reversing;
	protected EEnemyRotation p_rotation;
	protected bool p_melee;

	private bool p_started;
	private bool p_dead;
	private float p_freeze;
	private float p_easeDistance;
	private Vector2i p_lastCenter = Vector2i.invalid; // centre last stood on, not to be crossed again

	private const float cp_minEase = 0.2f;

	public Vector2i TileCoord
	{
		get { return new Vector2i(p_tileX, p_tileY); }
	}

	public EEnemyRotation Rotation
	{
		set
		{
			p_rotation = value;
			transform.localEulerAngles = new Vector3(0.0f, (int)value * 90.0f, 0.0f);
		}
	}

	/// <summary>
	/// Seconds the monster stands still (a trap).
	/// </summary>
	public float Freeze
	{
		set { p_freeze = value; }
	}

	public bool Melee
	{
		set { p_melee = value; }
	}

	//==============================================================================================
	//MESSAGES
	//==============================================================================================
	private void MapSet(TiledMap i_map)
	{
		p_map = i_map;
	}

	private void TileSet(Vector2i i_tile)
	{
		if(p_map != null)
		{
			transform.position = p_map.Tile2World(i_tile);
			UpdateTileCoord();
		}
	}

	public void Kill(IEnemyKiller i_killer)
	{
		if(p_dead)
		{
			return;
		}
		p_dead = true;
		if(i_killer != null)
		{
			if(_onKilled != null)
			{
				_onKilled(this, i_killer);
			}
		}
		else if(_onRespawn != null)
		{
			_onRespawn(this);
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// The player's damage check tells whether this monster is fighting him.
	/// </summary>
	public void Attack(bool i_value)
	{
		p_melee = i_value;
	}

	//==============================================================================================
	//UNITY EVENTS
	//==============================================================================================
	private void Awake()
	{
		if(_plugin == null)
		{
			_plugin = GetComponentInChildren<EnemyAIPlugin>();
		}
		if(_plugin != null)
		{
			_plugin._enemyAI = this;
		}
	}

	private void Start()
	{
		if(p_map != null)
		{
			Init();
		}
	}

	private void Update()
	{
		if(p_map == null || p_dead)
		{
			return;
		}
		if(!p_started)
		{
			Init();
		}
		if(p_freeze > 0.0f)
		{
			p_freeze -= Time.deltaTime;
			return;
		}
		AI();
		Move(Time.deltaTime);
	}

	//==============================================================================================
	//AI HOOKS
	//==============================================================================================
	/// <summary>
	/// Starts (or restarts) the AI from the current tile.
	/// </summary>
	protected virtual void Init()
	{
		p_started = true;
		UpdateTileCoord();
		p_movement = Vector2i.zero;
		p_movementReq = Vector2i.zero;
		p_ease = EEase.None;
		p_reversing = false;
		if(_plugin != null)
		{
			_plugin.Init();
			_plugin.AI_Started();
		}
	}

	protected virtual void AI()
	{
		if(_plugin != null)
		{
			_plugin.AI();
		}
	}

	/// <summary>
	/// Whether the next tile ahead is free of other (solid) monsters.
	/// </summary>
	protected virtual bool CanOccupyTile()
	{
		Vector2i l_next = new Vector2i(p_tileX + p_movement.x, p_tileY + p_movement.y);
		foreach(EnemyBase l_other in FindObjectsOfType<EnemyBase>())
		{
			if(l_other != this && !l_other._ethereal && l_other.TileCoord.Equals(l_next))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The box an ethereal monster stays in; the whole map by default.
	/// </summary>
	protected virtual void EtherealLimitsGet(out Vector2i o_minPos, out Vector2i o_maxPos)
	{
		o_minPos = Vector2i.zero;
		o_maxPos = new Vector2i(p_map._mapWidth - 1, p_map._mapHeight - 1);
	}

	protected virtual void OnCenterCrossed(Vector2i i_tileIndex)
	{
	}

	protected virtual void OnTileChange(Vector2i i_tileIndex)
	{
	}

	/// <summary>
	/// The way ahead is shut (every frame while the monster stands blocked).
	/// </summary>
	protected virtual void OnTileCollsion()
	{
	}

	protected void UpdateTileCoord()
	{
		Vector2i l_tile = p_map.World2Tile(transform.position);
		p_tileX = l_tile.x;
		p_tileY = l_tile.y;
	}

	/// <summary>
	/// In: speeds up from rest over one tile; Out: slows down until the next tile centre. The plug-in
	/// is told.
	/// </summary>
	protected void Ease(EEase i_type, float i_speed = 0)
	{
		p_ease = i_type;
		p_easeDistance = 0.0f;
		if(_plugin != null)
		{
			if(i_type == EEase.In)
			{
				_plugin.OnSpeedUp();
			}
			else if(i_type == EEase.Out)
			{
				_plugin.OnSlowDown();
			}
		}
	}

	//==============================================================================================
	//MOVEMENT
	//==============================================================================================
	private bool Allowed(Vector2i i_step)
	{
		MovementDirection l_dir = Direction(i_step);
		if(l_dir == MovementDirection.None)
		{
			return false;
		}
		if(!_ethereal)
		{
			return (p_map.GetAllowedMovement(p_tileX, p_tileY) & l_dir) != MovementDirection.None;
		}
		Vector2i l_min, l_max;
		EtherealLimitsGet(out l_min, out l_max);
		int l_x = p_tileX + i_step.x, l_y = p_tileY + i_step.y;
		return (p_map.GetAllowedFreeMovement(p_tileX, p_tileY) & l_dir) != MovementDirection.None
			&& l_x >= l_min.x && l_x <= l_max.x && l_y >= l_min.y && l_y <= l_max.y;
	}

	private static MovementDirection Direction(Vector2i i_step)
	{
		if(i_step.x > 0) return MovementDirection.Right;
		if(i_step.x < 0) return MovementDirection.Left;
		if(i_step.y > 0) return MovementDirection.Up;
		if(i_step.y < 0) return MovementDirection.Down;
		return MovementDirection.None;
	}

	/// <summary>
	/// One axis of the request: the current axis when the request is diagonal.
	/// </summary>
	private Vector2i Request()
	{
		Vector2i l_req = p_movementReq;
		l_req.MakeUnitary();
		if(l_req.x != 0 && l_req.y != 0)
		{
			if(p_movement.y != 0)
			{
				l_req.x = 0;
			}
			else
			{
				l_req.y = 0;
			}
		}
		return l_req;
	}

	private void Face(Vector2i i_step)
	{
		if(i_step.y > 0) Rotation = EEnemyRotation.Rotation0;
		else if(i_step.x > 0) Rotation = EEnemyRotation.Rotation90;
		else if(i_step.y < 0) Rotation = EEnemyRotation.Rotation180;
		else if(i_step.x < 0) Rotation = EEnemyRotation.Rotation270;
	}

	/// <summary>
	/// At a tile centre: the request if allowed, else straight on, else back (reversing), else stop.
	/// </summary>
	private void Decide()
	{
		Vector2i l_req = Request();
		if(!l_req.Equals(Vector2i.zero) && Allowed(l_req))
		{
			p_movement = l_req;
		}
		else if(p_movement.Equals(Vector2i.zero) || !Allowed(p_movement))
		{
			Vector2i l_back = new Vector2i(-p_movement.x, -p_movement.y);
			if(!p_movement.Equals(Vector2i.zero) && Allowed(l_back))
			{
				p_movement = l_back;
				p_movementReq = l_back;
				p_reversing = true;
			}
			else
			{
				p_movement = Vector2i.zero;
			}
			if(!l_req.Equals(Vector2i.zero))
			{
				OnTileCollsion();
			}
		}
		if(!p_movement.Equals(Vector2i.zero) && !CanOccupyTile())
		{
			p_movement = Vector2i.zero;
			OnTileCollsion();
		}
		Face(p_movement);
	}

	private void Move(float i_delta)
	{
		Vector3 l_pos = transform.position;
		if(p_movement.Equals(Vector2i.zero))
		{
			// At rest it stands where it was put (a skeleton rises near the player): its tile is there.
			UpdateTileCoord();
			Vector3 l_rest = p_map.Tile2World(TileCoord);
			transform.position = new Vector3(l_rest.x, l_pos.y, l_rest.z);
			p_lastCenter = TileCoord;
			Decide();
			// From rest it stands on the centre for this frame too.
			return;
		}
		Vector3 l_center = p_map.Tile2World(TileCoord);

		// A request against the current step turns back at once.
		Vector2i l_req = Request();
		if(l_req.x == -p_movement.x && l_req.y == -p_movement.y && !l_req.Equals(Vector2i.zero))
		{
			p_movement = l_req;
			p_lastCenter = Vector2i.invalid;
			Face(p_movement);
		}

		float l_speed = Mathf.Abs(p_movement.x != 0 ? _speed.x : _speed.y);
		Vector3 l_delta = p_map._Delta;
		float l_tileLength = p_movement.x != 0 ? l_delta.x : l_delta.z;
		if(p_ease == EEase.In)
		{
			l_speed *= Mathf.Clamp(p_easeDistance / l_tileLength, cp_minEase, 1.0f);
		}
		else if(p_ease == EEase.Out)
		{
			l_speed *= Mathf.Clamp(1.0f - p_easeDistance / l_tileLength, cp_minEase, 1.0f);
		}
		float l_step = l_speed * i_delta;
		p_easeDistance += l_step;
		if(p_ease == EEase.In && p_easeDistance >= l_tileLength)
		{
			p_ease = EEase.None;
		}

		// Distance left to this tile's centre along the step (negative once past it).
		Vector3 l_dir = new Vector3(p_movement.x, 0.0f, p_movement.y);
		float l_toCenter = Vector3.Dot(l_center - l_pos, l_dir);
		if(l_toCenter >= 0.0f && l_step >= l_toCenter && !p_lastCenter.Equals(TileCoord))
		{
			transform.position = new Vector3(l_center.x, l_pos.y, l_center.z);
			p_lastCenter = TileCoord;
			if(p_ease == EEase.Out)
			{
				p_ease = EEase.None;
			}
			OnCenterCrossed(TileCoord);
			p_reversing = false;
			Decide();
			// It stands on the centre for this frame, so what waits there (a thumbtack) meets it.
			return;
		}
		transform.position = l_pos + l_dir * l_step;

		Vector2i l_tile = p_map.World2Tile(transform.position);
		if(!l_tile.Equals(TileCoord))
		{
			// Off the border: the map wraps to the other side.
			if(l_tile.x < 0 || l_tile.x >= p_map._mapWidth || l_tile.y < 0 || l_tile.y >= p_map._mapHeight)
			{
				Vector2i l_wrapped = new Vector2i((l_tile.x + p_map._mapWidth) % p_map._mapWidth, (l_tile.y + p_map._mapHeight) % p_map._mapHeight);
				transform.position += p_map.Tile2World(l_wrapped) - p_map.Tile2World(l_tile);
				l_tile = l_wrapped;
			}
			p_tileX = l_tile.x;
			p_tileY = l_tile.y;
			OnTileChange(l_tile);
		}
	}
}
