using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ArrayIndexes
{
	public int[] indexes;
}

/// <summary>
/// Stores the list of nodes and the Gizmos that draws them in the editor for others to easily
/// retrieve them. 
/// </summary>
public class iTweenPath : MonoBehaviour
{
	/// <summary>
	/// The objects name used to look it up through iTweenPath.GetPath.
	/// </summary>
	public string pathName = string.Empty;
	
	/// <summary>
	/// The color the path is drawn in when using the Gizmo draw function in the editor.
	/// </summary>
	public Color pathColor = Color.cyan;
	
	/// <summary>
	/// A list of points that defines the path.
	/// </summary>
	public List<Vector3> nodes = new List<Vector3>(){Vector3.zero, Vector3.zero};

	/// <summary>
	/// The total number of nodes in the path.
	/// </summary>
	public int nodeCount;

	/// <summary>
	/// Whether or not the path has been initialized and filled with the current nodes.
	/// </summary>
	public bool initialized;
	
	/// <summary>
	/// The name of this object before it was initialized, used to correctly reset it after editing.
	/// </summary>
	public string initialName = string.Empty;

	/// <summary>
	/// The loaded paths, stored with the lowercased name as a key.
	/// </summary>
	public static Dictionary<string,iTweenPath> paths= new Dictionary<string, iTweenPath>();


	/// <summary>
	/// Automatically update all path nodes based on childobject positions. Set to true to automatically update children.
	/// </summary>
	[SerializeField]
	bool p_automatic = false;
	/// <summary>
	/// Turning this on makes sure at least two child points exist and copies their world positions
	/// into nodes. Turning it off leaves nodes as they are.
	/// </summary>
	public bool isLocal
	{
		get
		{
			return p_automatic;
		}
		
		set
		{
			if (p_automatic != value)
			{
				p_automatic = value;
				if (p_automatic)
				{
					nodeCount = transform.childCount;
					// A path needs at least two points, so missing ones are made at this object's
					// origin. With no children, "Point 1" and "Point 2" are added.
					while (nodeCount < 2)
					{
						nodeCount++;
						GameObject go = new GameObject("Point "+nodeCount);
						go.transform.parent = transform;
						go.transform.localPosition = Vector3.zero;
					}
					TransformsToNodes();
				}
			}
		}
	}
	
	public void NodeSet(int i_index, Vector3 i_value)
	{
		// An index at or past nodes.Count is ignored without any message.
		if (i_index < nodes.Count)
		{
			nodes[i_index] = i_value;
			if (isLocal)
			{
				transform.GetChild(i_index).position = i_value;
			}
		}
	}
	public void AddNode(Vector3 i_value)
	{
		if (isLocal)
		{
			GameObject go = new GameObject("Point "+(transform.childCount + 1));
			go.transform.parent = transform;
			go.transform.localPosition = i_value;
			// Nodes hold world positions, so the stored value is i_value seen from this transform.
			nodes.Add(go.transform.position);
			NodesToTransforms();
		}
		else
			nodes.Add(i_value);
	}

	public void RemoveRange(int i_start, int i_number)
	{
		int i = i_number;
		// j starts one past the removed range and counts down, so the children with the highest
		// indexes are destroyed first. For example, start 2 and number 3 destroys children 4, 3
		// and then 2.
		int j = i_start+i_number;
		nodes.RemoveRange(i_start, i_number);
		
		if (isLocal)
		{
			while (i>0)
			{
				i--;
				j--;
				Transform t = transform.GetChild(j);
				if (t != null)
				{
					DestroyImmediate(t.gameObject);
				}
			}
			// The remaining children are then moved to match the shortened node list.
			NodesToTransforms();
		}
	}

	public void NodeEdit(int i_index)
	{
	}
	/// <summary>
	/// Adds this path to the static array of paths.
	/// </summary>
	void OnEnable()
	{
		// The key is the lowercased name, so of two enabled paths whose names differ only in case
		// the later one is found.
		paths[pathName.ToLower()] = this;
	}
	
	/// <summary>
	/// Removes this path from the tracking dictionary.
	/// </summary>
	void OnDisable()
	{
		paths.Remove(pathName.ToLower());
	}

	
	/// <summary>
	/// Draws the path using Gizmos on the point and color location of this path.
	/// </summary>
	void OnDrawGizmosSelected()
	{
		if (enabled)
		{
			if (nodes.Count > 0)
			{
				// This calls the instance GetPath, which refreshes the nodes from the children
				// when isLocal is set.
				iTween.DrawPath(GetPath(), pathColor);
			}
		}
	}

	/// <summary>
	/// Fill the node array with the child transform locations.
	/// </summary>
	void TransformsToNodes()
	{
		nodes.Clear();
		nodeCount = transform.childCount;
		for (int i = 0; i < nodeCount; i++)
		{
			Transform t = transform.GetChild(i);
			nodes.Add(t.position);
		}
	}
	void NodesToTransforms()
	{
		for (int i = 0; i < nodes.Count; i++)
		{
			Transform t = transform.GetChild(i);
			if (t != null)
			{
				t.position = nodes[i];
			}
		}
	}
	
	/// <summary>
	/// Get an array of the children's local positions.
	/// </summary>
	/// <returns>
	/// A <see cref="Vector3[]"/> of the child positions.
	/// </returns>
	public Vector3[] GetLocalPath()
	{
		Vector3[] nodesLocal;
		if (isLocal)
		{
			// In local mode this returns the children's local positions. Otherwise it returns the
			// stored world nodes.
			nodesLocal = new Vector3[transform.childCount];
			for (int i = 0; i < nodesLocal.Length; i++)
			{
				nodesLocal[i] = transform.GetChild(i).localPosition;
			}
		}
		else
			nodesLocal = nodes.ToArray();
		return nodesLocal;
	}
	
	/// <summary>
	/// Safely retrieve the node array, refreshing it with the child object's locations first if necessary.
	/// </summary>
	/// <returns>
	/// A <see cref="Vector3[]"/>containing world space positions of the nodes.
	/// </returns>
	public Vector3[] GetPath()
	{	
		if (isLocal)
		{
			TransformsToNodes();
		}
		return nodes.ToArray();
	}

	/// <summary>
	/// The lookup ignores case because the name is lowercased. It returns null when no such path is
	/// enabled.
	/// </summary>
	public static iTweenPath GetPath( string requestedName )
	{
		requestedName = requestedName.ToLower();
		if (paths.ContainsKey(requestedName))
			return paths[requestedName];
		
		Debug.Log("No path with that name exists! Are you sure you wrote it correctly?");
		return null;
	}
}
