using UnityEngine;

[System.Serializable]
public class SlotMachineLine
{
	public string _name;
	public float _probability;
	public SlotMachinePrize[] _prizes;

	/// <summary>
	/// Obtiene la probabilidad de que se pueda escoger esta línea
	/// </summary>
	/// <returns>La probabilidad de que se pueda escoger esta línea</returns>
	public float GetProbability()
	{
		foreach(var t_prize in _prizes)
		{
			if(t_prize._isAvailable)
			{
				return _probability;
			}
		}

		return 0f;
	}

	/// <summary>
	/// Escoge una recompensa dentro de esta línea y devuelve la información de la misma
	/// </summary>
	/// <returns>La recompensa escogida</returns>
	public SlotMachinePrize GivePrize()
	{
		var t_count = 0;
		foreach(var t_prize in _prizes)
		{
			if(t_prize._isAvailable)
			{
				t_count++;
			}
		}
		if(t_count <= 0)
		{
			return null;
		}

		// Picks uniformly among available prizes only, counting down past the skipped ones.
		var t_rnd = UnityEngine.Random.Range(0, t_count);
		foreach(var t_prize in _prizes)
		{
			if(t_prize._isAvailable)
			{
				if(t_rnd > 0)
				{
					t_rnd--;
				}
				else
				{
					return t_prize.Obtained();
				}
			}
		}

		return null;
	}
}
