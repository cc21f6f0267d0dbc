using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The texts of the screens in the chosen language, read from Resources/Localization/&lt;lang&gt;
/// (a JSON object of key and text); the language is kept in the player's save ("Lang").
/// </summary>
public static class LocalizationManager
{
	static Dictionary<string, string> words;

	public static string GetWord (string key)
	{
		if (words == null)
			Read (PlayerSave.GetString ("Lang"));
		string word;
		return words.TryGetValue (key, out word) ? word : key;
	}

	public static void SetLangKey (string key)
	{
		PlayerSave.SetString ("Lang", key);
		Read (key);
	}

	// A language without a file reads English.
	static void Read (string lang)
	{
		TextAsset file = Resources.Load<TextAsset> ("Localization/" + lang) ?? Resources.Load<TextAsset> ("Localization/en");
		words = JsonMapper.ToObject<Dictionary<string, string>> (file.text);
	}
}
