#region

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

[RequireComponent(typeof (CharacterController))]
public class PacManMovement : Singleton<PacManMovement>, IEnemyKiller
{
	private const int c_extraMult = 7;
	public bool _joystickControlled = false;
	//the maximum speed
	public float _speed = 3.0f;
	public float _speedHigh = 4.5f;
	public DFXSequence _spinesHurtEffect;
	public DFXSequence _godOnEffect;
	public DFXSequence _godOffEffect;
	public DFXSequence _disguiseOnEffect;
	public DFXSequence _disguiseOffEffect;
	public DFXSequence _levelLoadedEffect;
	public DFXSequence _levelStartEffect;
	public DFXSequence _buyPotionEffect;
	private float p_speed;
	//the current maximum speed
	private TiledMap p_map;
	//the actual map reference
	private CharacterController p_controller;
	//the character controller of the pac-man actor
	private Transform p_me;
	//the pac-man actor transformation
	private int p_tileX = 0;
	private int p_tileXOld;
	//the tile x coordinate of the pac-man
	private int p_tileY = 0;
	private int p_tileYOld;
	//the tile y coordinate of the pac-man
	private Vector3 p_bottomLeft;
	//the bottom-left corner of the map
	private Vector3 p_delta;
	//the tile spacing and the wall size
	private Vector3 p_movement;
	//the actual movement vector
	private Vector3 p_movementReq;
	//the requested movement vector
	private Vector2 p_lastCenterDist;
	//the last center distance
	private Vector2i p_targetTurnTile = Vector2i.invalid;
	//the tile we want to turn onto
	private Vector2i p_targetTile = Vector2i.invalid;
	//the target tile
	private Vector2i p_previewTargetTile = Vector2i.invalid;
	//the preview target tile we have set with the mouse
	private EActorRotation p_rotation;
	//the rotation of the pac-man
	private bool p_god;
	//the god mode
	private bool p_shouldNotBeGod;
	//the god mode that should go off
	private bool p_invisible;
	//the invisibility mode
	private float p_speedMod = 1.0f;
	//the speed modifier
    
	private int p_lastLayer = 0;
	private bool p_autoStop;
	public Texture2D _target;
	//clicked position texture
	public Texture2D _targetPreview;
	//clicked position preview texture
	public Renderer _hintPathA;
	//renderer for hint path parts
	public Renderer _hintPathB;
	//renderer for hint path parts
	private Vector3 tileWorld;
	//the last tile we've clicked on
	private Rect cursor;
	//the click target display
	private bool p_controlEnabled = false;
	//the control is enabled
	private bool p_movementBlocked = false;
	//the movement control is blocked
	private readonly int[] c_comboCoinsTable = new[]
	                                           {0 /*2^0*/, 0 /*2^1*/, 3 /*2^2*/, 4 /*2^3*/, 6, 10, 15, 22};
	private int p_numKills;
	//the number of kills we have going on in our combo
	/// <summary>
	/// Called when the player pawn entered another tile.
	///  Sends the new tile position.
	/// </summary>
	public event System.Action<Vector2i> OnTileChange;
	public string _Layer
	{
		set
		{
			// The layer is only applied while enabled; otherwise it is stored and OnEnable applies
			// it, so a disabled player keeps the Default layer.
			p_lastLayer = LayerMask.NameToLayer(value);
			if (enabled)
			{
				gameObject.layer = p_lastLayer;
			}
		}
	}
	
	public bool _autoStop
	{
		get
		{
			return p_autoStop;
		}
		set
		{
			if (value != p_autoStop)
			{
				p_autoStop = value;
				// Turning auto-stop off while standing still starts moving in the facing
				// direction, so the player never stays idle without auto-stop.
				if (!p_autoStop && p_movementReq.Equals(Vector3.zero))
				{
					switch (p_rotation)
					{
						case EActorRotation.Rotation0:
						default:
							p_movementReq = new Vector3(0, 0, 1);
							break;
						case EActorRotation.Rotation90:
							p_movementReq = new Vector3(1, 0, 0);
							break;
						case EActorRotation.Rotation180:
							p_movementReq = new Vector3(0, 0, -1);
							break;
						case EActorRotation.Rotation270:
							p_movementReq = new Vector3(-1, 0, 0);
							break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Gets the player's current tile.
	/// </summary>
	public Vector2i TileCoord
	{
		get { return new Vector2i(p_tileX, p_tileY); }
	}

	public TiledMap GetTiledMap
	{
		get { return p_map; }
	}

	/// <summary>
	/// Gets the rotation.
	/// </summary>
	/// <value>The rotation.</value>
	public EActorRotation Rotation
	{
		get { return p_rotation; }
	}

	/// <summary>
	/// Sets the rotation.
	/// </summary>
	public void RotationSet(float yAngle)
	{
		// Negative angles are turned into their 0 to 360 form; any angle that is not close to 90,
		// 180 or 270 faces 0.
		var angle = (yAngle < 0.0f) ? 360.0f + yAngle : yAngle;
		if (Mathf.Approximately(angle, 90.0f))
		{
			p_me.localEulerAngles = new Vector3(0.0f, 90.0f, 0.0f);
			p_rotation = EActorRotation.Rotation90;
		}
		else
		if (Mathf.Approximately(angle, 180.0f))
		{
			p_me.localEulerAngles = new Vector3(0.0f, -180.0f, 0.0f);
			p_rotation = EActorRotation.Rotation180;
		}
		else
		if (Mathf.Approximately(angle, 270.0f))
		{
			p_me.localEulerAngles = new Vector3(0.0f, -90.0f, 0.0f);
			p_rotation = EActorRotation.Rotation270;
		}
		else
		{
			p_me.localEulerAngles = Vector3.zero;
			p_rotation = EActorRotation.Rotation0;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance is invisible.
	/// </summary>
	/// <value><c>true</c> if this instance is invisible; otherwise, <c>false</c>.</value>
	public bool IsInvisible
	{
		// A disabled player always counts as invisible, whatever the timed invisibility state is.
		get { return !enabled || p_invisible; }
		private set
		{
			//invisible change!
			if (p_invisible != value)
			{
				if (value)
				{
					//coming invisible
					//stop disguise off
					if (_disguiseOffEffect != null)
						_disguiseOffEffect.Stop();
					//start disguise on
					if (_disguiseOnEffect != null)
						_disguiseOnEffect.Play();
					//invisible mode
					_Layer = "PlayerNoGrass";
					p_invisible = true;
				}
				else
				{
					//becoming visible
					//stop disguise on
					if (_disguiseOnEffect != null)
						_disguiseOnEffect.Stop();
					//start disguise off
					if (_disguiseOffEffect != null)
						_disguiseOffEffect.Play();
					//visible mode
					p_invisible = false;
					_Layer = "Player";
					//disable invincible mode on end of invisible
					SendMessage("Invincible", 0.0f);
				}
			}
		}
	}

	/// <summary>
	/// Sets the invisibility state for the given amount of seconds
	/// </summary>
	public float Invisible
	{
		set
		{
			if (value > 0.0f)
			{
				SendMessage("Invincible", value);
				IsInvisible = true;
				// Restarting the timer keeps only one countdown running; a new duration replaces
				// the remaining time rather than adding to it.
				StopCoroutine("Co_NormalStateInSecs");
				StartCoroutine("Co_NormalStateInSecs", value);
			}
			else
			{
				IsInvisible = false;
			}
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance is god.
	/// </summary>
	/// <value><c>true</c> if this instance is god; otherwise, <c>false</c>.</value>
	public bool IsGod
	{
		// Stays true while the off effect is still playing, so callers treat the player as god
		// until the off sequence ends or god mode is forced off.
		get { return p_god || p_shouldNotBeGod; }
		private set
		{
			//god change!
			if (p_god != value)
			{
				//god change!
				if (value)
				{
					//coming to god
					//stop god off
					if (_godOffEffect != null)
						_godOffEffect.Stop();
					//start god on
					if (_godOnEffect != null)
						_godOnEffect.Play();
					//god mode: layer and others
					p_god = true;
					p_shouldNotBeGod = false;
					// Entering god mode starts a fresh combo, so kills from an earlier god phase
					// never add to this one.
					p_numKills = 0;
					_Layer = "God";
				}
				else
				{
					//back from god
					//stop god on
					if (_godOnEffect != null)
						_godOnEffect.Stop();
					//start god off
					if (_godOffEffect != null)
						_godOffEffect.Play();
					else
						p_shouldNotBeGod = false;
					//normal mode: layer and others
					p_god = false;
					_Layer = "Player";
					//disable invincible mode on end of god
					SendMessage("Invincible", 0.0f);
				}
				Singleton<KillComboEffects>.Instance.ShowCombo(0);
			}
			else
			{
				// Setting the same god state again only drops a pending switch-off request.
				p_shouldNotBeGod = false;
			}
		}
	}

	/// <summary>
	/// Sets the god state for the given amount of seconds
	/// </summary>
	public float God
	{
		set
		{
			if (value > 0.0f)
			{
				SendMessage("Invincible", value);
				IsGod = true;
				StopCoroutine("Co_NormalStateInSecs");
				StartCoroutine("Co_NormalStateInSecs", value);
			}
			else
			{
				// God mode is not switched off here; Update clears it once the current tile allows
				// movement, so the player is not left standing inside a wall.
				p_shouldNotBeGod = true;
			}
		}
	}

	/// <summary>
	/// Gets or sets the speed modifier.
	/// </summary>
	/// <value>The speed modifier.</value>
	public float SpeedMod
	{
		get { return p_speedMod; }
		set
		{
			p_speedMod = value;
			p_speed = _speed*p_speedMod;
		}
	}

	/// <summary>
	/// X movement requested by joystick.
	/// </summary>
	public float MoveRequestX
	{
		set
		{
			if (_joystickControlled && !p_movementBlocked)
			{
				//If auto stops is active ignore the 0-values
				if (_autoStop || value != 0.0f)
					p_movementReq = new Vector3(value, 0.0f, 0.0f);
			}
		}
	}

	/// <summary>
	/// Y movement requested by joystick.
	/// </summary>
	public float MoveRequestY
	{
		set
		{
			if (_joystickControlled && !p_movementBlocked)
			{
				//If auto stops is active ignore the 0-values
				if (_autoStop || value != 0.0f)
					p_movementReq = new Vector3(0.0f, 0.0f, value);
			}
		}
	}

	public override void Awake()
	{
		base.Awake();
		//reference the transformation
		p_me = transform;
		p_controller = GetComponent<CharacterController>();
		//store off default layer in lastLayer
		p_lastLayer = gameObject.layer;
        
		//add smooth follow camera script
		var follow = Camera.main.gameObject.AddComponent<SmoothFollow3D>();
		follow._offset = Camera.main.transform.position - p_me.position;
		follow._smoothTime = 0.1f;
		follow._target = p_me;
        
		// Tap-to-go is on when the stored setting is 1 or higher; otherwise the joystick drives
		// movement.
		_joystickControlled = Singleton<LockManager, SingletonPersistentPolicy>.Instance["settings.tapToGo"] < 1;
		p_numKills = 0;
		if (_godOffEffect != null)
		{
			// The pending-off flag is cleared only when the off effect finishes, which keeps IsGod
			// true for the whole off animation.
			_godOffEffect._onStopCallback += a => p_shouldNotBeGod = false;
		}
	}

	private void OnEnable()
	{
		gameObject.layer = p_lastLayer;
	}

	private void OnDisable()
	{
		//If godmode should stop, but it couldn't since we were invisible - make it go off
		if (p_shouldNotBeGod)
			IsGod = false;
		// The current layer is saved so OnEnable can restore it after the Default layer is used
		// while disabled.
		p_lastLayer = gameObject.layer;
		gameObject.layer = LayerMask.NameToLayer("Default");
	}

	/// <summary>
	/// Sets up the level loaded fancy call stuff with fading and start() which needs
	/// to be called after our fading in was done.
	/// </summary>
	/// <returns>The loaded.</returns>
	/// <param name="i_map">The loaded map.</param>
	/// <param name="i_cfg">I config.</param>
	public IEnumerator LevelLoaded(TiledMap i_map, LevelConfig i_cfg)
	{
		//see if we are in the right hierachy, otherwise disable us
		if (p_me.parent == null)
		{
			enabled = false;
			yield break;
		}
        
		p_map = i_map;
		if (p_map == null)
		{
			enabled = false;
			yield break;
		}

		var levelCfg = i_cfg;
		p_tileX = 0;
		p_tileY = 0;
		if (levelCfg != null)
		{
			p_tileX = levelCfg._playerConfig._playerPosition.x;
			p_tileY = levelCfg._playerConfig._playerPosition.y;
			_speed = levelCfg._playerConfig._normalSpeed;
			_speedHigh = levelCfg._playerConfig._highSpeed;
		}
        
		//store off relative delta
		p_delta = new Vector3(p_map._wallThickness + p_map._tileSize.x, 0.0f, p_map._wallThickness + p_map._tileSize.y);
		p_bottomLeft = p_map._bottomLeft;
		// Moves the origin to the center of tile (0,0), so tile positions come out as tile centers
		// rather than corners.
		p_bottomLeft.x +=
			(p_map._wallThickness + p_map._tileSize.x)/2; //these are the tile bottoms - so shift up_left a bit
		p_bottomLeft.z += (p_map._wallThickness + p_map._tileSize.y)/2; //these are the tile bottoms - so shift up_left a bit
		p_bottomLeft.y = p_me.localPosition.y;
        
		//set initial position
		p_me.localPosition = p_bottomLeft + new Vector3(p_tileX*p_delta.x, 0.0f, p_tileY*p_delta.z);
        
		//look into pac-mans eyes :)
		p_me.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
		p_rotation = EActorRotation.Rotation180;
        
		//inform the map that the player has moved to a tile
		p_map.PlayerChangedPos(p_tileX, p_tileY);
		if (OnTileChange != null)
		{
			OnTileChange(new Vector2i(p_tileX, p_tileY));
		}
        
		//player at normal speed
		p_speed = _speed;
        
		//force updates of position
		p_tileX = p_tileY = -1;

		BroadcastMessage ("MapSet", i_map, SendMessageOptions.DontRequireReceiver);
		BroadcastMessage ("LevelStarted", SendMessageOptions.DontRequireReceiver);
		IsGod = false;
		IsInvisible = false;
		// Keeps the player treated as invisible until LevelStart clears it at the real start.
		p_invisible = true;
		if(_levelStartEffect != null)
		{
			_levelStartEffect.SetOrigin(p_map.gameObject);
			_levelStartEffect.SetTarget(gameObject);
			yield return StartCoroutine(_levelStartEffect.PlayRoutine());
		}
	}

	/// <summary>
	/// Starts the level if we are at startup, free up input here
	/// </summary>
	public void LevelStart(TiledMap i_map, LevelConfig i_cfg)
	{
		enabled = true;
		p_controlEnabled = true;
        
		//see if we are in the right hierarchy, otherwise disable us
		if (p_me.parent == null)
		{
			enabled = false;
			return;
		}
        
		p_map = i_map;
		if (p_map == null)
		{
			enabled = false;
			return;
		}
        
		//reset target to no target
		p_previewTargetTile = Vector2i.invalid;
		p_targetTurnTile = Vector2i.invalid;
		p_targetTile = Vector2i.invalid;

		p_movement = Vector3.zero;
		p_movementReq = Vector3.zero;
		p_movementBlocked = false;
		p_invisible = false;
		Singleton<LawnMowerController>.Instance._mayBeActive = true;
		Singleton<PlayerAnim>.Instance.Disabled = false;
        
		//Reenable the collider
		collider.enabled = true;
	}

	public void Raise()
	{
		SendMessage("Raise", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Attacked by the spines, hurt him
	/// </summary>
	public void SpinesHurt()
	{
		if (_spinesHurtEffect != null)
		{
			_spinesHurtEffect.Stop();
			_spinesHurtEffect.Play();
			Singleton<AudioManager, SingletonAutoCreatePolicy>.Instance["player.hurt"].Play(transform);
		}
	}

	/// <summary>
	/// Updates the hint path
	/// </summary>
	private void HintPathUpdate()
	{
		//check if my hint path renderers are valid or not
		if (_hintPathA == null || _hintPathB == null)
			return;
        
		if (!p_targetTile.IsValid())
		{
			//no hint path
			_hintPathA.enabled = false;
			_hintPathB.enabled = false;
		}
		else
		{
			if (p_targetTurnTile.IsValid())
			{
				//case A-B
				HintPathShow(_hintPathA, new Vector2i(p_tileX, p_tileY), p_targetTurnTile, 0.0f);
				HintPathShow(_hintPathB, p_targetTurnTile, p_targetTile, 1.0f);
			}
			else
			{
				//case A only
				_hintPathA.enabled = false;
				HintPathShow(_hintPathB, new Vector2i(p_tileX, p_tileY), p_targetTile, 1.0f);
			}
		}
	}

	/// <summary>
	/// Helper function for the hint path renderer update
	/// </summary>
	private void HintPathShow(Renderer i_renderer, Vector2i i_origin, Vector2i i_dest, float i_tileDelta)
	{
		// A hint is drawn only for a straight segment; i_tileDelta shortens the second leg by one
		// tile so it does not overlap the first at the turn tile.
		var tile = i_dest - i_origin;
		if (tile.x == 0)
		{
			//vertical
			if (Mathf.Abs(tile.y) < 1.0f + i_tileDelta)
			{
				//no hint path
				i_renderer.enabled = false;
			}
			else
			{
				//hint path
				i_renderer.enabled = true;
				var trans = i_renderer.transform;
				trans.parent = null;
				trans.position = p_map.Tile2World(i_origin) + new Vector3(0.0f, 0.1f, 0.0f);
				trans.localScale = new Vector3(Mathf.Abs(tile.y) - i_tileDelta, 1.0f, 1.0f);
				var angle = tile.y > 0 ? 90.0f : 270.0f;
				trans.eulerAngles = new Vector3(0.0f, angle, 0.0f);
				i_renderer.sharedMaterial.mainTextureScale = new Vector2(trans.localScale.x, 1.0f);
			}
		}
		else
		if (tile.y == 0)
		{
			//horizontal
			if (Mathf.Abs(tile.x) < 1.0f + i_tileDelta)
			{
				//no hint path
				i_renderer.enabled = false;
			}
			else
			{
				//hint path
				i_renderer.enabled = true;
				var trans = i_renderer.transform;
				trans.parent = null;
				trans.position = p_map.Tile2World(i_origin) + new Vector3(0.0f, 0.1f, 0.0f);
				trans.localScale = new Vector3(Mathf.Abs(tile.x) - i_tileDelta, 1.0f, 1.0f);
				var angle = tile.x > 0 ? 180.0f : 0.0f;
				trans.eulerAngles = new Vector3(0.0f, angle, 0.0f);
				i_renderer.sharedMaterial.mainTextureScale = new Vector2(trans.localScale.x, 1.0f);
			}
		}
		else
		{
			//no hint path
			i_renderer.enabled = false;
		}
	}

	/// <summary>
	/// Tries both one-turn routes, horizontal first or vertical first, and counts the free steps of
	/// each; whichever gets further sets the turn tile, and a tie is broken by the current facing.
	/// </summary>
	private void PickBestRoute()
	{
		var rayOriginX = p_tileX;
		var rayOriginY = p_tileY;
		p_targetTurnTile.x = p_targetTile.x;
		p_targetTurnTile.y = rayOriginY;

		var op1W = rayOriginX;
		var op1H = rayOriginY;
		var op1TargetX = rayOriginX;
		var op1TargetY = rayOriginY;

		var drp = Vector3.zero;
		var cancel = false;
		var op1W8 = 0;
		// Walks tile by tile toward the turn tile and stops at the first blocked step, so the
		// count is the reachable length of this leg.
		for (var i = rayOriginX; i != p_targetTurnTile.x; i = p_targetTurnTile.x > rayOriginX ? i + 1 : i - 1)
		{
			if (i == rayOriginX)
				continue;

			if (!p_map.LineAdvancePossible(op1W, op1H, i, op1TargetY, ref drp, true))
			{
				cancel = true;
				break;
			}
            
			op1W8++;
			op1W = i;
		}

		if (!cancel && p_map.LineAdvancePossible(op1W, op1H, p_targetTurnTile.x, p_targetTurnTile.y, ref drp, true))
		{
			op1W8++;
			op1W = p_targetTurnTile.x;
			op1TargetX = p_targetTurnTile.x;
			for (var i = p_targetTurnTile.y; i != p_targetTile.y; i = p_targetTurnTile.y < p_targetTile.y ? i + 1 : i - 1)
			{
				if (i == p_targetTurnTile.y)
					continue;

				if (!p_map.LineAdvancePossible(op1W, op1H, op1TargetX, i, ref drp, true))
					break;

				op1W8++;
				op1H = i;
			}
		}

		// Holds the step count of the horizontal-first route while the vertical-first route is
		// counted.
		var op2W8 = op1W8;


		p_targetTurnTile.y = p_targetTile.y;
		p_targetTurnTile.x = rayOriginX;

		op1W = rayOriginX;
		op1H = rayOriginY;
		op1TargetX = rayOriginX;
		op1TargetY = rayOriginY;

		op1W8 = 0;
		cancel = false;
		for (var i = rayOriginY; i != p_targetTurnTile.y; i = p_targetTurnTile.y > rayOriginY ? i + 1 : i - 1)
		{
			if (i == rayOriginY)
				continue;

			if (!p_map.LineAdvancePossible(op1W, op1H, op1TargetX, i, ref drp, true))
			{
				cancel = true;
				break;
			}
            
			op1W8++;
			op1H = i;
		}

		if (!cancel && p_map.LineAdvancePossible(op1W, op1H, p_targetTurnTile.x, p_targetTurnTile.y, ref drp, true))
		{
			op1W8++;
			op1H = p_targetTurnTile.y;
			op1TargetY = p_targetTurnTile.y;
			for (var i = p_targetTurnTile.x; i != p_targetTile.x; i = p_targetTurnTile.x < p_targetTile.x ? i + 1 : i - 1)
			{
				if (i == p_targetTurnTile.x)
					continue;

				if (!p_map.LineAdvancePossible(op1W, op1H, i, op1TargetY, ref drp, true))
					break;

				op1W8++;
				op1W = i;
			}
		}

		var op1 = (op1W8 >= op2W8);
		if (!op1)
		{
			p_targetTurnTile.y = rayOriginY;
			p_targetTurnTile.x = p_targetTile.x;
		}
		else if (op2W8 == op1W8)
		{
			if (p_rotation == EActorRotation.Rotation0 || p_rotation == EActorRotation.Rotation180)
			{
				p_targetTurnTile.x = rayOriginX;
				p_targetTurnTile.y = p_targetTile.y;
			}
			else
			{
				p_targetTurnTile.y = rayOriginY;
				p_targetTurnTile.x = p_targetTile.x;
			}
		}
		else
		{
			p_targetTurnTile.x = rayOriginX;
			p_targetTurnTile.y = p_targetTile.y;
		}
	}

	/// <summary>
	/// Call me to make item requests
	/// </summary>
	/// <param name="i_map"> The actual map</param>
	private void MoveRequest(TiledMap i_map)
	{
		if (MouseFallThrough.GetMouseButtonUp())
			p_previewTargetTile = Vector2i.invalid;
        
		if (MouseFallThrough.GetMouseButton())
		{
			//get the point of the click
			var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Ground")))
			{
				var goal = i_map.World2Tile(hit.point);
				tileWorld = i_map.Tile2World(goal);
				if (!goal.Equals(p_previewTargetTile))
				{
					//new target point requested
					p_previewTargetTile = new Vector2i(goal);
					var moveReq = p_movementReq;
					if (goal.x == p_tileX && goal.y == p_tileY)
					{
						//clicking on ourself or even walking is blocked
						moveReq = Vector3.zero;
						p_targetTile = Vector2i.invalid;
						p_targetTurnTile = Vector2i.invalid;
					}
					else
					{
						p_targetTile = new Vector2i(goal);
						p_targetTurnTile = new Vector2i(goal);

						PickBestRoute();

						if (AdvanceCheck(p_targetTurnTile, ref moveReq))
						{
							// A zero request means the route check gave no direction, so a
							// straight path to the goal is tried instead.
							if (moveReq.Equals(Vector3.zero))
							{
								//if ray cast does not succeed do a direct attempt
								p_targetTurnTile = Vector2i.invalid;
								if (!AdvanceCheck(p_targetTile, ref moveReq))
									p_targetTile = Vector2i.invalid;
							}
							//if we are nearly there clear the turn tile
							if (p_targetTurnTile.Equals(p_targetTile))
								p_targetTurnTile = Vector2i.invalid;
						}
						else
						{
							//if this does not even succeed abort
							p_targetTurnTile = Vector2i.invalid;
							p_targetTile = Vector2i.invalid;
						}
					}
                    
					//set new target tile unless target is blocked
					if (_autoStop || !moveReq.Equals(Vector3.zero))
						p_movementReq = moveReq;
                    
					//if we are about to revert direction: revert direction well
					if (!p_movement.Equals(Vector3.zero))
					{
						// The new request is at right angles to the current motion, so the current
						// axis points back toward the tile center; the player then reaches the
						// center and can turn there.
						if ((p_movement.x == 0.0f && p_movementReq.x != 0.0f) ||
						    (p_movement.z == 0.0f && p_movementReq.z != 0.0f))
						{
							var cDist = CenterDistance();
							if (p_movement.x != 0.0f)
							{
								var dist = cDist.x;
								p_movement.x = dist < 0.0f ? 1.0f : -1.0f;
							}
							else
							{
								var dist = cDist.y;
								p_movement.z = dist < 0.0f ? 1.0f : -1.0f;
							}
						}
					}
                    
					//generate hint path
					HintPathUpdate();
				}
			}
		}
	}

	/// <summary>
	/// Call me to check if we have to turn
	/// </summary>
	private void CheckTurn()
	{
		if (p_movementBlocked)
			return;
        
		//generate hint path
		HintPathUpdate();
        
		//if we had blocked our turn we may want to make a new recheck: but we should NOT!!! always do this because
		//      this will kill a lot of movement requests...
		if (p_movementReq.Equals(Vector3.zero))
		{
			if (p_targetTurnTile.IsValid())
				AdvanceCheck(p_targetTurnTile, ref p_movementReq);
			else if (p_targetTile.IsValid())
				AdvanceCheck(p_targetTile, ref p_movementReq);
		}
        
		//if we are nearly there clear the turn tile
		if (p_tileX == p_targetTurnTile.x && p_tileY == p_targetTurnTile.y)
		{
			//clear it and find the way to the target
			p_targetTurnTile = Vector2i.invalid;
			if (!AdvanceCheck(p_targetTile, ref p_movementReq))
			{
				//target not reachable or cancelled
				p_targetTile = Vector2i.invalid;
				p_targetTurnTile = Vector2i.invalid;
				p_previewTargetTile = Vector2i.invalid;
				if (_autoStop)
					p_movementReq = Vector3.zero;
			}
		}

		if (p_tileX == p_targetTile.x && p_tileY == p_targetTile.y)
		{
			p_targetTile = Vector2i.invalid;
			p_targetTurnTile = Vector2i.invalid;
			p_previewTargetTile = Vector2i.invalid;
			if (_autoStop)
				p_movementReq = Vector3.zero;
		}
	}

	/// <summary>
	/// In god mode walls are ignored and the request points straight at the target; only a step off
	/// the map edge is still checked against the map.
	/// </summary>
	private bool AdvanceCheck(Vector2i i_target, ref Vector3 io_moveReq)
	{
		bool success;
		if (p_god)
		{
			success = true;
			// Chooses x first whenever x differs, giving a unit step on one axis only; an equal
			// target gives zero.
			io_moveReq = (i_target.x == p_tileX)
				             ? ((i_target.y == p_tileY) ? Vector3.zero : new Vector3(0, 0, Mathf.Sign(i_target.y - p_tileY)))
				             : new Vector3(Mathf.Sign(i_target.x - p_tileX), 0, 0);
            
			//check if we already near the wall, in this case we may be able to succeed nearly everything
			if (((p_tileX == 0) && (io_moveReq.x < 0.0f)) || ((p_tileX == (p_map._mapWidth - 1)) && (io_moveReq.x > 0.0f))
			    || ((p_tileY == 0) && (io_moveReq.z < 0.0f)) || ((p_tileY == (p_map._mapHeight - 1)) && (io_moveReq.z > 0.0f)))
			{
				if (!p_map.LineAdvancePossible(p_tileX, p_tileY, p_tileX + (int) io_moveReq.x,
				                               p_tileY + (int) io_moveReq.z, ref io_moveReq, true))
				{
					success = false;
					io_moveReq = Vector3.zero;
				}
			}
		}
		else
		{
			success = p_map.LineAdvancePossible(p_tileX, p_tileY, i_target.x, i_target.y, ref io_moveReq, true);
		}
        
		return success;
	}

	/// <summary>
	/// Draws the GUI.
	/// </summary>
	private void OnGUI()
	{
		if (!p_targetTile.IsValid() && !p_previewTargetTile.IsValid())
		{
			HintPathUpdate();
			return;
		}
        
		var guiPos = (Vector3) CommonUtils.ScreenToGUIPos(Camera.main.WorldToScreenPoint(tileWorld));
		cursor = new Rect(guiPos.x - 50, guiPos.y - 50, 100, 100);
        
		var tex = _target;
		if (p_previewTargetTile.IsValid())
		{
			if (_targetPreview == null)
				GUI.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
			else
				tex = _targetPreview;
		}
		GUI.DrawTexture(cursor, tex);
	}

	/// <summary>
	/// Blocks external movement control - external control (like joystick) will have no affect when blocked
	/// </summary>
	private void MovementBlock()
	{
		p_movementBlocked = true;
		//no movement request
		p_movementReq = Vector3.zero;
	}

	/// <summary>
	/// Unblocks external movement control
	/// </summary>
	private void MovementUnblock()
	{
		p_movementBlocked = false;
	}

	/// <summary>
	/// Call me to update the item. Usually done by the owner.
	/// </summary>
	private void Update()
	{
		//calculate position
		p_tileXOld = p_tileX;
		p_tileYOld = p_tileY;
		// Tile index is measured from the map corner, not from the shifted center origin, so a
		// tile spans its full pitch around its center.
		p_tileX = Mathf.FloorToInt((p_me.localPosition.x - p_map._bottomLeft.x)/p_delta.x);
		p_tileY = Mathf.FloorToInt((p_me.localPosition.z - p_map._bottomLeft.z)/p_delta.z);
        
		//if we have somehow changed tiles inform the renderer
		if (p_tileX != p_tileXOld || p_tileY != p_tileYOld)
		{
			//inform the map that the player has moved to a tile
			p_map.PlayerChangedPos(p_tileX, p_tileY);
			if (OnTileChange != null)
			{
				OnTileChange(new Vector2i(p_tileX, p_tileY));
			}
		}
        
		//check if we are still enabled
		if (!p_controlEnabled)
		{
			return;
		}
        
		//process move request
		if (!_joystickControlled)
		{
			//update click movement request
			if (!p_movementBlocked)
			{
				MoveRequest(p_map);
			}
			else
			{
				p_movementReq = Vector3.zero;
			}
		}

		if (p_shouldNotBeGod)
		{
			if (p_map.MovementAllowed(p_tileX, p_tileY, MovementDirection.Any, true))
			{
				IsGod = false;
			}
		}
        
		if (p_god)
		{
			// always allow movement
			//check if we already near the wall, in this case we may be able to succeed nearly everything
			if (((p_tileX == 0) && (p_movementReq.x < 0.0f)) ||
			    ((p_tileX == (p_map._mapWidth - 1)) && (p_movementReq.x > 0.0f))
			    || ((p_tileY == 0) && (p_movementReq.z < 0.0f)) ||
			    ((p_tileY == (p_map._mapHeight - 1)) && (p_movementReq.z > 0.0f)))
			{
				if (!p_map.LineAdvancePossible(p_tileX, p_tileY, p_tileX + (int) p_movementReq.x,
				                               p_tileY + (int) p_movementReq.z, ref p_movementReq, true))
				{
					p_movementReq = Vector3.zero;
				}
			}
		}
		else
		{
			//normal movement: check advance
			if (!p_map.LineAdvancePossible(p_tileX, p_tileY, p_tileX + (int) p_movementReq.x,
			                               p_tileY + (int) p_movementReq.z, ref p_movementReq, true))
			{
                
				//if we are already executing the movement - ignore it but do not disable potential buffering
				if (p_movementReq.Equals(p_movement))
					p_movementReq = Vector3.zero;
					//if autostop is on - stop mouse movement on blocks
				else if (_autoStop)
					p_movementReq = Vector3.zero;
					//if autostop is off - continue with the current movement if possible
				else
				{
					// With auto-stop off, a blocked turn falls back to the current heading, and if
					// that is blocked too the player stops at the center.
					p_movementReq = p_movement;
					if (!p_map.LineAdvancePossible(p_tileX, p_tileY, p_tileX + (int) p_movementReq.x,
					                               p_tileY + (int) p_movementReq.z, ref p_movementReq, true))
						p_movementReq = Vector3.zero;
				}
			}
		}
        
		//calculate move distance and clamp it
		var move = p_movement*Time.deltaTime*p_speed;
		// The step is limited to half a pitch per frame, so a long frame cannot jump past a tile
		// center without CenterCrossed noticing.
		var wallOver = p_delta/2;
		move.x = Mathf.Clamp(move.x, -wallOver.x, wallOver.x);
		move.z = Mathf.Clamp(move.z, -wallOver.z, wallOver.z);

        
		//check for our rotation
		if (p_movement.x > 0.0f && p_movement.z == 0.0f)
		{
			transform.localEulerAngles = new Vector3(0.0f, 90.0f, 0.0f);
			p_rotation = EActorRotation.Rotation90;
		}
		if (p_movement.x < 0.0f && p_movement.z == 0.0f)
		{
			transform.localEulerAngles = new Vector3(0.0f, -90.0f, 0.0f);
			p_rotation = EActorRotation.Rotation270;
		}
		if (p_movement.z > 0.0f && p_movement.x == 0.0f)
		{
			transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
			p_rotation = EActorRotation.Rotation0;
		}
		if (p_movement.z < 0.0f && p_movement.x == 0.0f)
		{
			transform.localEulerAngles = new Vector3(0.0f, -180.0f, 0.0f);
			p_rotation = EActorRotation.Rotation180;
		}

		if (p_movement.Equals(Vector3.zero))
		{
			Singleton<PlayerAnim>.Instance.Walking = false;
		}
		else
		{
			Singleton<PlayerAnim>.Instance.Walking = true;
		}
		// Saved before moving so CenterCrossed can tell from a sign change that the tile center
		// was passed this frame.
		p_lastCenterDist = CenterDistance();
		//try to move
		p_controller.Move(move);
        
		//if we have crossed the beam, clamp back to the beam and check for a new move recv
		if (CenterCrossed() ||
		    (p_movement.Equals(Vector3.zero) ||
		     (!p_movementReq.Equals(Vector3.zero) && (p_movement.x == -p_movementReq.x || p_movement.z == -p_movementReq.z))))
		{
			p_movement = p_movementReq;
			//stop right on target
			if (p_movement.Equals(Vector3.zero))
			{
				p_targetTile = Vector2i.invalid;
				p_targetTurnTile = Vector2i.invalid;
			}
			var pos = p_me.localPosition;
			//clamp back to null position on center
			if (p_movement.x == 0.0f)
				pos.x = p_bottomLeft.x + p_tileX*p_delta.x;
			if (p_movement.z == 0.0f)
				pos.z = p_bottomLeft.z + p_tileY*p_delta.z;
			p_me.localPosition = pos;
		}
	}

	/// <summary>
	/// Calculates the center distance to the next null position where we could change the direction.
	/// </summary>
	/// <returns>The distance to that position.</returns>
	private Vector2 CenterDistance()
	{
		Vector2 dist;
		dist.x = p_me.localPosition.x - (p_bottomLeft.x + p_tileX*p_delta.x);
		dist.y = p_me.localPosition.z - (p_bottomLeft.z + p_tileY*p_delta.z);
		return dist;
	}

	/// <summary>
	/// Called to check if we have crossed the center.
	/// </summary>
	/// <returns>True if the center has been crossed, False otherwise.</returns>
	private bool CenterCrossed()
	{
		var centerDist = CenterDistance();
		// A sign flip on either axis means the tile center was passed; CheckTurn then runs before
		// the new direction is taken.
		if (Mathf.Sign(centerDist.x) != Mathf.Sign(p_lastCenterDist.x) ||
		    Mathf.Sign(centerDist.y) != Mathf.Sign(p_lastCenterDist.y))
		{
			//check for a potential turn by the movement request
			CheckTurn();
			return true;
		}
		return false;
	}

	private void OnTriggerEnter(Collider i_col)
	{
		if (!p_god) return;
		//god mode trigger kills the monsters
		if (i_col.CompareTag("Enemy"))
		{
			i_col.SendMessage("Kill", this, SendMessageOptions.RequireReceiver);
		}
	}

	/// <summary>
	/// Combo bonus by kill count n: n=1 adds nothing; n from 2 to 7 reads the table (n=2 gives 0,
	/// n=3 gives 4, n=7 gives 22); past the table it grows by 7 per kill, e.g. n=9 gives (9-7)*7+22
	/// = 36.
	/// </summary>
	public virtual void MonsterKilled(Transform i_monsterPos, int i_generatedCoins)
	{
		var killcoins = i_generatedCoins;
		var comboC = 0;

		p_numKills++;
		// The first kill of a combo never adds bonus coins; only base coins are spawned.
		if (p_numKills > 1)
		{
			comboC = p_numKills;
			var tableLen = c_comboCoinsTable.Length;
			if (comboC < tableLen)
			{
				comboC = c_comboCoinsTable[comboC];
			}
			else
			{
				// Maps the kill count past the table end onto a linear extension anchored at the
				// last table entry, so the bonus keeps growing without indexing out of range.
				comboC -= tableLen - 1;
				comboC *= c_extraMult;
				comboC += c_comboCoinsTable[tableLen - 1];
			}
		}
		Singleton<KillComboEffects>.Instance.ShowCombo(p_numKills);
		killcoins += comboC;
		Singleton<CoinSpawner>.Instance.Spawn(killcoins, i_monsterPos.position);
	}

	public void MovementEnableSet(bool i_enable)
	{
		this.p_controlEnabled = i_enable;
		// Clears every movement and target, whether control is being switched on or off, so
		// nothing old carries over.
		p_movementReq = Vector3.zero;
		p_movement = Vector3.zero;
		p_previewTargetTile = Vector2i.invalid;
		p_targetTile = Vector2i.invalid;
		p_targetTurnTile = Vector2i.invalid;
	}

	public void TilePosSet(Vector2i i_pos)
	{
		TilePosSet(i_pos, false);
	}
    
	/// <summary>
	/// Snaps to the center of the tile and clears all movement and targets; the map and listeners
	/// are only told when i_inform is set.
	/// </summary>
	public void TilePosSet(Vector2i i_pos, bool i_inform)
	{
		//set new position
		p_tileX = i_pos.x;
		p_tileY = i_pos.y;
		p_tileXOld = p_tileX;
		p_tileYOld = p_tileY;
        
		//reset movement
		p_movement = Vector3.zero;
		p_movementReq = Vector3.zero;
		p_targetTile = Vector2i.invalid;
		p_targetTurnTile = Vector2i.invalid;
		p_previewTargetTile = Vector2i.invalid;
        
		//update position
		var xy = p_me.localPosition;
		xy.x = p_bottomLeft.x + p_tileX*p_delta.x;
		xy.z = p_bottomLeft.z + p_tileY*p_delta.z;
		p_me.localPosition = xy;

		if (i_inform)
		{
			//inform the map that the player has moved to a tile
			p_map.PlayerChangedPos(p_tileX, p_tileY);
			if (OnTileChange != null)
			{
				OnTileChange(new Vector2i(p_tileX, p_tileY));
			}
		}
	}

	public void HighSpeed(bool i_on)
	{
		// The high or normal speed is scaled by the current modifier; SpeedMod and SpeedModFor set
		// the speed from the normal speed only, so they drop high speed.
		p_speed = i_on ? _speedHigh : _speed;
		p_speed *= p_speedMod;
	}

	public void SpeedModFor(float i_speedMod, float i_duration)
	{
		if (i_duration < 0.0f)
			i_duration = 0.0f;

		p_speedMod = i_speedMod;
		p_speed = _speed*p_speedMod;
		StopCoroutine("Co_SpeedModFor");
		StartCoroutine("Co_SpeedModFor", i_duration);
	}

	private IEnumerator Co_SpeedModFor(float i_duration)
	{
		var counter = i_duration;
		// A duration of 0 skips the loop and resets the modifier back to 1 on the first step.
		while (counter > 0.0f)
		{
			yield return new WaitForSeconds(0.1f);
			//we may get disabled in the meantime - if we already are - quit
			if (enabled)
			{
				counter -= 0.1f;
			}
		}
		SpeedMod = 1.0f;
	}

	private IEnumerator Co_NormalStateInSecs(float i_duration)
	{
		var counter = i_duration;
		// The countdown only advances while the component is enabled, so time spent disabled does
		// not use up the duration.
		while (counter > 0.0f)
		{
			yield return new WaitForSeconds(0.1f);

			//we may get disabled in the meantime - if we already are - quit
			if (enabled)
			{
				counter -= 0.1f;
			}
		}
		// Both timed states share this coroutine, so ending it asks god mode to go off and ends
		// invisibility together, whichever one started it.
		God = -1.0f;
		Invisible = -1.0f;
	}

	public void LaunchPotionEffect()
	{
		if (_buyPotionEffect != null)
		{
			_buyPotionEffect.Play();
		}
	}
}
