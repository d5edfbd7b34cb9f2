/*
 * Shows a localized tip when something enters its trigger collider, or when its configured level
 * trigger fires. Co_Show displays the tip for _tipDuration seconds, pulsing the tagged shop button
 * if one is set, and then sets p_shown. The next Update applies the _show policy: Always re-arms
 * the trigger, and OncePerLevel disables the collider and this component. OnceInLifetime does the
 * same and also records the lock, so later enables start as already shown. p_showing keeps a
 * second show from starting while one is under way.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Collider))]
public class OnTriggerShowTip : MonoBehaviour {
	public enum EWhen {
		Always,
		OncePerLevel,
		OnceInLifetime
	}

	public string 		_tipId;
	public bool 		_isImportant = false;
	public float		_tipDuration;
	public EWhen		_show;
	public string		_lockId;
	public string		_shopButtonEffect;
	public LevelTriggerConfig _trigger;
	
	private Collider	p_collider;
	
	protected bool		p_shown;
	private bool		p_showing;
	
	// Functions================================================================
	
	void Awake() {
		p_collider = collider;
		p_collider.isTrigger = true;
	}

	void OnEnable() {
		p_showing = false;
		p_shown = false;
		
		//If we want only once NEVER, we check whether it has been already shown
		if(_show == EWhen.OnceInLifetime) {
			// Any lock value above zero, which Update writes after a show, counts as already
			// shown.
			p_shown = LockManager.Instance[_lockId] > 0;
		}		
		
		p_collider.enabled = !p_shown;
	}

	void Start() {
		// With a level trigger configured the collider is switched off, so only the trigger
		// condition shows the tip.
		if(_trigger._kind != LevelTriggerConfig.EKind.None) {
			p_collider.enabled = false;
			_trigger.TriggerEnable(OnConditionTriggered);
		}
	}

	void OnDisable() {
		if(_trigger != null && _trigger._kind != LevelTriggerConfig.EKind.None) {
			_trigger.TriggerDisable(OnConditionTriggered);
		}
	}
	
	void OnTriggerEnter(Collider i_other) {
		if(!p_showing) {
			p_showing = true;
			StartCoroutine(Co_Show());
		}
	}

	void OnConditionTriggered(LevelTriggerConfig i_trigger) {
		if(!p_showing) {
			p_showing = true;
			StartCoroutine(Co_Show());
		}
	}
	
	void Update() {
		if(p_shown) {
			//If we want to show each time, we reset
			if(_show == EWhen.Always) {
				// Clearing both lets the next entry or trigger show the tip again.
				p_showing = false;
				p_shown = false;
			}
			//If we want only once per level, we disable the collider
			else if(_show == EWhen.OncePerLevel) {
				p_collider.enabled = false;
				enabled = false;
			}
			//If we want only once NEVER, we disable the collider
			else if(_show == EWhen.OnceInLifetime) {
				p_collider.enabled = false;
				enabled = false;
				LockManager.Instance[_lockId] = 1;
			}
		}
	}
	
	protected TweenScale ShopButtonTweenStart() {
		GameObject shopButtonEffectObject = null;
		// With no tag set, no button pulses and null is returned.
		if(!string.IsNullOrEmpty(_shopButtonEffect)) {
			shopButtonEffectObject = GameObject.FindWithTag(_shopButtonEffect);
		}

		TweenScale tween = null;
		if(shopButtonEffectObject != null) {
			tween = shopButtonEffectObject.GetComponent<TweenScale>();
		}
		if(tween != null) {
			tween.Play(true);
		}
		
		return tween;
	}

	protected void ShopButtonTweenStop(TweenScale i_tween) {
	}
	
	protected virtual IEnumerator Co_Show() {
		TweenScale tween = ShopButtonTweenStart();

		int tipShowId = ComicInGame.Instance.ShowTip(GLang.TextGet(_tipId), _isImportant);

		yield return new WaitForSeconds(_tipDuration);

		// Hides the tip only if no newer tip has replaced it meanwhile.
		ComicInGame.Instance.HideTip( tipShowId );

		ShopButtonTweenStop(tween);
		p_shown = true;
	}
}
