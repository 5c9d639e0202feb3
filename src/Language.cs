using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's strings in the current language. Each language is a text asset,
/// Resources/Languages/NAME.txt, with one "key=value" a line; "\n" in a value is a line break.
/// </summary>
public static class Language
{
	/// <summary>
	/// One of "English", "Spanish", "Portuguese" or "Chinese".
	/// </summary>
	public static string currentLanguage = "English";

	private static Dictionary<string, string> strings;

	/// <summary>
	/// Any name besides Spanish, Portuguese or Chinese gives English.
	/// </summary>
	public static void SetLanguage (string language)
	{
		switch (language) {
		case "Spanish":
		case "Portuguese":
		case "Chinese":
			currentLanguage = language;
			break;
		default:
			currentLanguage = "English";
			break;
		}

		strings = new Dictionary<string, string> ();
		var asset = Resources.Load<TextAsset> ("Languages/" + currentLanguage);
		foreach (string line in asset.text.Split ('\n')) {
			int separator = line.IndexOf ('=');
			if (separator > 0) {
				strings [line.Substring (0, separator).Trim ()] = line.Substring (separator + 1).TrimEnd ('\r').Replace ("\\n", "\n");
			}
		}
	}

	/// <summary>
	/// A key the language lacks gives the key itself.
	/// </summary>
	public static string GetString (string key)
	{
		if (strings == null) {
			SetLanguage (currentLanguage);
		}

		string value;
		return strings.TryGetValue (key, out value) ? value : key;
	}

	/// <summary>
	/// The day of the week in the current language, from the keys "monday" to "sunday".
	/// </summary>
	public static string GetDayName (DateTime date)
	{
		return GetString (date.DayOfWeek.ToString ().ToLower ());
	}

	/// <summary>
	/// The code the server takes for the current language.
	/// </summary>
	public static string GetLanguageCode ()
	{
		switch (currentLanguage) {
		case "Spanish":
			return "es";
		case "Portuguese":
			return "pt";
		case "Chinese":
			return "zh";
		default:
			return "en";
		}
	}
}
