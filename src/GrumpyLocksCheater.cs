/*
 * Overwrites saved lock values in the persistent LockManager when the component wakes, using
 * numbers set in the inspector. A field left at -1 is skipped, and any other value is written to
 * its lock name. Level locks from _worlds can only raise saved progress, never lower it. Every
 * write happens once, inside Awake.
 */
using UnityEngine;

public class GrumpyLocksCheater : MonoBehaviour {
  /// <summary>
  /// One entry per world index i, written to the lock "lock.level." + i. A value below 1 leaves
  /// that world untouched.
  /// </summary>
  public int[] _worlds;

  public int _coins = -1;
	public int _deathCoins = -1;
  public int _keys = -1;
  public int _upgradeFuel = -1;
	public int _upgradeMower1 = -1;
	public int _upgradeMower2 = -1;
	public int _upgradeLamp = -1;
	public int _upgradeCompassGrass = -1;
	public int _upgradeCompassPowerUps = -1;
  public int _upgradeGoggles = -1;

	public int _persoZombiJason = -1;
	public int _persoZombiPinocho = -1;
	public int _persoZombiColegiala = -1;
	public int _persoZombiPoirot = -1;
	public int _persoZombiGusiluz = -1;
	public int _persoZombiRugby = -1;
	public int _persoZombiBaseball = -1;
	public int _persoZombiGorro = -1;
	public int _persoZombiHuevo = -1;
	public int _persoZombiCocinero = -1;
	
	public int _persoGhostLolailo = -1;
	public int _persoGhostFrac = -1;
	public int _persoGhostIndio = -1;
	public int _persoGhostSaco = -1;
	public int _persoGhostPunk = -1;
	
	public int _persoSkelVakero = -1;
	public int _persoSkelPirata = -1;
	public int _persoSkelMejicano = -1;
	
	public int _persoVampiDisco = -1;
	
	public int _persoConejoAntifaz = -1;
	public int _persoConejoPijama = -1;
	public int _persoConejoOrejeras = -1;
	public int _persoConejoGorrito = -1;

	private LockManager p_locks;

  private void Awake(){
    p_locks = Singleton<LockManager, SingletonPersistentPolicy>.Instance;

    // Each call below goes through LockCheat, so the -1 default on a field means "keep the saved
    // value".
    LockCheat("keys", _keys);
    LockCheat("coins", _coins);
    LockCheat("shop.consumibles.continues", _deathCoins);
    LockCheat("shop.upgrades.fuel", _upgradeFuel);
		LockCheat("shop.upgrades.mower.1", _upgradeMower1);
		LockCheat("shop.upgrades.mower.2", _upgradeMower2);
		LockCheat("shop.upgrades.lamp", _upgradeLamp);
		LockCheat("shop.upgrades.compass.grass", _upgradeCompassGrass);
		LockCheat("shop.upgrades.compass.power", _upgradeCompassPowerUps);
    LockCheat("shop.upgrades.goggles", _upgradeGoggles);

		LockCheat("shop.perso.zombie.1", _persoZombiJason);
		LockCheat("shop.perso.zombie.2", _persoZombiPinocho);
		LockCheat("shop.perso.zombie.3", _persoZombiColegiala);
		LockCheat("shop.perso.zombie.4", _persoZombiPoirot);
		LockCheat("shop.perso.zombie.5", _persoZombiGusiluz);
		LockCheat("shop.perso.zombie.6", _persoZombiRugby);
		LockCheat("shop.perso.zombie.7", _persoZombiBaseball);
		LockCheat("shop.perso.zombie.8", _persoZombiGorro);
		LockCheat("shop.perso.zombie.9", _persoZombiHuevo);
		LockCheat("shop.perso.zombie.10", _persoZombiCocinero);
		
		LockCheat("shop.perso.ghost.1", _persoGhostLolailo);
		LockCheat("shop.perso.ghost.2", _persoGhostFrac);
		LockCheat("shop.perso.ghost.3", _persoGhostIndio);
		LockCheat("shop.perso.ghost.4", _persoGhostSaco);
		LockCheat("shop.perso.ghost.5", _persoGhostPunk);
		
		LockCheat("shop.perso.skeleton.1", _persoSkelVakero);
		LockCheat("shop.perso.skeleton.2", _persoSkelPirata);
		LockCheat("shop.perso.skeleton.3", _persoSkelMejicano);
		
		LockCheat("shop.perso.vampire.1", _persoVampiDisco);
		
		LockCheat("shop.perso.rabbit.1", _persoConejoAntifaz);
		LockCheat("shop.perso.rabbit.2", _persoConejoPijama);
		LockCheat("shop.perso.rabbit.3", _persoConejoOrejeras);
		LockCheat("shop.perso.rabbit.4", _persoConejoGorrito);
		
    // _worlds must be assigned in the inspector, since its Length is read with no null check.
    for(int i = 0, iMax = _worlds.Length; i < iMax; ++i){
      LevelLockCheat("lock.level." + i, _worlds[i]);
    }

    enabled = false;
  }

  /// <summary>
  /// Writes i_value to the lock when it is zero or more, so 0 can reset a lock. A negative value,
  /// such as the -1 field default, leaves the lock as saved.
  /// </summary>
  private void LockCheat(string i_lock, int i_value){
    if(i_value >= 0){
      p_locks[i_lock] = i_value;
    }
  }

  /// <summary>
  /// Only raises a level lock. With a saved value of 2, an i_value of 3 writes 3, while 1 or 2
  /// changes nothing. Zero or below is always ignored.
  /// </summary>
  private void LevelLockCheat(string i_lock, int i_value){
    if(i_value >= 1 && p_locks[i_lock] < i_value){
      p_locks[i_lock] = i_value;
    }
  }
}
