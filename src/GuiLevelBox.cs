using UnityEngine;

//Clase que guarda los campos de una caja de nivel en la lista de la pantalla del menu de niveles

//Hay que configurar a mano los nombres, imágenes y valores de la caja
public class GuiLevelBox : MonoBehaviour 
{
	public UISprite _darkMode;
	public UISprite _puzzleMode;
	public UISprite _timeMode;
	public UISprite _surviveMode;
	public UISlicedSprite _completeTrophy;
	public UISlicedSprite _timeTrophy;
	public UISlicedSprite _killsTrophy;

	private bool p_completeTrophy;	//Valor booleano de trofeo conseguido -> Para que solo haga el cambio de imagen si es necesario
	private bool p_timeTrophy;
	private bool p_killsTrophy;

	public void UpdateMode(LevelModeConfig.ELevelType i_type)
	{
		//Imagen -> Lo ponemos todo a false y luego lo modificamos al requerido
		_darkMode.enabled = false;
		_timeMode.enabled = false;
		_puzzleMode.enabled = false;
		_surviveMode.enabled = false;
		switch(i_type)
		{
			case LevelModeConfig.ELevelType.Dark:
				_darkMode.enabled = true;
				break;
			case LevelModeConfig.ELevelType.Puzzle:
				_puzzleMode.enabled = true;
				break;
			case LevelModeConfig.ELevelType.TimeAttack:
				_timeMode.enabled = true;
				break;
			case LevelModeConfig.ELevelType.TimeSurvive:
				_surviveMode.enabled = true;
				break;
		}
	}

	public void UpdateTrophies(bool i_complete, bool i_time, bool i_kills)
	{
		p_completeTrophy = i_complete;
		p_timeTrophy = i_time;
		p_killsTrophy = i_kills;
		UpdateTrophies();
	}

	public void UpdateTrophies()
	{
		//Sprites: Si es true la imagen que lleva _on, si no la imagen _off
		if(p_completeTrophy)
		{
			_completeTrophy.spriteName = "logro cesped on_";
		}
		else
		{
			_completeTrophy.spriteName = "logro cesped off_";
		}
		if(p_timeTrophy)
		{
			_timeTrophy.spriteName = "logro time on_";
		}
		else
		{
			_timeTrophy.spriteName = "logro time off_";
		}
		if(p_killsTrophy)
		{
			_killsTrophy.spriteName = "logro skull on_";
		}
		else
		{
			_killsTrophy.spriteName = "logro skull off_";
		}
	}
}
