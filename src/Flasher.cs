/*
 * Blinks every active child renderer for a given duration. Flash sets a countdown that Update
 * lowers each frame. A coroutine toggles each renderer every _flashPeriod seconds and, once the
 * countdown reaches zero, turns all renderers back on and ends.
 */
using UnityEngine;
using System.Collections;

public class Flasher : MonoBehaviour
{
	public float _flashPeriod;
	public float _flashTime;

	Renderer[] p_renderers;
	float p_flashCounter;

	void Awake()
	{
		// Passing false leaves out renderers under inactive objects, so those are never toggled.
		p_renderers = GetComponentsInChildren<Renderer>(false);
	}

	void Update()
	{
		p_flashCounter -= Time.deltaTime;
		if(p_flashCounter <= 0.0f)
		{
			p_flashCounter = 0.0f;
		}
	}

	public void Flash(float i_duration)
	{
		if(i_duration <= 0.0f)
		{
			StopAllCoroutines();
			p_flashCounter = 0.0f;
			return;
		}
		// Stopping the running blink before starting a new one keeps two loops from toggling the
		// same renderers.
		if(p_flashCounter > 0.0f)
		{
			StopAllCoroutines();
		}

		p_flashCounter = i_duration;
		StartCoroutine(Co_Flash());
	}

	public void Flash()
	{
		Flash(_flashTime);
	}

	IEnumerator Co_Flash()
	{
		for(;;)
		{
			foreach(var t_renderer in p_renderers)
			{
				t_renderer.enabled = !t_renderer.enabled;
			}

			if(p_flashCounter > 0.0f)
				yield return new WaitForSeconds(_flashPeriod);
			else
			{
				foreach(var t_renderer in p_renderers)
				{
					t_renderer.enabled = true;
				}

				break;
			}
		}
	}
}
