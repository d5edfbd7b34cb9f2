using UnityEngine;

public class Text3DSpawn : MonoBehaviour {

	public enum TextTypes
	{
		Default
	}
	public Text3D[] _hitTextTypes;
			
	/// <summary>
	/// Returns false when i_unique is set and a text child already exists.
	/// </summary>
	public bool AddText(string i_text, TextTypes i_typeId, bool i_unique)
	{
		GameObject t_go= null;									//Game object container for instancing.
		TextMesh t_tm = null;												//Text field for resulting text.
		Vector3 t_pos = transform.position;						//Add some randomization for visual variety.
		
		if (i_unique && transform.childCount > 0) return false;	//There is already a text displayed, do not add.
		
		// Random horizontal jitter of up to half a unit either way.
		t_pos.x += Random.Range(-0.5f, 0.5f);

		//Create the floating text.
		t_go = (GameObject)Instantiate(_hitTextTypes[(int)i_typeId].gameObject, t_pos, transform.rotation); 
		
		//Set the text.
		t_tm = t_go.GetComponent<TextMesh>();
		t_tm.text = i_text;
		
		//Set the transform settings.
		t_go.transform.parent = null;
		
		return true;
	}
}
