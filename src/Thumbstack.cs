/*
 * Trap that freezes an enemy on the Enemies layer for _freezeTime once it stands within 0.05
 * units, and plays the optional trap effect. It then disables its collider so it triggers only
 * once, and destroys itself after the same time.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Thumbstack : MonoBehaviour
{
	public float _freezeTime;
	
	public DFXSequence _trapEffect;
	
	void Awake()
	{
		p_me = transform;
		
		// Update runs only after triggering, as the lifetime countdown.
		enabled = false;
	}
	
	void Update()
	{
		p_counter -= Time.deltaTime;
		if (p_counter <= 0f)
		{
			Destroy(gameObject);
		}
	}
	
	void OnTriggerStay(Collider i_col)
	{
		if (i_col.gameObject.layer == LayerMask.NameToLayer("Enemies") &&
		    Vector3.Distance(p_me.position, i_col.transform.position) < 0.05f)
		{
			EnemyBase enemy = i_col.GetComponent<EnemyBase>();
			if (enemy != null)
			{
				enemy.Freeze = _freezeTime;
			}
			
			if (_trapEffect != null)
			{
				_trapEffect.Play(gameObject, i_col.gameObject);
			}
			
			collider.enabled = false;

			p_counter = _freezeTime;
			enabled = true;
		}
	}
	
	Transform p_me;
	
	float p_counter;
}
