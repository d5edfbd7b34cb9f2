using UnityEngine;

//Clase para hacer botones que abren urls 
public class GuiButtonUrlShow : MonoBehaviour 
{
	public string _url;
	public bool _disabled;
	
	private void OnClick()
	{
		// _disabled turns clicks off without removing the button.
		if(_disabled)
		{
			return;
		}
	
		Application.OpenURL(_url);
	}
}
