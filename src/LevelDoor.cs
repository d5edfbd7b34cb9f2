/*
 * A map tile door that blocks movement while it is closed. The map hands itself over through
 * MapActivated, which applies the configured start state, and later switch actions open, close or
 * toggle the door. Every real state change plays a sound, has the map recompute movement at the
 * door's tile and swaps the open and close effects.
 */
using UnityEngine;

public class LevelDoor : MapTile, MapLockedAction
{
	public bool _openOnStart;
	public DFXSequence _openEffect;
	public DFXSequence _closeEffect;

	// -----private variables -------
	private DoorConfig p_config;
	private bool p_closed;
	private TiledMap p_map;
	private AudioSource p_source;

	public DoorConfig _config
	{
		get { return p_config; }
	}

	/// <summary>
	/// The setter runs OnClosed or OnOpen only when the value actually changes, and it stores the
	/// new value first, so IsBlocking already reports it when the map recomputes movement.
	/// </summary>
	private bool p_isClosed
	{
		get { return p_closed;  }
		set
		{
			if (p_closed != value)
			{
				p_closed = value;
				if (p_closed) OnClosed();
				else OnOpen();
			}
		}
	}

	// Boot
	void Awake()
	{
		p_config = null;
		p_map = null;
		// This is set directly, so no callback runs before a map exists, and every door starts
		// closed.
		p_closed = true;
		p_source = gameObject.AddComponent<AudioSource>();
	}

	public void ConfigSet(DoorConfig cfg)
	{
		p_config = cfg;
		if (p_config != null)
		{
			_openOnStart = p_config._openOnStart;
			// The start state is applied only once a map is set, because the state callbacks call
			// into p_map; before that, MapActivated applies the stored flag.
			if (p_map != null) p_isClosed = !_openOnStart;
		}
	}

	public void OnSwitchAction(DoorSwitchAction i_action)
	{
		switch(i_action)
		{
			case DoorSwitchAction.Close : p_isClosed = true; break;
			case DoorSwitchAction.Open : p_isClosed = false; break;
			// Toggle flips the current state, and any other action value is ignored.
			case DoorSwitchAction.Toggle : p_isClosed = !p_isClosed; break;
		}
	}

	void OnClosed()
	{
		Singleton<AudioManager, SingletonAutoCreatePolicy>.Instance["door.close"].Play(p_source);
		p_map.AllowedMovementRecalc(p_map.World2Tile(transform.position));
		if (_openEffect != null) _openEffect.Stop();
		if (_closeEffect != null) _closeEffect.Play();
	}

	void OnOpen()
	{
		Singleton<AudioManager, SingletonAutoCreatePolicy>.Instance["door.open"].Play(p_source);
		p_map.AllowedMovementRecalc(p_map.World2Tile(transform.position));
		if (_closeEffect != null) _closeEffect.Stop();
		if (_openEffect != null) _openEffect.Play();
	}

	public override bool IsBlocking()
	{
		return p_isClosed;
	}

	#region MapLockedAction implementation
	public void MapLocked(TiledMap i_map)
	{
		// Do nothing
	}

	public void MapActivated(TiledMap i_map)
	{
		p_map = i_map;
		p_isClosed = !_openOnStart;
	}
	#endregion
}
