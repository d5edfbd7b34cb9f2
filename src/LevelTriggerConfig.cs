/*
 * A serializable level condition that calls its subscribed handlers whenever the condition holds.
 * The first handler added through TriggerEnable hooks a listener onto Logic, GVars or
 * LawnMowerController according to _kind, and removing the last handler through TriggerDisable
 * unhooks it. The listeners compare the current value with _value and call LaunchEvent, which
 * passes this object to every handler. They fire on each qualifying notification, not just once.
 */
using UnityEngine;

[System.Serializable]
public class LevelTriggerConfig
{
	public enum EKind
	{
		None,
		PlayingTime,
		LastGrassTime,
		MonstersGreaterThan,
		LifeLowerThan,
		MowedGrassGreaterThan,
		FuelGreaterThan,
		MowerActivated,
		MowerDeactivated
	}
	
	// Variables: (only the corresponding one is used)
	// ==============================================
	// PlayingTime: Seconds want to pass
	// LastGrassTime: Seconds already the last grass has to be mowed
	// MonstersGreaterThan: More than _value active (alive or living) monsters
	// LifeLowerThan: Life runs below _value
	// MowedGrassGreaterThan: More than _value units of grass mowed
	// FuelGreaterThan: whatever fuel value is greater than _value
	// MowerActivated: Check if player activates a mower
	// MowerDeactivated: Check if player wants to stop playing with mower
	public EKind _kind;
	public int _value;

	// ------- private variables ---------
	private bool p_enabled = false;
	private float p_targetTime;
	/// <summary>
	/// A handler added twice is called twice. p_enabled tracks whether the listeners are hooked.
	/// </summary>
	private event System.Action<LevelTriggerConfig> p_event;

	/// <summary>
	/// Gives readable text for the condition; None gives "no condition".
	/// </summary>
	public string Condition
	{
		get
		{
			switch(_kind)
			{
				default : return "no condition";
				case EKind.PlayingTime : return "playing time >= " + CommonUtils.FormatMinutesAndSeconds(_value);
				case EKind.LastGrassTime : return "not mowing grass for "+_value.ToString()+" seconds";
				case EKind.MonstersGreaterThan : return "more than "+_value.ToString()+" active monsters";
				case EKind.LifeLowerThan : return "life runs below "+_value.ToString();
				case EKind.MowedGrassGreaterThan : return "mowed grass > "+_value.ToString();
				case EKind.FuelGreaterThan : return "fuel > "+_value.ToString();
				case EKind.MowerActivated : return "mower activated";
				case EKind.MowerDeactivated : return "mower deactivated";
			}
		}
	}

	/// <summary>
	/// Null handlers are ignored. Only the first handler hooks the listeners, so time targets are
	/// taken from the running time at that moment.
	/// </summary>
	public void TriggerEnable(System.Action<LevelTriggerConfig> i_event)
	{
		if (i_event == null) return;
		p_event += i_event;
		if (!p_enabled)
		{
			p_enabled = true;
			ConditionEnable();
		}
	}

	public void TriggerDisable(System.Action<LevelTriggerConfig> i_event)
	{
		if (i_event == null) return;
		p_event -= i_event;
		// Unhooks once the delegate list is empty, so the next TriggerEnable takes a fresh time
		// target.
		if (p_enabled && p_event == null)
		{
			ConditionDisable();
			p_enabled = false;
		}
	}

	void ConditionEnable()
	{
		switch(_kind)
		{
			case EKind.PlayingTime :
				Logic.Instance._onRunningTimeChanged += OnRunningTimeChanged;
				// Example: a _value of 30 at a running time of 100 gives a target of 130.
				p_targetTime = Logic.Instance._runningTime + _value;
				break;
			case EKind.LastGrassTime :
				Logic.Instance._onGrassMowed += OnGrassMowed;
				Logic.Instance._onRunningTimeChanged += OnRunningTimeChanged;
				p_targetTime = Logic.Instance._runningTime + _value;
				break;
			case EKind.LifeLowerThan :
				GVars.Instance._manager.Listen(GVars._health_str, OnLifeChanged);
				break;
			case EKind.MonstersGreaterThan :
				GVars.Instance._manager.Listen(GVars._monstersAlive_str, OnMonstersChanged);
				break;
			case EKind.MowedGrassGreaterThan :
				Logic.Instance._onGrassMowed += OnGrassMowed;
				break;
			case EKind.FuelGreaterThan :
				GVars.Instance._manager.Listen(GVars._fuel_str, OnFuelChanged);
				break;
			case EKind.MowerActivated :
			case EKind.MowerDeactivated :
				LawnMowerController.Instance._onMowerChanged += OnMowerChanged;
				break;
		}
	}

	void ConditionDisable()
	{
		switch(_kind)
		{
			case EKind.PlayingTime :
				// Each branch checks its singleton first, so unhooking can still run after that
				// instance is gone.
				if (Logic.Instance != null)
				{
					Logic.Instance._onRunningTimeChanged -= OnRunningTimeChanged;
				}
				break;
			case EKind.LastGrassTime :
				if (Logic.Instance != null)
				{
					Logic.Instance._onGrassMowed -= OnGrassMowed;
					Logic.Instance._onRunningTimeChanged -= OnRunningTimeChanged;
				}
				break;
			case EKind.LifeLowerThan :
				if (GVars.Instance != null)
				{
					GVars.Instance._manager.Unlisten(GVars._health_str, OnLifeChanged);
				}
				break;
			case EKind.MonstersGreaterThan :
				if (GVars.Instance != null)
				{
					GVars.Instance._manager.Unlisten(GVars._monstersAlive_str, OnMonstersChanged);
				}
				break;
			case EKind.MowedGrassGreaterThan :
				if (Logic.Instance != null)
				{
					Logic.Instance._onGrassMowed -= OnGrassMowed;
				}
				break;
			case EKind.FuelGreaterThan :
				if (GVars.Instance != null)
				{
					GVars.Instance._manager.Unlisten(GVars._fuel_str, OnFuelChanged);
				}
				break;
			case EKind.MowerActivated :
			case EKind.MowerDeactivated :
				if (LawnMowerController.Instance != null)
				{
					LawnMowerController.Instance._onMowerChanged -= OnMowerChanged;
				}
				break;
		}
	}

	void OnGrassMowed(int i_count, Vector3 i_position)
	{
		// For LastGrassTime, each mowing pushes the target _value seconds past the current running
		// time. For MowedGrassGreaterThan, the count passed in is compared instead.
		if (_kind == EKind.MowedGrassGreaterThan)
		{
			if (i_count > _value) LaunchEvent();
		}
		else
		{
			p_targetTime = Logic.Instance._runningTime + _value;
		}
	}

	void OnRunningTimeChanged(float i_time)
	{
		// Once the target has passed, PlayingTime fires on every later tick, because its target is
		// not moved.
		if (i_time > p_targetTime)
		{
			LaunchEvent();
		}
		// For LastGrassTime the countdown restarts once it has fired.
		if (_kind == EKind.LastGrassTime && i_time > p_targetTime)
		{
			// Example: with a _value of 10, mowing stops at 50 and the target is 60; the first
			// tick after 60 fires and moves the target 10 seconds past that time.
			p_targetTime = Logic.Instance._runningTime + _value;
		}
	}

	void OnLifeChanged(
		object newValue,
		object changedBy
		)
	{
		// Fires on any change that leaves health below _value, however far it dropped.
		if (GVars.Instance._health < _value) LaunchEvent();
	}

	void OnFuelChanged(
		object newValue,
		object changedBy
		)
	{
		// Reads the current fuel from GVars rather than the value passed in.
		if (GVars.Instance._fuel > _value) LaunchEvent();
	}

	void OnMonstersChanged(
		object newValue,
		object changedBy
		)
	{
		if (GVars.Instance._monstersAlive > _value) LaunchEvent();
	}

	void LaunchEvent()
	{
		if (p_event != null) p_event(this);
	}

	/// <summary>
	/// A positive value fires MowerActivated. Zero or below fires MowerDeactivated, but only while
	/// the controller's _current is still positive.
	/// </summary>
	void OnMowerChanged(int i_newMower)
	{
		if (i_newMower > 0)
		{
			if (_kind == EKind.MowerActivated) LaunchEvent();
		}
		else
		{
			if (LawnMowerController.Instance._current > 0 &&
				_kind == EKind.MowerDeactivated) LaunchEvent();
		}
	}
}
