/*
 * Writes a speaker line into the child UILabel, either at once or typed one character per
 * _typePeriod. First it logs warnings when the text may overflow the label or not finish typing
 * within the time given.
 */
using UnityEngine;
using System.Collections;

public class ComicInGameText : MonoBehaviour {
	public bool				_typeText;
	public float			_typePeriod;
	
	private UILabel			p_text;
		
	// Functions================================================================

	void Awake() {
		p_text = GetComponentInChildren<UILabel>();
		
		// Typing with no period set falls back to 0.05 seconds per character.
		if(_typeText && _typePeriod <= 0) {
			_typePeriod = 0.05f;
		}
	}
	
	//Public functions
	public void SetText(string i_author, string i_text, float i_maxTime) {
		SetText(i_author, i_text, new Color(1, 1, 1, 1), i_maxTime);
	}
	
	
	public void SetText(string i_author, string i_text, Color i_color, float i_maxTime) {
		string text;
		if(i_author != null && i_author.Length>0) {
			// NGUI colour markup draws the author in black and then restores the colour for the
			// text.
			text = "[000000]" + i_author + ":[-] " + i_text;
		}
		else {
			text = i_text;
		}
		
		Vector2 dims = p_text.font.CalculatePrintedSize(text, true, UIFont.SymbolStyle.Uncolored);
		dims = new Vector2(dims.x*p_text.transform.localScale.x, dims.y*p_text.transform.localScale.y);
		
		// Line width times line count; for 300 and 2 this is 600, so warnings come above 600 and
		// above 450. A zero skips both checks.
		int maxWidth = p_text.lineWidth * p_text.maxLineCount;
		
		if(maxWidth > 0 && dims.x > maxWidth) {
			Debug.LogWarning("[Comic] The text does not fit in the box");
		}
		else if(maxWidth > 0 && dims.x > maxWidth*3/4) {
			Debug.LogWarning("[Comic] Maybe the text does not fit in the box");
		}
		
		// For example, 40 characters at 0.05 s need 2 s, so a maxTime of 1.5 logs the warning;
		// markup characters count toward the length.
		if(_typePeriod*text.Length > i_maxTime ) {
			Debug.LogWarning("[Comic] The text won't be fully printed in time");
		}
		
		p_text.color = i_color;
		
		if(!_typeText) {
			p_text.text = text;		
		}
		else {
			// Stops typing still running for earlier text so that the two texts don't interleave.
			StopAllCoroutines();
			p_text.text = string.Empty;
			StartCoroutine(Type(text));
		}
	
		transform.localPosition = CommonUtils.TransformPosSet(transform.localPosition, -1, CommonUtils.EAxis.Z);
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
