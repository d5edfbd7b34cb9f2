using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Saved int values by id: unlocks, money, settings and progress. An unset id reads 0; a change
/// tells the listeners of that id. Values are kept in ObscuredPrefs, written to disk by Flush (and
/// by ISC every frame).
/// </summary>
public class LockManager : Singleton<LockManager, SingletonPersistentPolicy>
{
	private Dictionary<string, int> p_values = new Dictionary<string, int>();
	private Dictionary<string, Action<string, int>> p_listeners = new Dictionary<string, Action<string, int>>();

	public int this[string i_id]
	{
		get
		{
			int l_value;
			if(!p_values.TryGetValue(i_id, out l_value))
			{
				l_value = ObscuredPrefs.GetInt(IdRework(i_id));
				p_values[i_id] = l_value;
			}
			return l_value;
		}
		set
		{
			if(this[i_id] == value)
			{
				return;
			}
			p_values[i_id] = value;
			ObscuredPrefs.SetInt(IdRework(i_id), value);

			Action<string, int> l_listeners;
			if(p_listeners.TryGetValue(i_id, out l_listeners) && l_listeners != null)
			{
				l_listeners(i_id, value);
			}
		}
	}

	public void Listen(string i_id, Action<string, int> i_listener)
	{
		Action<string, int> l_listeners;
		p_listeners.TryGetValue(i_id, out l_listeners);
		p_listeners[i_id] = l_listeners + i_listener;
	}

	public void Unlisten(string i_id, Action<string, int> i_listener)
	{
		Action<string, int> l_listeners;
		if(p_listeners.TryGetValue(i_id, out l_listeners))
		{
			p_listeners[i_id] = l_listeners - i_listener;
		}
	}

	/// <summary>
	/// Writes the values to disk.
	/// </summary>
	public void Flush()
	{
		ObscuredPrefs.Save();
	}

	/// <summary>
	/// The prefs key an id is kept under.
	/// </summary>
	public static string IdRework(string i_id)
	{
		return "lock." + i_id;
	}
}
