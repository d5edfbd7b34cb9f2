/*
 * Holds shop prices as editable singleton fields, with three-entry arrays whose first entry is
 * zero; it disables itself on Start.
 */
using UnityEngine;

public class GPricesShop : Singleton<GPricesShop> {
	public int 		_continue = 20;
	public int 		_grassCompass = 300;
	public int 		_powerCompass = 300;
	public int 		_goggles = 300;

	public int[] 	_fuel = {0, 40, 80};
	public int[] 	_mower1 = {0, 100, 200};
	public int[] 	_mower2 = {0, 300, 500};
	public int[] 	_lamp = {0, 100, 200};
	

	void Start () {
		enabled = false;
	}
}
