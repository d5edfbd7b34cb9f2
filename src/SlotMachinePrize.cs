/*
 * Describes one slot machine prize whose availability and award are tracked through a LockManager
 * counter keyed by _lockId. Obtained adds to that counter only while the prize is available.
 * _prizeText formats the localized prize tag with the coin amount or the current upgrade count.
 */
using UnityEngine;

[System.Serializable]
public class SlotMachinePrize
{
	public enum EKind
	{
		Simple,
		Coins,
		Upgrade
	}

	public string _lockId;
	public EKind _kind = EKind.Simple;

	public float _spriteVerticalCenter = 0.0f;
	public string _spriteName;

	public string _prizeTag;
	public int _value = 1;
	public int _maxValue = 5;

	/// <summary>
	/// Indica si el lock tiene el ID correcto y no ha llegado al máximo de ocurrencias
	/// </summary>
	/// <value>True si está disponible.</value>
	public bool _isAvailable
	{
		get
		{
			if(string.IsNullOrEmpty(_lockId))
			{
				return false;
			}

			if(_kind == EKind.Coins)
			{
				return true;
			}

			// Simple prizes can be won once, and upgrades until the counter reaches _maxValue;
			// with 5, counts 0 to 4 are still available.
			var t_max = _kind == EKind.Upgrade ? _maxValue : 1;

			return Singleton<LockManager, SingletonPersistentPolicy>.Instance[_lockId] < t_max;
		}
	}



	public string _prizeText
	{
		get
		{
			var t_text = GLang.TextGet(_prizeTag);

			switch(_kind)
			{
			case EKind.Coins:
				t_text = string.Format(t_text, _value);
				break;
			case EKind.Upgrade:
				t_text = string.Format(t_text, Singleton<LockManager, SingletonPersistentPolicy>.Instance[_lockId]);
				break;
			}

			return t_text;
		}
	}



	public SlotMachinePrize Obtained()
	{
		if(!_isAvailable)
		{
			return null;
		}

		// Coins add _value to the counter; the other kinds add one occurrence.
		var t_lockValue = _kind == EKind.Coins ? _value : 1;

		Singleton<LockManager, SingletonPersistentPolicy>.Instance[_lockId] += t_lockValue;

		return this;
	}
}
