using UnityEngine;

//Clase que guarda el valor actual de un lock y lo muestra por pantalla automáticamente, en su label

[RequireComponent(typeof(UILabel))]
public class GuiLockValueLabel : MonoBehaviour 
{
	public string _lockName;

	private UILabel p_label;
	private LockManager p_locks;

	void Awake()
	{
		p_label = GetComponent<UILabel>();
		p_locks = Singleton<LockManager, SingletonPersistentPolicy>.Instance;
	}

	//Registro como listener del lock que me ha sido asignado
	private void OnEnable()
	{
		if(_lockName.Length > 0)
		{
			// Show the current value immediately, then follow changes while enabled. An empty
			// _lockName does nothing.
			LockValueChanged(_lockName, p_locks[_lockName]);
			p_locks.Listen(_lockName, LockValueChanged);
		}
	}

	//Desregistro como listener del lock que me ha sido asignado
	private void OnDisable()
	{
		if(_lockName.Length > 0)
		{
			p_locks.Unlisten(_lockName, LockValueChanged);
		}
	}

	//Lock ha cambiado -> Modificamos el label
	private void LockValueChanged(string i_id, int i_value)
	{
		p_label.text = i_value.ToString();
	}
}
