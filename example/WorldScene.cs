using UnityEngine;

/// <summary>
/// Scenes 1 and 2, the worlds.
/// </summary>
public static class WorldScene
{
	public static void Build(int i_world)
	{
		Kit.Wake();
	}
}
