using UnityEngine;

/// <summary>
/// All classes implementing this interface are notified when a monster is killed by the player
/// </summary>
public interface IEnemyKiller
{
  /// <summary>
  /// Receives the killed monster's transform and the coins that kill generated.
  /// </summary>
  void MonsterKilled(Transform i_monsterPos, int i_generatedCoins);
}
