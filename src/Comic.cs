/*
 * Plays a full-screen comic and then loads level 1. Awake computes the alignment offset, shows the
 * first step's image and starts Co_PlaySteps. For each step, the coroutine swaps the step texture
 * into the shared material, places the drawing by its alignment and types the localized text, then
 * waits the step's time. While a step is shown, Update drives the material's "_Progress" value and
 * disables itself once its counter reaches the step time. Skip stops the coroutine and loads the
 * level early, at most once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ComicStep {
	public enum EAlign {
		Center,
		Left,
		Right
	}

	public Texture2D	_color;
	/// <summary>
	/// Seconds the step stays on screen; the text gets one second less to finish typing.
	/// </summary>
	public float		_time;
	public string		_text;
	public Color		_textColor;
	public EAlign		_align;
}

public class Comic : MonoBehaviour {
	public ComicTextBox	_textBox;
	public Material		_material;
	public bool			_colorFastTransition;
	public float		_colorTransitionSpeed;
	public bool			_frameAnimation;
	public ComicStep[]	_steps;
	
	private int 		p_stepIndex;
	private ComicStep	p_step;
	private UITexture	p_drawings;
	private TweenPosition p_tween;
	private float 		p_alignOffset;
	private bool		p_maySkip;
	
	private float		p_counter;
	private float 		p_frameTime;

	void Awake() {
		p_stepIndex = 0;
		p_maySkip = true;
	
		// Horizontal slack against a 1152x768 reference: the screen width scaled to a height of
		// 768, minus 1152. For 1024x768 this gives -128, so the offset becomes 64. A result of
		// zero or more gets no offset.
		p_alignOffset = ( 768.0f / (float)Screen.height) * (float) Screen.width - 1152.0f;
		
		if(p_alignOffset >= 0) {
			p_alignOffset = 0;
		}
		else {
			p_alignOffset = (int)(-p_alignOffset/2);
		}
		
		p_drawings = GetComponentInChildren<UITexture>();
		p_tween = p_drawings.transform.parent.gameObject.GetComponent<TweenPosition>();
		
		// Needs at least one step.
		p_step = _steps[0];
		
		if(p_step._align == ComicStep.EAlign.Left) {
			p_drawings.transform.localPosition = new Vector3(p_alignOffset, 0, 0);
		}
		else if(p_step._align == ComicStep.EAlign.Right) {
			p_drawings.transform.localPosition = new Vector3(-p_alignOffset, 0, 0);
		}
		else {
			p_drawings.transform.localPosition = new Vector3(0, 0, 0);
		}
		

		if(!_frameAnimation) {
			_material.SetTexture("_MainTex", p_step._color);
			
			// With a duration of zero the tween jumps straight to its end when frame animation is
			// off.
			p_tween.duration = 0;
			p_tween.Play(true);
		}
		
		// Negative speeds clamp to zero, which keeps _Progress at its starting value.
		if(_colorTransitionSpeed <= 0) {
			_colorTransitionSpeed = 0;
		}
		
		StartCoroutine( Co_PlaySteps() );
	}
	
	void Update() {
		// The counter is time times speed; with speed 0.5 and a step time of 4, Update runs for 8
		// seconds.
		p_counter += Time.deltaTime * _colorTransitionSpeed;
		
		if(_colorFastTransition) {
			// Fast transition sends a full sine from -1 to 1; otherwise it is remapped to the
			// range 0 to 1.
			_material.SetFloat("_Progress", Mathf.Sin(p_counter*2 * Mathf.PI));
		}
		else {
			_material.SetFloat("_Progress", Mathf.Sin(p_counter*2 * Mathf.PI)*0.5f + 0.5f);
		}
		
		if(p_counter >= p_frameTime) {
			enabled = false;
		}
	}
	
	void Skip() {
		// The flag makes repeated calls load only once, and it is also cleared once the steps end.
		if(p_maySkip) {
			p_maySkip = false;
			StopAllCoroutines();
			ISC.Instance.LevelLoad(1, 0);
		}
	}
	
	
	IEnumerator Co_PlaySteps() {
		bool end = false;
		// An empty step list goes straight to hiding the text box and loading.
		end = p_stepIndex >= _steps.Length;
		while( !end ) {
			
			p_step = _steps[p_stepIndex];
			p_stepIndex ++;
			end = p_stepIndex >= _steps.Length;
			
			// Half a second passes before the texture swap and another half second after it.
			yield return new WaitForSeconds(0.5f);
			
			_material.SetTexture("_MainTex", p_step._color);
			yield return new WaitForSeconds(0.5f);
			
			if(_frameAnimation) {
				p_tween.Play(true);
			}
			
			if(p_step._align == ComicStep.EAlign.Left) {
				p_drawings.transform.localPosition = new Vector3(p_alignOffset, 0, 0);
			}
			else if(p_step._align == ComicStep.EAlign.Right) {
				p_drawings.transform.localPosition = new Vector3(-p_alignOffset, 0, 0);
			}
			else {
				p_drawings.transform.localPosition = new Vector3(0, 0, 0);
			}
			
			_textBox.Show();
			_textBox.SetText(string.Empty, GLang.TextGet(p_step._text), p_step._textColor, p_step._time-1);
		
			p_counter = 0;
			p_frameTime = p_step._time;
			enabled = true;
			
			yield return new WaitForSeconds(p_step._time);
			
			// Clearing with zero time avoids the typing warning for the empty text.
			_textBox.SetText(string.Empty, string.Empty, p_step._textColor, 0);
			
			if(_frameAnimation) {
				p_tween.Play(false);
			}
			
		}
		
		// Keeps Skip from loading a second time while the last hide and load run.
		p_maySkip = false;
		yield return StartCoroutine(_textBox.HideAndWait());
		
		ISC.Instance.LevelLoad(1, 0);
	}
}
