/*
 * Swaps NGUI fonts to suit the current GLang language and shifts the labels that used them.
 * GLang.LangSet and each level load trigger ChangeFonts, which runs every FontChangerItem; only
 * items whose language matches GLang.CurrentLanguage act.
 */
using UnityEngine;

public class FontChanger : Singleton<FontChanger, SingletonPersistentPolicy> {
	public FontChangerItem[] _fontReplacers;

	protected override void OnDoubleInstanceDetected() {
		Destroy(this);	
	}

	public void ChangeFonts() {
		foreach(FontChangerItem repItem in _fontReplacers) {
			repItem.ChangeFonts();
		}
	}

	void OnLevelWasLoaded (int i_level) {
		// Only the registered instance reapplies fonts, so a duplicate copy doesn't shift labels
		// again.
		if(FontChanger.Instance == this) {
			ChangeFonts();
		}
	}
}

[System.Serializable]
public class UIFontPair {
	public UIFont _originalFont;
	public UIFont _targetFont;
	
	public Vector3 _labelOffset;
}

[System.Serializable]
public class FontChangerItem {
	public SystemLanguage _language;

	public UIFontPair[] _fontReplacements;

	public void ChangeFonts() {
		if(GLang.CurrentLanguage == _language) {
			foreach(UIFontPair fontReplacement in _fontReplacements) {
				if(fontReplacement._originalFont != null) {
					fontReplacement._originalFont.replacement = fontReplacement._targetFont;

					// Now we have to reposition all labels
					UILabel[] labelsToReposition = Object.FindObjectsOfType<UILabel>();

					foreach(UILabel label in labelsToReposition) {
						if(label.font == fontReplacement._originalFont) {
							// The offset is added on every matching call, so repeated calls move
							// labels further.
							label.transform.localPosition += fontReplacement._labelOffset;
						}
					}
				}
			}
		}
	}

}
