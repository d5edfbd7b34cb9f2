/*
 * A serializable named route, given as an array of tile points.
 */
using UnityEngine;

[System.Serializable]
public class RouteConfig
{
	public string _name;
	public Vector2i[] _points;
}
