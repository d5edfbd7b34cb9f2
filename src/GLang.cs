using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class GLang : Singleton<GLang, SingletonPersistentPolicy> {

	/// <summary>
	/// Current language.
	/// 
	/// This property is packed in order to this class being able to ensure
	/// the right language is selected, before accessing to the language data.
	/// </summary>
	static public SystemLanguage CurrentLanguage {
		get {
			// Loads the language on first access.
			Instance.Check();

			return sp_language;
		}
	}

	static SystemLanguage sp_language;
	
	/// <summary>
	/// Current strings by language.
	/// 
	/// Maps the keys to the texts of the current language.
	/// </summary>
	static Dictionary< string, string > sp_current_lang = null;
	
	static public string LowerCaseTextGet( string i_key ) {
		// Returns early without loading any language.
		if( string.IsNullOrEmpty( i_key ) ) {
			return string.Empty;	
		}
		
		Instance.Check();
		
		if( sp_current_lang.ContainsKey( i_key ) ) {
			return sp_current_lang[ i_key ];
		}
		
		// A missing key comes back as the key itself.
		return i_key;
	}
	static public string UpperCaseTextGet( string i_key ) {
		string text = LowerCaseTextGet(i_key); 
		return text.ToUpper();
	}
	static public string TitleCaseTextGet( string i_key ) {
		string text = LowerCaseTextGet( i_key );
		if( text.Equals( string.Empty ) ) {
			return string.Empty;
		} 
		
		StringBuilder textWrapper = new StringBuilder( text );
		// Capitalises the first letter and every letter after whitespace, and lowercases the rest.
		// For example, "hello WORLD" becomes "Hello World".
		textWrapper[ 0 ] = Char.ToUpper( textWrapper[ 0 ] );
		
		for( int i = 1; i < textWrapper.Length; ++ i ) {
			if( Char.IsWhiteSpace( textWrapper[ i - 1] ) ) {
				textWrapper[ i ] = Char.ToUpper( textWrapper[ i ] );
			} else {
				textWrapper[ i ] = Char.ToLower( textWrapper[ i ] );
			}
		}
		return textWrapper.ToString();		
	}
	static public string TextGet( string i_key ) {
		string text = LowerCaseTextGet( i_key );
		
		if( text.Equals( string.Empty ) ) {
			return string.Empty;
		}
		
		StringBuilder textWrapper = new StringBuilder( text );
		// Only the first character changes; the rest stays as stored.
		textWrapper[ 0 ] = Char.ToUpper( textWrapper[ 0 ]);
		
		return textWrapper.ToString();
	}
	
	static public string TextGet( string i_key, int i_length ) {
		return Trim( TextGet( i_key ), i_length, false );
	}
	
	/// <summary>
	/// The result is always exactly i_length characters long. For example, ("Play", 6, false) gives
	/// "Play  " and ("abcdefgh", 6, true) gives "abc...". With trailing points, an i_length below 3
	/// throws.
	/// </summary>
	static public string Trim( string i_str, int i_length, bool i_trailingPoints ) {
		int txtLength = i_str.Length;
		
		if( i_length < txtLength ) {
			if( i_trailingPoints ) {
				return i_str.Substring(0, i_length - 3) + "...";
			} else {
				return i_str.Substring(0, i_length);
			}
		}
		
		return i_str.PadRight(i_length, ' ');
	}
	
	static public string LangName() {
		Instance.Check();
		return sp_language.ToString();
	}
	
	
	#region Available languages records
	
	/// <summary>
	/// Available languages
	/// 
	/// Maps available languages with text files containing strings.
	/// </summary>
	public LangItem[] _languageFiles;
	
	/// <summary>
	/// Forced language.
	/// 
	/// You may need to ignore some features like mono or OS language detection.
	/// </summary>
	public SystemLanguage _forcedLanguage = SystemLanguage.Unknown;
	

	
	
	/// <summary>
	/// Checks for an initialized state of the available languages.
	/// 
	/// Loads and uploads the right ones.
	/// </summary>
	public void Check() {

		// is our current language not present
		if(sp_current_lang == null) {
			Debug.Log("Mono reports language '" + Application.systemLanguage + "'");
			
			// force our language if it was specified
			LangSet(_forcedLanguage == SystemLanguage.Unknown?
				Application.systemLanguage : 
				_forcedLanguage);
		}
	}
	
	bool LangSet(SystemLanguage i_lang) {
		// Reset so the loop can tell whether any file loaded.
		sp_language = SystemLanguage.Unknown;
		
		foreach(LangItem curLang in _languageFiles) {
			if(curLang._lang == i_lang) {
				sp_current_lang = curLang.ReadDictionary("/*#");
				
				// The result is null when the entry has no text file, and the loop then tries the
				// next matching entry.
				if(sp_current_lang != null) {
					sp_language = i_lang;
					break;
				}
			}
		}
		
		// if we didn't find the desired language
		if(sp_language == SystemLanguage.Unknown) {
			// if the requested language was English then there isn't a viable language
			if(i_lang == SystemLanguage.English) {
				// load hack language...
				sp_language = SystemLanguage.English;
				sp_current_lang = new Dictionary<string, string>();
			} else {
                return LangSet(SystemLanguage.English);
            }
		}
		
		Debug.Log("Current language '" + sp_language + "'");
		Debug.Log("Total entries = " + sp_current_lang.Count );
		
		// FontChanger may not exist yet.
		FontChanger fontChanger = FontChanger.Instance;
		if(fontChanger != null) {
			fontChanger.ChangeFonts();
		}
		
		return true;
	}
	
	/// <summary>
	/// Raises the double instance detected event.
	/// 
	/// Destroys this instance when found duplicated (overriden method with
	/// the singleton pattern's persistent policy customization).
	/// </summary>
	protected override void OnDoubleInstanceDetected() {
		Destroy(this);
	}
	
	/// <summary>
	/// Raises the set as singleton instance event.
	/// 
	/// Force language loading the first time an instance is requested (overriden
	/// method with the singleton pattern's persistent policy customization).
	/// </summary>
	protected override void OnSetAsSingletonInstance() {
		Check();
	}

	#endregion
}

/// <summary>
/// Lang item.
/// </summary>
[System.Serializable]
public class LangItem {
	public SystemLanguage _lang;
	public TextAsset _textFile;

	public TextAsset[] _additionalFiles;
	
	public Dictionary<string, string> ReadDictionary( string i_commentChars = "" ) {
		Dictionary<string, string> result = null;

		if( _textFile != null ) {
			ByteReader br = new ByteReader( _textFile );
			result = br.ReadDictionary( i_commentChars );
			
			// Additional files are merged into the main dictionary. _additionalFiles must not be
			// null.
			foreach(TextAsset addFile in _additionalFiles) {
				if(addFile != null) {
					br = new ByteReader( addFile );
					br.AddToDictionary( result, i_commentChars );	
				}
			}
		}
		
		return result;
	}
}
