// Replacement for the GameAnalytics SDK (GA, 0.x API): a plain stand-in for the analytics service.
// Each event is printed as one line (its name, value and position); nothing is sent.
using UnityEngine;

public class GA : MonoBehaviour
{
	public class GA_API
	{
		public GA_Design Design { get; } = new GA_Design();
		public GA_Business Business { get; } = new GA_Business();
	}

	public static GA_API API { get; } = new GA_API();
	public static GA_Settings SettingsGA { get; } = new GA_Settings();
}

public class GA_Settings : ScriptableObject
{
	public void SetCustomArea(string customArea)
	{
		Debug.Log("[GA] area " + customArea);
	}
}

public class GA_Design
{
	public void NewEvent(string eventName) { Debug.Log("[GA] design " + eventName); }
	public void NewEvent(string eventName, float eventValue) { Debug.Log("[GA] design " + eventName + " value " + eventValue); }
	public void NewEvent(string eventName, Vector3 trackPosition) { Debug.Log("[GA] design " + eventName + " at " + trackPosition); }
	public void NewEvent(string eventName, float eventValue, Vector3 trackPosition)
	{
		Debug.Log("[GA] design " + eventName + " value " + eventValue + " at " + trackPosition);
	}
}

public class GA_Business
{
	public void NewEvent(string eventName, string currency, int amount)
	{
		Debug.Log("[GA] business " + eventName + " " + amount + " " + currency);
	}
}
