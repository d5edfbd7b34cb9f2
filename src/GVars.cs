/*
 * Singleton holding the running level's values, such as health, fuel, coins, time and potions, as
 * public fields. Static strings hold the names of all of these fields except _levelRunning. A lazy
 * accessor finds the GlobalsManager.
 */
using UnityEngine;

public class GVars : Singleton<GVars> {

	// Strings --> optimizacion
	public static string 		_badGrass_str = "_badGrassToDie";
	public static string 		_grassCount_str = "_grassCount";
	public static string 		_health_str = "_health";
	public static string 		_time_str = "_time";
	public static string 		_fuel_str = "_fuel";
	public static string 		_coins_str = "_coins";
	public static string 		_grassCompass_str = "_grassCompass";
	public static string 		_powerUpCompass_str = "_powerUpCompass";
	public static string 		_monstersAlive_str = "_monstersAlive";
	public static string 		_nPotionsBought_str = "_nPotionsBought";
	public static string 		_nPotions_str = "_nPotions";


	public int					_badGrassToDie;
	public int					_grassCount;
	public int					_health;
	public float				_time;
	public int					_fuel;
	public int					_coins;
	public bool					_levelRunning;
	
	public bool					_grassCompass;
	public bool					_powerUpCompass;
	public int					_monstersAlive;
	
	public int					_nPotionsBought;
	public int					_nPotions;
	
	private GlobalsManager 		p_manager;
	/// <summary>
	/// Looks on this object first and then scene-wide, caching the result; while none exists, each
	/// call searches again.
	/// </summary>
	public GlobalsManager _manager {
		get {
			if(p_manager == null) {
				p_manager = GetComponent<GlobalsManager>();
				if(p_manager == null) {
					p_manager = (GlobalsManager)FindObjectOfType(typeof(GlobalsManager));
				}
			}
			
			return p_manager;
		}
	}
}
