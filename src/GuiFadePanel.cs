using UnityEngine;

//Panel que nos hace un fundido del territorio al que se aplica
public class GuiFadePanel : MonoBehaviour 
{
	public float _duration = 1.0f;
	
	//Campos de estado
	private float p_counter;	//Contador de tiempo
	private UIWidget[] p_widgets; 	//Widgets a los que aplicamos la transición
	private EState p_state;		//Estado actual
	public bool _fadeIn;
	
	//Estados
	private enum EState
	{
		None, FadeIn, FadeOut
	}
	
	//MonoBehaviour
	private void Awake()
	{
		p_widgets = GetComponentsInChildren<UIWidget>();
		enabled = false;
	}

	private void OnDisable()
	{
		// Disabling the panel mid-fade drops the fade and leaves alpha where it was.
		p_state = EState.None;
	}

	public bool Fade(bool i_fadeIn, float i_duration)
	{
		// A zero or negative duration sets alpha instantly and returns true. The timed path
		// returns false while the fade runs.
		if(i_duration <= 0)
		{
			float a = (i_fadeIn) ? 1.0f : 0.0f;
			p_state = EState.None;
			foreach(UIWidget w in p_widgets)
			{
				Color c = w.color;
				c.a = a;
				w.color = c;
			}
			return true;
		}
		else
		{
			_duration = i_duration;
			return Fade(i_fadeIn);
		}
	}
	
	//Iniciador
	public bool Fade(bool i_fadeIn)
	{
		p_state = i_fadeIn ?  EState.FadeIn : EState.FadeOut;
		// Real time keeps fades working while timeScale is 0.
		p_counter = Time.realtimeSinceStartup;
		enabled = true;
		return false;
	}
	
	//Update
	private void Update()
	{
		//Cálculo de progreso
		float progress = 1.0f;
		if(p_state == EState.FadeIn)
		{
			//Avanzando
			progress = Mathf.Clamp01((Time.realtimeSinceStartup - p_counter)/_duration);
			if(progress >= 1.0f)
			{
				//Hemos terminado
				progress = 1.0f;
				p_state = EState.None;
			}
		}
		else if(p_state == EState.FadeOut)
		{
			//Retrocediendo
			progress = 1.0f - Mathf.Clamp01((Time.realtimeSinceStartup - p_counter)/_duration);
			if(progress <= 0.0f)
			{
				//Hemos terminado
				progress = 0.0f;
				p_state = EState.None;
			}
		}
		
		//Aplicamos la transición
		foreach(UIWidget w in p_widgets)
		{
			Color c = w.color;
			c.a = progress;
			w.color = c;
		}
		
		if(p_state == EState.None)
		{
			enabled = false;
		}
	}

}
