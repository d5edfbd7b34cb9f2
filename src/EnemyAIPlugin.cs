using UnityEngine;

/// <summary>
/// Per-kind behaviour of a monster (animations, commands), run by its EnemyBase.
/// </summary>
public class EnemyAIPlugin : MonoBehaviour
{
	[HideInInspector]
	public EnemyBase _enemyAI;

	public virtual void Init()
	{
	}

	/// <summary>
	/// Every frame, with the monster's AI.
	/// </summary>
	public virtual void AI()
	{
	}

	/// <summary>
	/// Once the monster's AI has started.
	/// </summary>
	public virtual void AI_Started()
	{
	}

	public virtual void Cmd(string i_name)
	{
	}

	public virtual void OnSlowDown()
	{
	}

	public virtual void OnSpeedUp()
	{
	}

	/// <summary>
	/// A kill sent to the plug-in's object reaches its monster (when that lives elsewhere).
	/// </summary>
	private void Kill(IEnemyKiller i_killer)
	{
		if(_enemyAI != null && _enemyAI.gameObject != gameObject)
		{
			_enemyAI.Kill(i_killer);
		}
	}
}
