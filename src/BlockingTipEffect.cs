/*
 * Runs a chain of tip steps that keep the game paused until each step is clicked. Play shows the
 * localized tip, pauses with the BlockTip source, sets the HUD flag and calls NextStep to walk the
 * steps. For each step, an optional pre-click sequence plays first. Its stop callback enables the
 * component so that Update polls for a click or the auto-click timer. A click plays the optional
 * post-click sequence, whose stop callback moves to the next step, and stepping past the last step
 * hides the tip and lifts the pause.
 */
using UnityEngine;

[System.Serializable]
public class BlockingTipStep { 
	public DFXSequence _preClickEffect;
	public Collider _clickCollider;
	public DFXSequence _postClickEffect;
	/// <summary>
	/// A negative value turns auto-click off; zero or more clicks the step once it has been shown
	/// that many seconds.
	/// </summary>
	public float _autoClickSeconds = -1; 
}

public class BlockingTipEffect : MonoBehaviour {
	public string _id;							//MUST BE UNIQUE!
	public BlockingTipStep[] _steps;

	private float p_timeBeingShown = 0;
	private BlockingTipStep p_currentStep = null;
	private int p_currentStepIdx = -1;
	/// <summary>
	/// The setter keeps p_currentStep and the index in step: any out-of-range value, such as Length
	/// after the last step, resets them to null and -1, which isRunning reads as not running.
	/// </summary>
	private int p_currentStepIndex {
		get { return p_currentStepIdx; }
		set {
			if(value >= 0 && value < _steps.Length){
				p_currentStep = _steps[value];
				p_currentStepIdx = value;
			} else {
				p_currentStep = null;
				p_currentStepIdx = -1;
			}
		}
	}
	
	/// <summary>
	/// Id returned by ComicInGame.ShowTip, so HideTip only hides the tip this effect put up.
	/// </summary>
	private int p_tipShowId = 0;

	//Static methods===========================================================

	public static BlockingTipEffect FindById(string i_id) {
		// Scans all loaded instances and returns the first with a matching id, or null when none
		// matches.
		foreach(BlockingTipEffect effect in FindObjectsOfType(typeof(BlockingTipEffect))){
			if(effect._id.Equals(i_id)){
				return effect;
			}
		}
		return null;
	}
	
	//Unity methods============================================================
	
	void Start() {
		// Stays disabled until a step waits for input, so Update does not poll between steps.
		enabled = false;
	}

	void Update () {
		if(p_currentStep == null){
			enabled = false;
		} else {
			p_timeBeingShown += Time.deltaTime;
	
			// Auto-click is checked before the mouse; with _autoClickSeconds 3 it fires on the
			// first frame where the summed delta time reaches 3.
			if(p_currentStep._autoClickSeconds >= 0 && p_timeBeingShown >= p_currentStep._autoClickSeconds){
				ColliderClicked();
			} else if(Input.GetMouseButtonDown(0)){
				// A step without a collider accepts a click anywhere on screen.
				if(p_currentStep._clickCollider == null){
					ColliderClicked();
				} else {
					ColliderCheck(p_currentStep._clickCollider, Input.mousePosition);
				}
			}
		}
	}
	
	//==========================================================================
	
	public void Play(bool i_isImportant){
		// Stopping first releases a running tip's callbacks and pause before the new one is shown.
		Stop();
		p_tipShowId = ComicInGame.Instance.ShowTip(GLang.TextGet(_id), i_isImportant);
		Logic.Instance.SetPause(true, Logic.FPauseSource.BlockTip);
		HUDLogic.Instance.BlockingTipRunning(true);
		NextStep();
	}
	
	public void Stop(){
		// A running tip lets go of the effect it waits on, its tip, its pause and the HUD flag.
		if(p_currentStep != null){
			if(p_currentStep._preClickEffect) p_currentStep._preClickEffect._onStopCallback -= PreClickFinished;
			if(p_currentStep._postClickEffect) p_currentStep._postClickEffect._onStopCallback -= PostClickFinished;
			ComicInGame.Instance.HideTip(p_tipShowId);
			Logic.Instance.SetPause(false, Logic.FPauseSource.BlockTip);
			HUDLogic.Instance.BlockingTipRunning(false);
		}
		p_currentStepIndex = -1;
	}

	void NextStep(){
		// From -1 this moves to step 0; past the last step the setter leaves p_currentStep null.
		p_currentStepIndex++;

		p_timeBeingShown = 0;

		if(p_currentStep != null){
			if(p_currentStep._preClickEffect){ 		
				p_currentStep._preClickEffect._onStopCallback += PreClickFinished;
				p_currentStep._preClickEffect.Play();
			} else {
				enabled = true;
			}
		} else {
			ComicInGame.Instance.HideTip(p_tipShowId);
			Logic.Instance.SetPause(false, Logic.FPauseSource.BlockTip);
			HUDLogic.Instance.BlockingTipRunning(false);
		}
	}
	
	void ColliderClicked(){
		// Disabling keeps Update from taking more clicks while the post-click sequence plays.
		enabled = false;
		if(p_currentStep._postClickEffect != null){
			p_currentStep._postClickEffect._onStopCallback += PostClickFinished;
			p_currentStep._postClickEffect.Play();
		} else {
			NextStep();
		}
	}
	
	void ColliderCheck(Collider i_collider, Vector3 i_mousePos) {
		UICamera uiCamera = UICamera.FindCameraForLayer(i_collider.gameObject.layer);
		
		// Uses the UI camera that renders the collider's layer, falling back to the main camera.
		Camera cameraCheck = (uiCamera?uiCamera.camera:Camera.main);
		
		Ray ray = cameraCheck.ScreenPointToRay(i_mousePos);
		RaycastHit hit;
		if(i_collider.Raycast(ray, out hit, Mathf.Infinity)){
			ColliderClicked();
		}
	}
	
	void PreClickFinished(DFXSequence i_seq){
		// Unsubscribing keeps this handler from firing when the same sequence plays later.
		i_seq._onStopCallback -= PreClickFinished;
		enabled = true;
	}
	void PostClickFinished(DFXSequence i_seq){
		i_seq._onStopCallback -= PostClickFinished;
		NextStep();
	}
	
	public bool isRunning() {
		if(p_currentStepIndex == -1) return false;
			else return true;
	}
}
