using UnityEngine;

#region class InfoManualController
/// <summary>
/// Base for manual screens. p_shown records the intended state; subclasses may report IsShown true
/// for longer while effects run.
/// </summary>
public class InfoManualController : MonoBehaviour {

    #region Interface
    public DFXSequence _showEffect;
	public DFXSequence _hideEffect;
    #endregion

	#region Attributes
	protected bool p_shown;
    #endregion

    #region Methods
    public bool IsShown {
		// Hide only clears the flag when an effect plays, so IsShown may turn false before the
		// effect ends.
		get {return GetIsShown();}
	}
	
	protected virtual bool GetIsShown() {
		return p_shown;
	}
	
	protected virtual void Awake() {
		// Set flags
		p_shown = false;
	}
	
	public virtual void Hide() {
		// Set flag
		if(p_shown) {
			// Set flag
			p_shown = false;
			
			// Hide effect
			if(_hideEffect != null) {
				// Can leave
				_hideEffect.Play(gameObject);
			
			// Instant hide
			} else {
				// Global hide
				gameObject.SetActive(false);
			}
		}
	}
	
	public virtual void Show() {
		// Set flag
		if(!p_shown) {
			// Set flag
			p_shown = true;
			
			// Show effect
			if(_showEffect != null) {
				// Can leave
				_showEffect.Play(gameObject);
			
			// Instant show
			} else {
				// Global show
				gameObject.SetActive(true);
			}
		}
	}

	private void Close() {
		// Global hide
		Singleton<InfoManual>.Instance.Hide();
	}

	/// <summary>
	/// Close and GoBack are private and have no callers here.
	/// </summary>
	private void GoBack() {
		// Go back in history
		Singleton<InfoManual>.Instance.HistoryBack();
    }
    #endregion
}
#endregion
