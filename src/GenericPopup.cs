using UnityEngine;

//Popup genérico con una labelka debajo
public class GenericPopup : Singleton<GenericPopup>
{
	public UILabel _label;

	private float p_timeTarget;
	private bool p_ignoreTimeScale;

	public override void Awake()
	{
		base.Awake();
		// Update stays off until ShowFor arms a deadline (Awake runs before a first ShowFor).
		enabled = false;
	}

	public void Update()
	{
		// Must read the same clock that ShowFor used to set p_timeTarget.
		float time = p_ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		if(time >= p_timeTarget)
		{
			Deactivate();
			enabled = false;
		}
	}
	
	public void ConfigSet(string i_text)
	{
		if(_label != null)
		{
			_label.text = GLang.TextGet(i_text);
		}
	}

	public void ShowFor(float i_time, bool i_ignoreTimeScale = false)
	{
		Activate();
		
		//Tiempos de fin
		p_ignoreTimeScale = i_ignoreTimeScale;
		// With i_ignoreTimeScale the popup also times out while the game is paused.
		p_timeTarget = i_ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		p_timeTarget += i_time;

		//Por fin
		enabled = true;
	}

	public void Activate()
	{
		NGUITools.SetActive(gameObject, true);

		//Reseteo de su tween si lo hubiera (para que lo hagamos cada vez que lo mostremos)
		UITweener t = GetComponent<UITweener>();
		if(t != null)
		{
			t.Reset();
			t.Play(true);
		}
	}
	public void Deactivate()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
