/*
 * Singleton that drops thumbtack prefabs on the player's tile at a fixed period until a count has
 * been placed.
 */
using UnityEngine;
using System.Collections;

public class ThumbstackPlacer : Singleton<ThumbstackPlacer>
{
	public GameObject _prefab;

	public float _period;

	public int _count;

	void Start()
	{
		p_period = 0;
		p_count = 0;
	}

	public void StartPlacing(int i_count, float i_duration)
	{
		if (i_count <= 0 || i_duration <= 0)
		{
			return;
		}

		p_count = i_count;
		// Spreads the drops over the duration: 3 tacks over 6 s places one every 2 s, the first
		// immediately.
		p_period = i_duration/i_count;
		// A run still going gives way to this one.
		StopAllCoroutines();
		StartCoroutine(Co_Place());
	}

	public void StartPlacing()
	{
		// Refuses to start while an earlier run is still placing.
		if (p_count > 0)
		{
			return;
		}

		p_period = _period;
		p_count = _count;
		StartCoroutine(Co_Place());
	}

	public void StopPlacing()
	{
		StopAllCoroutines();
		p_period = 0;
		p_count = 0;
	}

	private IEnumerator Co_Place()
	{
		PacManMovement player = PacManMovement.Instance;
		TiledMap map = player.GetTiledMap;
		
		while (true)
		{
			// Ticks while the player is disabled place nothing and do not count toward p_count.
			if (player.enabled)
			{
				Vector2i tile = player.TileCoord;
				GameObject go = (GameObject)Instantiate(_prefab, Vector3.zero, Quaternion.identity);
				map.PlaceLevelObject(go, tile);
				--p_count;
				if (p_count <= 0)
				{
					break;
				}
			}

			yield return new WaitForSeconds(p_period);
		}
	}

	float p_period;

	int p_count;
}
