/*
 * Shows in-game dialogue in two sliding panels and owns the on-screen tip box. Launch runs
 * Co_PlaySteps, which puts the gardener in the left panel and every other character in the right
 * one. Each step's text is split into lines shown one after another, and the right panel slides
 * out when the next speaker is a different right-hand character. The skip button sets a flag that
 * the coroutine checks between lines, or ends at once when _slowSkip is off; either way OnExit
 * hides the panels and raises _onCompleteCallback. ShowTip returns an id so that HideTip only
 * hides a tip its caller still owns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ComicInGameStep {
	static private string p_strGardener	= "CD.jardinero";
	static private string p_strRabbit	= "CD.conejo"; 
	static private string p_strDeath	= "CD.muerte";
	static private string p_strGrand	= "CD.nieta";
	static private string p_strZombi		= "CD.zombi";
	static private string p_strZombiGirl	= "CD.zombiChica";
	static private string p_strGhost		= "CD.Fantasma";
	static private string p_strVampire	= "CD.Vampi";

	/// <summary>
	/// The order must match EChar, because GetSpriteName indexes this array by the enum value;
	/// Rabbit (3) picks the fourth entry.
	/// </summary>
	static private string[] p_strings = {p_strGardener, p_strGrand, p_strDeath, p_strRabbit, p_strZombi, p_strZombiGirl, p_strGhost, p_strVampire};
	
	static public string GetSpriteName(EChar i_char) {
		return p_strings[(int)i_char];
	}

	public enum EChar {
		Gardener,
		Granddaughter,
		Death,
		Rabbit,
		Zombie,
		ZombieGirl,
		Ghost,
		Vampire,
	}
	
	public enum ESide {
		Left,
		Right
	}
	
	public EChar		_character;
	public ESide		_side;
	public float		_time;
	public string		_text;
	public Color		_textColor;
}

public class ComicInGame : Singleton<ComicInGame> {
	public UIPanel				_leftPanel;
	public UIPanel				_rightPanel;
	public UIButton				_skipButton;
	public GameObject			_tipBox;
	
	public bool					_frameAnimation;
	public bool					_useGLang;
	public bool					_autoStart;
	public bool					_slowSkip;
	public ComicInGameStep[]	_steps;
	
	public event System.Action _onCompleteCallback;
	
	private int 				p_stepIndex;
	private ComicInGameStep		p_step;
	private ComicInGameText		p_text;
	private TweenPosition 		p_tween;
	
	private TweenPosition 		p_leftTween;
	private TweenPosition 		p_rightTween;
	private UISprite			p_leftSprite;
	private UISprite			p_rightSprite;
	private ComicInGameText		p_leftText;
	private ComicInGameText		p_rightText;
	
	/// <summary>
	/// Set by the skip button and read by the coroutine between lines.
	/// </summary>
	private bool				p_skipPressed;

	private readonly string c_tipNormalSprite = "tip box";
	private readonly string c_tipImportantSprite = "tip box alert";

	/// <summary>
	/// Id of the tip shown last; it wraps back to 1 on overflow, so ids stay positive.
	/// </summary>
	private int p_tipId;

	
	protected override void OnSetAsSingletonInstance(){
		p_tipId = 0;

		p_leftTween = _leftPanel.gameObject.GetComponent<TweenPosition>();
		p_rightTween = _rightPanel.gameObject.GetComponent<TweenPosition>();
		
		p_leftSprite = _leftPanel.gameObject.GetComponentInChildren<UISprite>();
		p_rightSprite = _rightPanel.gameObject.GetComponentInChildren<UISprite>();
		
		p_leftText = _leftPanel.gameObject.GetComponentInChildren<ComicInGameText>();
		p_rightText = _rightPanel.gameObject.GetComponentInChildren<ComicInGameText>();
		
		// With _slowSkip on, the click only sets the flag and the coroutine finishes its current
		// line before ending; otherwise the coroutine stops and OnExit runs here.
		UIEventListener.Get(_skipButton.gameObject).onClick += a => {
			p_skipPressed = true;
			NGUITools.SetActive(_skipButton.gameObject, false);
			
			if(!_slowSkip) {
				StopAllCoroutines();
				OnExit();
			}
			
		};
		
		NGUITools.SetActive(_skipButton.gameObject, false);

		NGUITools.SetActive(_tipBox.gameObject, false);

		if( _autoStart ) {
			Launch();
		}

	}

	public int ShowTip(string i_text, bool i_important){
		// Hides the box before applying the new text and look.
		ShowTip( false, null, false );
		ShowTip( true, i_text, i_important ); 

		Singleton<AudioManager>.Instance["tip.show"].Play( Singleton<PacManMovement>.Instance.transform );

		// Each show gets a new id, so an older caller's HideTip does nothing once a newer tip has
		// replaced its tip.
		p_tipId++;
		if ( p_tipId < 0 ) p_tipId = 1;

		return p_tipId;
	}

	public void HideTip(int i_id){
		if( p_tipId == i_id ) {
			ShowTip( false, null, false ); 
		}
	}

	void ShowTip(bool i_visible, string i_text, bool i_important){
		NGUITools.SetActive( _tipBox.gameObject, i_visible );

		if( i_visible ) {
			UILabel label = _tipBox.GetComponentInChildren<UILabel>();
			label.text = i_text;
			// Important tips use white text with a black outline on the alert sprite; normal tips
			// use the reverse.
			label.color = ( i_important ? Color.white 	: Color.black );
			label.effectColor = ( i_important ? Color.black : Color.white );

			UISprite sprite = _tipBox.GetComponentInChildren<UISprite>();
			sprite.spriteName = ( i_important ? c_tipImportantSprite : c_tipNormalSprite );

		}
	}

	public void Launch() {
		// Any listener added before Launch is dropped, so subscribe after calling it.
		_onCompleteCallback = null;
		p_stepIndex = 0;
		StartCoroutine(Co_PlaySteps());
	}
	
	/// <summary>
	/// Launch the specified steps.
	/// </summary>
	/// <param name='i_steps'>
	/// The steps to show.
	/// </param>
	public void Launch(ComicInGameStep[] i_steps) {
		_steps = i_steps;
		Launch();
	}
	
	public void OnExit() {
		NGUITools.SetActive(_skipButton.gameObject, false);
		
		// Co_PlaySteps reads these disabled panels on the next run as needing to slide in again.
		_leftPanel.enabled = false;
		_rightPanel.enabled = false;
		
		if(_onCompleteCallback != null) {
			_onCompleteCallback();
		}
	}
	
	IEnumerator Co_PlaySteps() {
		bool end = false;
		bool anim = _frameAnimation;
		// Tracks the right-hand speaker so that a change of character slides the panel out; it
		// starts as Gardener, which never speaks on the right.
		ComicInGameStep.EChar lastRightChar = ComicInGameStep.EChar.Gardener;
		
		end = p_stepIndex >= _steps.Length;
		NGUITools.SetActive(_skipButton.gameObject, true);
		bool skipShown = true;
		p_skipPressed = false;
		
		while( !end ) {
			p_step = _steps[p_stepIndex];
			
			p_stepIndex ++;
			end = p_stepIndex >= _steps.Length;
			
			bool leftSide = (p_step._character == ComicInGameStep.EChar.Gardener);
			
			if(leftSide) {
				// The left panel slides in only when it is hidden.
				anim =  !_leftPanel.enabled;
				
				// When the slide flag equals _frameAnimation, the panel is placed at its start:
				// off-screen at x -1152 when it will tween in, or at x 0 when it won't.
				if(anim == _frameAnimation) {
					if(anim) {
						_leftPanel.transform.localPosition = new Vector3(-1152, 200, 0);
					}
					else {
						_leftPanel.transform.localPosition = new Vector3(0, 200, 0);
					}
				}
				
				_leftPanel.enabled = true;
				p_text = p_leftText;
				p_leftSprite.spriteName = ComicInGameStep.GetSpriteName(p_step._character);
				p_leftSprite.MakePixelPerfect();
				p_tween = p_leftTween;
			}
			else {
				lastRightChar = p_step._character;
				
				// Otherwise anim carries over from the end of the previous step, where it was set
				// when the new right speaker differs.
				if(!_rightPanel.enabled) {
					anim = true;
				}
				
				if(anim == _frameAnimation) {
					if(anim) {
						_rightPanel.transform.localPosition = new Vector3(1152, -200, 0);
					}
					else {
						_rightPanel.transform.localPosition = new Vector3(0, -200, 0);
					}
				}
				
				_rightPanel.enabled = true;
				p_text = p_rightText;
				p_rightSprite.spriteName = ComicInGameStep.GetSpriteName(p_step._character);
				p_rightSprite.MakePixelPerfect();
				p_tween = p_rightTween;
			}
			
			if(anim) {
				p_tween.Play(true);
			}
			
			// GLang
			string text;
			if( _useGLang ) text = GLang.TextGet(p_step._text);
			else text = p_step._text;
			
			// Splitting on both CR and LF turns "a\r\nb" into three lines, the middle one empty,
			// and each is shown for the step's time.
			string[] textList = text.Split(new char[]{'\r','\n'});
			
			int index = 0;
			while( !p_skipPressed && index < textList.Length) {
				p_text.SetText(string.Empty, string.Empty, 0);
				yield return new WaitForSeconds(0.5f);
				p_text.SetText(string.Empty, textList[index], p_step._textColor, p_step._time);
				// Each line waits its full time unless input comes first; the skip flag is checked
				// before the next line.
				yield return StartCoroutine(CommonUtils.WaitForSecondsOrInput(p_step._time));
				index++;
			}
			
			if(p_skipPressed) {
				end = true;
			}
			
			anim = false;
			if(!end) {
				// Looks at the next step: a gardener or the same right-hand character keeps the
				// right panel on screen.
				ComicInGameStep.EChar newChar = _steps[p_stepIndex]._character;
				if(newChar != ComicInGameStep.EChar.Gardener && newChar != lastRightChar) {
					anim = true;
				}
			}
			
			if(anim) {
				// Only the right panel slides out between steps; the left panel stays.
				p_rightTween.Play(false);
				yield return new WaitForSeconds(1.0f);
			}
			
			if(p_skipPressed) {
				end = true;
			}
			
			if(!end && !skipShown) {
				NGUITools.SetActive(_skipButton.gameObject, true);
				skipShown = true;
			} 
		}
		
		// At the end, each open panel tweens out and one shared second is waited for them.
		if(_frameAnimation) {
			bool wait = false;
			
			if(_leftPanel.enabled) {
				p_leftTween.Play(false);
				wait = true;
			}
			
			if(_rightPanel.enabled) {
				p_rightTween.Play(false);
				wait = true;
			}
			
			if(wait) {
				yield return new WaitForSeconds(1.0f);
			}
		}
		
		OnExit();
	}
}
