/*
 * Shows a section header only while at least one of its item checks is active in the hierarchy, so
 * Refresh should run after those items have refreshed.
 */
using UnityEngine;

public class HudShopSectionHeader : MonoBehaviour
{
    public HudShopAvailCheck[] _items;

    public void Refresh()
    {
        foreach (HudShopAvailCheck check in _items)
        {
            if (check.gameObject.activeInHierarchy)
            {
                // Enable me
                NGUITools.SetActive(gameObject, true);
                return;
            }
        }

        // else... disable me
        NGUITools.SetActive(gameObject, false);
    }
}
