/*
 * When its tile is destroyed, tells every GhostPlugin in the scene to Kill and passes itself as
 * the killer. It also calls Destroyed on each monster generator whose configured monster carries a
 * GhostPlugin. As killer, it spawns the coins a monster reports at that monster's position.
 */
using UnityEngine;

public class GhostTotem : OnTileDestroyEffect, IEnemyKiller {

    protected override void
    TileWasDestroyed() {
        base.TileWasDestroyed();

        Object[] plugins = FindObjectsOfType(typeof(GhostPlugin));
        foreach (GhostPlugin plugin in plugins) {
            // RequireReceiver makes Unity log an error for any plugin object without a Kill
            // method.
            plugin.SendMessage("Kill", this, SendMessageOptions.RequireReceiver);
        }

        Object[] monsterGenerators = FindObjectsOfType(typeof(MonsterGenerator));
        foreach (MonsterGenerator mg in monsterGenerators) {
            GhostPlugin plugin = mg._config._monster.GetComponent<GhostPlugin>();
            if (plugin != null) {
                mg.Destroyed();
            }
        }
    }


    public virtual void
    MonsterKilled (Transform i_monsterPos, int i_generatedCoins) {
        int coins = i_generatedCoins;
        Singleton<CoinSpawner, SingletonStandardPolicy>.Instance.Spawn(
            coins,
            i_monsterPos.position
        );
    }
}
