/*
 * Power-up item on the tiled map. PowerUps instantiates it and calls ConfigSet; after that it
 * counts down its lifetime, flashes near expiry and turns 180 degrees when the player comes close.
 * Touching it applies a timed effect scaled by shop upgrade level and hands the HUD timer to
 * PowerUps. The static sp_runningInstance records the power currently held so Disable can undo it
 * later. Coins pay out at once and are dropped instead, and the static list holds only items still
 * lying on the map.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PowerUp : MonoBehaviour
{
	public bool _guiAnnouncement;

	public float _flashTime = 2f;

	public float _distanceToPlayer = 1.5f;

	public float _rotationSpeed = 20f;

	public static List<PowerUp> Instances
	{
		get
		{
			return sp_instances;
		}
	}

	/// <summary>
	/// Uses full 3D squared distance and returns null when no power-ups are listed.
	/// </summary>
	public static PowerUp NearestTo(Transform t)
	{
		float sqrDist;
		float minDist = 0f;
		PowerUp ret = null;

		foreach (PowerUp p in Instances)
		{
			if (ret == null)
			{
				ret = p;
				minDist = (p.transform.position-t.position).sqrMagnitude;
			}
			else
			{
				sqrDist = (p.transform.position-t.position).sqrMagnitude;
				if (sqrDist < minDist)
				{
					minDist = sqrDist;
					ret = p;
				}
			}
		}

		return ret;
	}

	public Vector2i[] _stealerRoute
	{
		get;
		private set;
	}

	void Awake()
	{
		sp_powerUps = PowerUps.Instance;
		sp_player = PacManMovement.Instance;

		_stealerRoute = null;

		p_playerTransform = sp_player.transform;
		p_me = transform;
		p_turned = false;
		p_turning = false;
		p_takeEffect = null;
		p_dropEffect = null;

		sp_player.GetTiledMap.PlaceLevelObject(gameObject);

		// Stays off until ConfigSet finds a matching visual, so an unconfigured item neither
		// expires nor turns.
		enabled = false;
	}

	void Update()
	{
		p_counter -= Time.deltaTime;

		if (p_counter < 0)
		{
			sp_instances.Remove(this);
			Destroy(gameObject);
			return;
		}

		// Once the remaining life drops below p_flashTime, the renderer toggles and the threshold
		// moves down 0.25 s; with _flashTime 2 it toggles at 2, 1.75, 1.5 and so on.
		if (p_counter <= p_flashTime)
		{
			p_flashTime -= 0.25f;
			p_visual.enabled = !p_visual.enabled;
		}

		if (!p_turned)
		{
			if (!p_turning)
			{
				if (Vector3.Distance(p_me.position, p_playerTransform.position) < _distanceToPlayer)
				{
					p_anglesTurned = 0;
					p_turning = true;
				}
			}
			else
			{
				float spin = _rotationSpeed*Time.deltaTime;

				p_anglesTurned += spin;
				// The last step is trimmed so the turn totals exactly 180; at 170 turned with a
				// spin of 15, the sum of 185 cuts the spin to 10.
				if (p_anglesTurned >= 180)
				{
					spin -= p_anglesTurned-180;
					p_anglesTurned = 180;
					p_turned = true;
				}
				
				p_rotateTransform.Rotate(Vector3.up*(spin));
			}
		}
	}

	void OnDestroy()
	{
		sp_instances.Remove(this);
	}

	void OnTriggerEnter(Collider i_other)
	{
		float duration = _config._duration;

		if (i_other.transform == p_playerTransform)
		{
			bool skipGUI = false;
			bool isPersistant = false;

			sp_instances.Remove(this);

			// Taking any non-coin power first ends the one already held, because
			// sp_runningInstance records only one.
			if (_config._type != PowerUps.EPowerUp.Coins)
			{
				Disable();
				isPersistant = true;
			}
			
			switch (_config._type)
			{
			case PowerUps.EPowerUp.Zombie:
			{
				LawnMowerController.Instance._mayBeActive = false;
				
				duration *= MultiplierGet("shop.upgrades.zombie");
				sp_player.Invisible = duration;
				sp_player.SpeedModFor(_config._speedMod, duration);
			} break;
			
			case PowerUps.EPowerUp.Death:
			{
				LawnMowerController.Instance._mayBeActive = false;

				duration *= MultiplierGet("shop.upgrades.death");
				sp_player.God = duration;
				sp_player.SpeedModFor(_config._speedMod, duration);
			} break;

			case PowerUps.EPowerUp.Coins:
			{
				CoinSpawner.Instance.Spawn(_config._value, sp_player.transform.position);
			} break;

			case PowerUps.EPowerUp.Thumbtack:
			{
				duration *= MultiplierGet("shop.upgrades.trap");
				ThumbstackPlacer.Instance.StartPlacing(_config._value, duration);
			} break;
			
			case PowerUps.EPowerUp.Twister:
			{
				LawnMowerController.Instance._mayBeActive = false;

				duration *= MultiplierGet("shop.upgrades.twister");
				Twister.Instance.StartTwister(duration);
			} break;
			
			case PowerUps.EPowerUp.Armor:
			{
				duration *= MultiplierGet("shop.upgrades.armor");
				sp_player.GetComponent<PlayerDamage>().Armor(true, duration);
			} break;

			// Any, or any unlisted type, applies nothing and shows no HUD.
			default:
			{
				skipGUI = true;
			} break;
			}

			// Coins are not held, so they go straight to the drop effect or are destroyed.
			if (!isPersistant)
			{
				DoDrop();
			}

			if (!skipGUI)
			{
				if (_guiAnnouncement)
				{
					HUDLogic.Instance.Popup(_config._type.ToString(), 3);
				}

				if (p_takeEffect != null)
				{
					p_takeEffect._onStopCallback += OnTakeFinished;
					
					p_takeEffect.Play(p_visual.gameObject, sp_player.gameObject);
				}
				else
				{
					if (isPersistant)
					{
						sp_runningInstance = this;
					}
					
					// The item is deactivated rather than destroyed, so Disable can still reach it
					// through sp_runningInstance.
					gameObject.SetActiveRecursively(false);
				}
				
				// The HUD timer runs for the shop-scaled duration.
				sp_powerUps.StartPower(_config._type, duration);
			}
		}
	}

	float MultiplierGet(string i_lockId)
	{
		int lockIdLevel = LockManager.Instance[i_lockId];

		// Each upgrade level adds 10%, so level 3 turns a 10 s duration into 13 s.
		return 1 + 0.1f*lockIdLevel; 
	}

	/// <summary>
	/// Reverses the held power's effect on the player or its helper, then drops it and clears the
	/// record; returns early when nothing is held.
	/// </summary>
	public static void Disable()
	{
		if (sp_runningInstance == null)
		{
			return;
		}
		
		switch (sp_runningInstance._config._type)
		{
		case PowerUps.EPowerUp.Zombie:
		{
			sp_player.Invisible = 0;
			sp_player.SpeedModFor(1, 0);
		} break;
		
		case PowerUps.EPowerUp.Death:
		{
			sp_player.God = 0;
			sp_player.SpeedModFor(1, 0);
		} break;

		case PowerUps.EPowerUp.Coins:
		{
		} break;
			
		case PowerUps.EPowerUp.Thumbtack:
		{
			ThumbstackPlacer.Instance.StopPlacing();
		} break;
			
		case PowerUps.EPowerUp.Twister:
		{
			Twister.Instance.StopTwister();
		} break;
			
		case PowerUps.EPowerUp.Armor:
		{
			sp_player.GetComponent<PlayerDamage>().Armor(false, 0);
		} break;
		}

		sp_runningInstance.Drop();

		sp_runningInstance = null;
	}

	/// <summary>
	/// Destroys the held instance without reversing its effect.
	/// </summary>
	static void Finish()
	{
		if (sp_runningInstance != null)
		{
			Destroy(sp_runningInstance.gameObject);
			
			sp_runningInstance = null;
		}
	}

	public void Stolen()
	{
		sp_instances.Remove(this);

		Destroy(gameObject);
	}

	/// <summary>
	/// Lets the lawn mower become active again before the drop effect plays.
	/// </summary>
	public void Drop()
	{
		LawnMowerController.Instance._mayBeActive = true;

		DoDrop();
	}
	
	void DoDrop()
	{
		if (p_dropEffect != null)
		{
			p_dropEffect._onStopCallback += OnDropFinished;
			
			p_dropEffect.Play(p_visual.gameObject, sp_player.gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Only the child whose kind matches the config drives rotation, flashing and effects; with no
	/// match the item stays disabled and unlisted.
	/// </summary>
	public void ConfigSet(PowerUpConfig i_config, float i_liveTime, Vector2i[] i_stealerRoute)
	{
		_config = i_config;

		_stealerRoute = i_stealerRoute;
		
		foreach (PowerUpVisualObject p in GetComponentsInChildren<PowerUpVisualObject>())
		{
			if (p._powerUpKind == _config._type)
			{
				p_rotateTransform = p.transform.parent;
				p_visual = p.renderer;
				p_takeEffect = p._takeEffect;
				p_dropEffect = p._dropEffect;
				p_visual.enabled = true;

				p_counter = i_liveTime;
				p_flashTime = _flashTime;

				sp_instances.Add(this);

				enabled = true;
			}
		}
	}

	void OnTakeFinished(DFXSequence i_seq)
	{
		i_seq._onStopCallback -= OnTakeFinished;

		sp_runningInstance = this;
		gameObject.SetActiveRecursively(false);
	}

	void OnDropFinished(DFXSequence i_seq)
	{
		i_seq._onStopCallback -= OnDropFinished;

		Destroy(gameObject);
	}

	[HideInInspector]
	public PowerUpConfig _config;

	Transform p_playerTransform;
	
	Transform p_me;
	
	Transform p_rotateTransform;
	
	bool p_turning;
	bool p_turned;
	float p_anglesTurned;

	DFXSequence p_takeEffect;
	DFXSequence p_dropEffect;
	
	Renderer p_visual;
	float p_counter;
	float p_flashTime;

	static PowerUps sp_powerUps;
	static PacManMovement sp_player;
	static PowerUp sp_runningInstance = null;

	static List<PowerUp> sp_instances = new List<PowerUp>();
}
