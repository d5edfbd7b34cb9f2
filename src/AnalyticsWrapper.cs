/*
 * Static pass-through that forwards a custom area setting, business events, and design events
 * (with an optional value, world position or both) to the GA calls with the same arguments.
 */
using UnityEngine;

public static class AnalyticsWrapper {

	public static void SetCustomArea(string i_area)
	{
		GA.SettingsGA.SetCustomArea(i_area);
	}

	public static void BusinessEvent(string i_event, string i_currency, int i_value)
	{
		GA.API.Business.NewEvent(i_event, i_currency, i_value);
	}

	public static void DesignEvent(string i_event)
	{
		GA.API.Design.NewEvent(i_event);
	}

	/// <summary>
	/// Each design event overload maps to the GA overload with the same extra parameters, so the
	/// value and position reach GA unchanged.
	/// </summary>
	public static void DesignEvent(string i_event, float i_value)
	{
		GA.API.Design.NewEvent(i_event, i_value);
	}

	public static void DesignEvent(string i_event, Vector3 i_pos)
	{
		GA.API.Design.NewEvent(i_event, i_pos);
	}

	public static void DesignEvent(string i_event, float i_value, Vector3 i_pos)
	{
		GA.API.Design.NewEvent(i_event, i_value, i_pos);
	}
}
