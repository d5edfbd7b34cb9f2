/*
 * A trigger that, when entered, plays a sound and a press effect and passes its switch config to
 * the level config. It then re-arms its collider after the configured reactivation time and an
 * optional release effect.
 */
using UnityEngine;

public class LevelDoorSwitch : MonoBehaviour
{
	[HideInInspector]
	public DoorSwitchConfig _config;

	[HideInInspector]
	public TiledMap _map;

	[HideInInspector]
	public LevelConfig _levelConfig;

	// inspector variables
	public DFXSequence _downEffect;
	public DFXSequence _upEffect;

	// -------------- private variables ------------
	private float p_timeLeft;
	private AudioSource p_source;

	// ------------- private methods ------------
	void Start()
	{
		p_source = gameObject.AddComponent<AudioSource>();
		p_timeLeft = float.PositiveInfinity;
		collider.enabled = true;
		// Update stays off until a press starts a countdown.
		enabled = false;
	}

	void Update()
	{
		p_timeLeft -= Time.deltaTime;
		if (p_timeLeft <= 0)
		{
			enabled = false;
			if (_upEffect != null)
			{
				_upEffect._onStopCallback += UpEffectStop;
				_upEffect.Play();
			}
			else Reactivate();
		}
	}

	public void OnTriggerEnter(Collider i_other)
	{
			// The collider is disabled at once, so the switch fires only once until it is
			// re-armed.
			collider.enabled = false;
			Singleton<AudioManager, SingletonAutoCreatePolicy>.Instance["door.button"].Play(p_source);
			if (_downEffect != null) _downEffect.Play();
			
			// Trigger action
			if (_config != null)
			{
				if (_levelConfig != null) _levelConfig.DoorSwitchAction(_config);
				
				// Start re-activation timer
				if (_config._reactivationTime > 0)
				{
					// Only a positive reactivation time re-arms the switch; otherwise, or with no
					// config, the collider stays disabled after this press. For example, a value
					// of 3 counts down over 3 seconds of Update frames.
					p_timeLeft = _config._reactivationTime;
					enabled = true;
				}
			}
	}

	private void UpEffectStop(DFXSequence i_seq)
	{
		// It unsubscribes first, so the next release does not call this twice.
		i_seq._onStopCallback -= UpEffectStop;
		Reactivate();
	}

	void Reactivate()
	{
		collider.enabled = true;
	}
}
