/*
 * Drives the comic's text box. Show and Hide play its TweenPosition forward or back, and
 * HideAndWait lets a coroutine wait until the hide finishes. SetText writes into the child
 * UILabel, either at once or typed one character per _typePeriod, after logging warnings when the
 * text may overflow the label or not finish typing in time.
 */
using UnityEngine;
using System.Collections;

public class ComicTextBox : MonoBehaviour {
	public bool				_typeText;
	public float			_typePeriod;
	
	private UILabel			p_text;
	private TweenPosition	p_tween;
	
	// Functions================================================================

	void Awake() {
		p_text = GetComponentInChildren<UILabel>();
		p_tween = GetComponent<TweenPosition>();
		
		// Typing with no period set falls back to 0.05 seconds per character.
		if(_typeText && _typePeriod <= 0) {
			_typePeriod = 0.05f;
		}
	}
	
	//Public functions
	public void Show() {
		p_tween.Play(true);
	}
	
	public void Hide() {
		p_tween.Play(false);
	}

	public IEnumerator HideAndWait() {
		Hide();
		
		// Polls once per frame until the tween disables itself at its end.
		while(p_tween.enabled) {
			yield return null;
		}
	}

	public void SetText(string i_author, string i_text, float i_maxTime) {
		SetText(i_author, i_text, new Color(1, 1, 1, 1), i_maxTime);
	}
	
	public void SetText(string i_author, string i_text, Color i_color, float i_maxTime) {
		string text;
		if(i_author != null && i_author.Length>0) {
			// NGUI colour markup shows the author in black, then restores the colour for the text.
			text = "[000000]" + i_author + ":[-] " + i_text;
		}
		else {
			text = i_text;
		}
		
		Vector2 dims = p_text.font.CalculatePrintedSize(text, true, UIFont.SymbolStyle.Uncolored);
		dims = new Vector2(dims.x*p_text.transform.localScale.x, dims.y*p_text.transform.localScale.y);
		
		// Zero turns the fit checks off; otherwise a warning comes above the full width and a
		// softer one above three quarters of it.
		int maxWidth = p_text.lineWidth * p_text.maxLineCount;
		
		if(maxWidth > 0 && dims.x > maxWidth) {
			Debug.LogWarning("[Comic] The text does not fit in the box");
		}
		else if(maxWidth > 0 && dims.x > maxWidth*3/4) {
			Debug.LogWarning("[Comic] Maybe the text does not fit in the box");
		}
		
		// Compares the typing time, period times character count, with the time the text is given.
		if(_typePeriod*text.Length > i_maxTime ) {
			Debug.LogWarning("[Comic] The text won't be fully printed in time");
		}
		
		p_text.color = i_color;
		
		if(!_typeText) {
			p_text.text = text;		
		}
		else {
			// Ends any earlier typing so that only the new text is written.
			StopAllCoroutines();
			p_text.text = string.Empty;
			StartCoroutine(Type(text));
		}
	}

	//Private functions
	private IEnumerator Type(string i_text) {
		int chars = i_text.Length;
		int i = 0;
		char c = ' ';
		
		while(chars > 0) {
			c = i_text[i];
			p_text.text += c;
			i++;
			chars--;
			
			
			yield return new WaitForSeconds(_typePeriod);
		}
	}
}
