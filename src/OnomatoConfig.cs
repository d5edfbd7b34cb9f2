/*
 * Serializable settings for an Onomatopeia: name, growth from an initial size over time, size,
 * decline mode, anchor, lifetime and material.
 */
using UnityEngine;

[System.Serializable]
public class OnomatoDinamycs
{
	public Vector2 _initialSize;
	public float _time;
}

[System.Serializable]
public class OnomatoConfig
{
	public enum Decline
	{
		Decline,
		Fade,
		Snap
	};

	public string _name;
	public Onomatopeia _object;
	public OnomatoDinamycs _grow;
	public Vector2 _size;
	public Decline _decline;
	public TextAnchor _anchor;
	public float _lifeTime;
	public Material _material;
}
