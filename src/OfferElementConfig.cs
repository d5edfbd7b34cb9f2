/*
 * Serializable fields for one offer element: icon, variable, count, key price and a boolean flag.
 */
using UnityEngine;

[System.Serializable]
public class OfferElementConfig
{
	public string _iconName;
	public string _varToUpdate;
	public int _nElements;
	public int _priceInKeys;
	public bool _isBoolean;
}
