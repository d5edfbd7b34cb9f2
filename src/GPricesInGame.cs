/*
 * Holds coin prices for in-level purchases as editable singleton fields; it disables itself on
 * Start, having no per-frame work.
 */
using UnityEngine;

public class GPricesInGame : Singleton<GPricesInGame> {
	public int 		_continue = 50;
	public int 		_lifePotion = 20;
	public int 		_fuelTank = 10;
	public int 		_armor = 10;
	public int 		_zombie = 10;
	public int 		_spikes = 10;
	public int 		_tornado = 10;
	public int 		_death = 10;
	

	void Start () {
		enabled = false;
	}
}
