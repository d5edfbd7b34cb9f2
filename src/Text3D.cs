using UnityEngine;

/// <summary>
/// Floating text that faces the target, rises at _velocity per second and destroys itself after
/// _lifeTime seconds.
/// </summary>
public class Text3D : MonoBehaviour
{
	public Transform _target; //What we want to rotate towards. If no target, main camera is used.
	public string _text;
	public float _velocity = 1f;
	public float _lifeTime = 3f;
	
	void OnEnable () 
	{
		//The parent transform.	
		Transform t_parent = null;
		//The type of text component.
		TextMesh  t_textMesh = null;
		
		//Get the parent.
		t_parent = gameObject.transform.parent;
		
		//If we have no target,use the main camera.
		if (_target == null && Camera.main != null) 
		{
			_target = Camera.main.transform;
		}
		
		//If we have a parent.
		if (t_parent) 
		{
			//Get the text mesh.
			t_textMesh = (TextMesh)GetComponent(typeof(TextMesh));
			//Set the text.
			t_textMesh.text = _text;
			//Set the position of this object to the parent's position.
			transform.position = t_parent.position;		
		}
		
		//If the target exists.
		if (_target) 
		{
			transform.rotation = _target.rotation;			
		}
	}
	
	void Update () 
	{
		_lifeTime -= Time.deltaTime;
		if (_lifeTime <= 0)
		{
			Destroy(gameObject);
		}
		
		if (_target) 
		{
			transform.rotation = _target.rotation;
		
		}
		// World up, so the rise ignores the facing rotation.
		transform.Translate(Vector3.up * Time.deltaTime * _velocity, Space.World);
	}
}
