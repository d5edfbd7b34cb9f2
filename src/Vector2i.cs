using UnityEngine;

/// <summary>
/// Integer 2-D coordinate of a map tile (or a step between tiles).
/// </summary>
[System.Serializable]
public struct Vector2i
{
	public int x;
	public int y;

	public Vector2i(int i_x, int i_y)
	{
		x = i_x;
		y = i_y;
	}

	/// <summary>
	/// Floats are truncated towards zero.
	/// </summary>
	public Vector2i(float i_x, float i_y) : this((int)i_x, (int)i_y)
	{
	}

	public Vector2i(Vector2i i_other) : this(i_other.x, i_other.y)
	{
	}

	public static Vector2i zero { get { return new Vector2i(0, 0); } }

	/// <summary>
	/// No tile: tiles have no negative coordinates.
	/// </summary>
	public static Vector2i invalid { get { return new Vector2i(-1, -1); } }

	public bool IsValid()
	{
		return x >= 0 && y >= 0;
	}

	/// <summary>
	/// Each coordinate becomes its sign: -1, 0 or 1.
	/// </summary>
	public void MakeUnitary()
	{
		x = System.Math.Sign(x);
		y = System.Math.Sign(y);
	}

	/// <summary>
	/// True when x or y are the same (same column or same row).
	/// </summary>
	public bool AnyMatch(Vector2i i_other)
	{
		return x == i_other.x || y == i_other.y;
	}

	/// <summary>
	/// As AnyMatch; o_horizontal tells that the x coordinates are the ones that match.
	/// </summary>
	public bool AnyMatch(Vector2i i_other, out bool o_horizontal)
	{
		o_horizontal = x == i_other.x;
		return AnyMatch(i_other);
	}

	public static Vector2i operator -(Vector2i i_a, Vector2i i_b)
	{
		return new Vector2i(i_a.x - i_b.x, i_a.y - i_b.y);
	}

	public static explicit operator Vector2(Vector2i i_v)
	{
		return new Vector2(i_v.x, i_v.y);
	}

	public override string ToString()
	{
		return "(" + x + ", " + y + ")";
	}
}
