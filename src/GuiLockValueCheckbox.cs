using UnityEngine;

//Clase que guarda el valor actual de un lock y cambia el lock cuando el botón cambia su valor

[RequireComponent(typeof(UICheckbox))]
public class GuiLockValueCheckbox : MonoBehaviour 
{
	public string _lockName;

	private UICheckbox p_check;
	private LockManager p_locks;

	private void OnEnable()
	{
		p_check = GetComponent<UICheckbox>();
		p_locks = Singleton<LockManager, SingletonPersistentPolicy>.Instance;
		if(_lockName.Length > 0)
		{
			// Sync the checkbox with the stored value before listening, so it is right from the
			// first frame.
			LockValueChanged(_lockName, p_locks[_lockName]);
			p_locks.Listen(_lockName, LockValueChanged);
			
			p_check.onStateChange += OnCheckChanged;
		}
	}
	private void OnDisable()
	{
		if(_lockName.Length > 0)
		{
			p_locks.Unlisten(_lockName, LockValueChanged);
			
			// The unhook mirrors OnEnable, so handlers never stack when the object is re-enabled.
			p_check.onStateChange -= OnCheckChanged;
		}
	}

	private void OnCheckChanged(bool i_checked)
	{
		// The checked state is saved as 1 or 0. Any value above 0 reads back as checked.
		p_locks[_lockName] = i_checked ? 1 : 0;
	}
	
	//Lock ha cambiado -> Modificamos el checkbox
	private void LockValueChanged(string i_id, int i_value)
	{
		p_check.isChecked = (i_value > 0);
	}
}
