// Replacement for the community "Mathfx" interpolation helpers: the curves the game calls.
using UnityEngine;

public static class Mathfx
{
	public static float Lerp(float start, float end, float value) { return (1f - value) * start + value * end; }

	/// <summary>Bounces: |sin| arcs that shrink to 0 as x goes from 0 to 1.</summary>
	public static float Bounce(float x) { return Mathf.Abs(Mathf.Sin(6.28f * (x + 1f) * (x + 1f)) * (1f - x)); }

	/// <summary>Boing-like ease: overshoots the end and settles on it.</summary>
	public static float Berp(float start, float end, float value)
	{
		value = Mathf.Clamp01(value);
		value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
		return start + (end - start) * value;
	}

	public static Vector3 Berp(Vector3 start, Vector3 end, float value)
	{
		return new Vector3(Berp(start.x, end.x, value), Berp(start.y, end.y, value), Berp(start.z, end.z, value));
	}
}
