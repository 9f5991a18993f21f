/*
 * Keeps an ordered list of parsed JSON tables and looks keys up in them, the first match winning.
 * Initialise picks the language code and adds the base table. LoadConversationText appends the
 * conversation table for that same language, so it must run after Initialise. A missing key logs
 * an error and returns the key itself.
 */
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages localized text.
/// </summary>
public static class LocalizationManager
{
	private static List<JSONNode> _localizedEntries = new List<JSONNode>();
	private static string _loadedLanguage;

	public static void Initialise( TextAsset[] baseLocaleFiles )
	{       
		// Every system language currently resolves to "en".
		_loadedLanguage = DetermineLanguageCode();

		TextAsset localeAsset = GetBaseTextAsset( baseLocaleFiles );
		// Calling Initialise again appends another table instead of replacing the first one.
		_localizedEntries.Add( JSON.Parse( localeAsset.text ) );
	}

	public static void LoadConversationText()
	{
	    // The resource name joins a prefix and the language code, for example
	    // "Locales/Conversations-en".
	    TextAsset conversationTextAsset = Resources.Load( "Locales/Conversations-" + _loadedLanguage ) as TextAsset;
		_localizedEntries.Add( JSON.Parse( conversationTextAsset.text ) );
	}

	public static string GetText( string key )
	{
		if ( _localizedEntries.Count == 0 )
		{
			Debug.LogError( "An attempt was made to retrieve localization data before it has been loaded! " + key );
			return key;
		}

		// Tables are searched in load order, so a key in the base table hides the same key in the
		// conversation text.
		for( int i = 0; i < _localizedEntries.Count; i++ )
		{
			if( _localizedEntries[ i ][ key ] != null )
			{
				return _localizedEntries[ i ][ key ];
			}
		}

        Debug.LogErrorFormat("The language key '{0}' could not be found for language {1}!", key, _loadedLanguage);
        return key;
	}

	private static string DetermineLanguageCode()
	{
		switch ( Application.systemLanguage )
		{
			case SystemLanguage.English:
			{
				return "en";
			}
		}

		return "en";
	}

    private static TextAsset GetBaseTextAsset(TextAsset[] baseLocaleFiles)
    {
        foreach (var textAsset in baseLocaleFiles)
        {
			// Base files are matched by asset name equal to the language code, for example an
			// asset named "en".
			if (textAsset.name == _loadedLanguage)
			{
				return textAsset;
			}
        }

        throw new UnityException(string.Format("The locale file {0} could not be found! Please make sure it is assigned to the Bootstrap class in the Inspector!", _loadedLanguage));
    }
}
