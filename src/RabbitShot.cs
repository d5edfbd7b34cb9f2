/*
 * Moves the shot in a straight line from where it stood at Shot to the given point over i_time
 * seconds, then destroys it; Kill destroys it at once.
 */
using UnityEngine;

public class RabbitShot : MonoBehaviour 
{
	private float p_time;
	private float p_cont;
	private Vector3 p_from;
	private Vector3 p_to;

	public void Kill(IEnemyKiller i_killer)
	{
		Destroy(gameObject);
	}
	public void Shot(Vector3 i_to, float i_time)
	{
		p_from = transform.position;
		p_to = i_to;
		p_time = i_time;
		p_cont = 0.0f;
	}
	
	private void Update()
	{
		p_cont += Time.deltaTime;
		
		transform.position = Vector3.Lerp(p_from, p_to, p_cont/p_time);
		if(p_cont >= p_time)
		{
			Destroy(gameObject);
		}
	}
}
