using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of instances by prefab: returned instances are deactivated and given out again.
/// </summary>
public class InstanceManager : Singleton<InstanceManager, SingletonAutoCreatePolicy>
{
	private Dictionary<GameObject, Stack<GameObject>> p_free = new Dictionary<GameObject, Stack<GameObject>>();
	private Dictionary<GameObject, GameObject> p_prefabOf = new Dictionary<GameObject, GameObject>();

	public GameObject InstanceGet(GameObject i_prefab, Vector3 i_pos, Quaternion i_rot)
	{
		Stack<GameObject> l_free;
		GameObject l_instance = null;
		if(p_free.TryGetValue(i_prefab, out l_free))
		{
			// Instances destroyed while out of the pool are skipped.
			while(l_free.Count > 0 && l_instance == null)
			{
				l_instance = l_free.Pop();
			}
		}
		if(l_instance == null)
		{
			l_instance = (GameObject)Instantiate(i_prefab, i_pos, i_rot);
			p_prefabOf[l_instance] = i_prefab;
		}
		else
		{
			l_instance.transform.position = i_pos;
			l_instance.transform.rotation = i_rot;
			l_instance.SetActive(true);
		}
		return l_instance;
	}

	/// <summary>
	/// Takes an instance back; one this pool did not give out is destroyed.
	/// </summary>
	public void InstanceReturn(GameObject i_instance)
	{
		GameObject l_prefab;
		if(!p_prefabOf.TryGetValue(i_instance, out l_prefab))
		{
			Destroy(i_instance);
			return;
		}
		i_instance.SetActive(false);
		Stack<GameObject> l_free;
		if(!p_free.TryGetValue(l_prefab, out l_free))
		{
			p_free[l_prefab] = l_free = new Stack<GameObject>();
		}
		l_free.Push(i_instance);
	}
}
