using UnityEngine;

/// <summary>
/// The info manual: its page, menu and collection prefabs.
/// </summary>
public static class Manual
{
	public static InfoManual Build(GameObject i_ui)
	{
		GameObject l_go = Kit.Obj("InfoManual", i_ui);
		InfoManual l_manual = l_go.AddComponent<InfoManual>();
		return l_manual;
	}
}
