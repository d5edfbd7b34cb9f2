/*
 * Inclusive kill-count range [_minKills, _maxKills], plus the effects played when the item is
 * shown and when it is hidden.
 */
using UnityEngine;

public class KillComboItem : MonoBehaviour
{
    public int _minKills;
    public int _maxKills;
	public DFXSequence _enableEffect;
    public DFXSequence _disableEffect;
}
