/*
 * Static control of the scene light, the ambient light and the player's own light. Init finds the
 * objects tagged Light and Player on first use, and every public method calls it again. ConfigSet
 * stores colors and darkness, TurnOn and TurnOff switch at once, and TurnOnInSecs and
 * TurnOffInSecs start a fade that Update advances on each call. The player light is off while the
 * scene light is meant to be on, and on otherwise.
 */
using UnityEngine;

/*
 * Lighting management
 * */
public static class Lighting
{
	// ------------ private constants ------------
	private const float c_minValue = 0.01f;
	private const float c_maxValue = 1.0f;
	private const float c_minIntensity = 0.0f;
	private const float c_maxIntensity = 1.0f;
	
	// ------------- private variables ------------
	private static float sp_cont;
	private static float sp_time;
	private static bool sp_turningOn;
	private static bool sp_turningOff;
	/// <summary>
	/// The state that Update keeps once no fade is running.
	/// </summary>
	private static bool sp_shouldBeOn;
	private static Color sp_color;
	private static float sp_darkness;
	private static Light sp_light;
	private static Light sp_playerLight;
	private static float sp_playerInitialRange;
	
	// ------------ public properties ------------
	
	public static Light PlayerLight
	{
		get { return sp_playerLight; }		
	}
	
	// --------------- public methods ---------------
	
	/*
	 * Initializes object
	 * */
	public static void Init()
	{
		// Searches only while the reference is null, and logs an error on each call until the
		// object is found.
		if (sp_light == null)
		{
			GameObject lightObj = GameObject.FindWithTag("Light");
			
			if (lightObj != null)
			{
				sp_light = lightObj.GetComponent<Light>();
			}
			
			if (sp_light == null)
			{
				Debug.LogError ("Light not found!");
			}
		}
		
		if (sp_playerLight == null)
		{
			GameObject playerObj = GameObject.FindWithTag("Player");
			
			if (playerObj != null)
			{
				sp_playerLight = playerObj.GetComponentInChildren<Light>();
			}
			
			if (sp_playerLight == null)
			{
				Debug.LogError ("Player light not found!");
			}
			else
			{
				// Kept so ConfigSet can undo the range growth applied by TurnOffInSecs.
				sp_playerInitialRange = sp_playerLight.range;
			}
		}
	}
	
	/*
	 * Sets lighting configuration.
	 * */
	public static void ConfigSet(Color i_ambientColor, Color i_lightColor, float i_darkLevel, float i_playerIntensity, LightingConfig i_config)
	{
		Init();
		
		if (sp_light != null)
		{
			sp_light.color = i_lightColor;
		}
		
		if (sp_playerLight != null)
		{
			// The range is reset before the config adjusts the player light.
			sp_playerLight.range = sp_playerInitialRange;
			
			i_config.PlayerConfig(sp_playerLight, i_playerIntensity);
		}
		
		sp_color = i_ambientColor;
		sp_darkness = i_darkLevel;
	}
	
	/*
	 * Turn on lamp on darkness.
	 * */
	public static void TurnOn()
	{
		// The fade flags are left as they are, so a running fade still drives the values in later
		// Update calls.
		Init();
		
		RenderSettings.ambientLight = 
			new Color(c_maxValue*sp_color.r, c_maxValue*sp_color.g, c_maxValue*sp_color.b, c_maxValue);
		sp_light.intensity = c_maxValue*sp_darkness;
		sp_light.enabled = true;
		sp_shouldBeOn = true;
		PlayerLightOff();
	}
	
	/*
	 * Turn off lamp on darkness.
	 * */
	public static void TurnOff()
	{
		Init();
		
		RenderSettings.ambientLight = 
			new Color(c_minValue*sp_color.r, c_minValue*sp_color.g, c_minValue*sp_color.b, c_maxValue);
		sp_light.intensity = c_minIntensity*sp_darkness;
		sp_light.enabled = false;
		sp_playerLight.enabled = true;
		sp_shouldBeOn = false;
	}
	
	/*
	 * Starts a new fade out process and turns light off smoothly.
	 * 
	 * @param i_secs Associated time
	 * */
	public static void TurnOffInSecs(float i_secs)
	{
		Init();
		
		if (Singleton<LockManager, SingletonPersistentPolicy>.Instance["shop.upgrades.lamp"] > 0)
		{
			int facLight = Singleton<LockManager, SingletonPersistentPolicy>.Instance["shop.upgrades.lamp"];

			// Example: lamp level 3 gives 1.3, while level 7 would give 1.7 and is clamped to 1.5.
			// Range and intensity are multiplied on every call, and only the range is restored by
			// ConfigSet.
			float fRangeFactor = Mathf.Clamp(1.0f + (facLight*1.0f/10.0f), 1.0f, 1.5f);
			
			sp_playerLight.range *= fRangeFactor;
			sp_playerLight.intensity *= fRangeFactor;
		}

		
		// Zero or negative seconds switch off at once.
		if (i_secs<=0)
		{
			TurnOff();
		}
		else
		{
			sp_cont = i_secs;
			sp_time = i_secs;
			
			sp_turningOff = true;
			sp_turningOn = false;
			
			sp_light.enabled = true;
			sp_playerLight.enabled = true;
			
			sp_shouldBeOn = false;
		}
	}
	
	/*
	 * Starts a new fade in process and turns light on smoothly.
	 * 
	 * @param i_secs Associated time
	 * */
	public static void TurnOnInSecs(float i_secs)
	{
		Init();
		
		if (i_secs<=0)
		{
			TurnOn();
		}
		else
		{
			sp_cont = i_secs;
			sp_time = i_secs;
			
			sp_turningOff = false;
			sp_turningOn = true;
			
			sp_light.enabled = true;
			sp_shouldBeOn = true;
			PlayerLightOff();
		}
	}
	
	/*
	 * Updates graphic to make fading visible.
	 * 
	 * @param i_delta Time passed since last call to Update methods.
	 * */
	public static void Update(float i_delta)
	{
		Init();
		
		if (sp_turningOff || sp_turningOn)
		{
			// A zero or negative delta leaves the fade where it is.
			if (i_delta>0)
			{
				sp_cont -= i_delta;
			
				// Example: a 2 second fade after 0.5 seconds has a factor of 0.75. Turning off
				// uses 0.75, so the ambient scale is 0.01 + 0.99 * 0.75 = 0.7525 times darkness
				// and the intensity is 0.75 times darkness; turning on uses 0.25.
				float factor = sp_cont / sp_time;
			
				if (factor < 0) factor = 0;
			
				float interp = sp_turningOff ? (factor) : (1-factor);
			
				float value = Mathf.Lerp(c_minValue, c_maxValue, interp);
				
				value *= sp_darkness;
			
				RenderSettings.ambientLight = new Color(value*sp_color.r, value*sp_color.g, value*sp_color.b, c_maxValue);
			
				value = Mathf.Lerp(c_minIntensity, c_maxIntensity, interp);
				
				// Correction by darkness factor
				// Breaks down smoothly toward 0 as factor->0 and remains just like it was not changed at all at 1
				value *= sp_darkness;
				
				sp_light.intensity = value;
	
				// At the end both fade flags clear, and the else branch takes over on the next
				// call.
				if (factor <= 0)
				{
					if (sp_turningOff) sp_light.enabled = false;
					sp_turningOff = false;
					sp_turningOn = false;
				}
			}
		}
		else
		{
			sp_light.enabled = sp_shouldBeOn;
			if (!sp_light.enabled)
			{
				sp_playerLight.enabled = true;
			}
			else
			{
				PlayerLightOff(); 
			}
		}
	}
	
	/* ---------------- private methods ---------------- */
	
	private static void PlayerLightOff()
	{
		if (sp_playerLight != null)
		{
			// Set to true and then to false, so it ends disabled.
			sp_playerLight.enabled = true;
			sp_playerLight.enabled = false;
		}
	}
}
