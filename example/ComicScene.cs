using UnityEngine;

/// <summary>
/// The "comic" scene shown before world 1's first level.
/// </summary>
public static class ComicScene
{
	public static void Build()
	{
		Kit.Wake();
	}
}
