/*
 * Holds shared helpers and constants: a language-to-name mapping, time and capitalization
 * formatting, the AddRemove switch used by the consecutive-wins counter, server endpoints and app
 * identity values.
 */
using System;

using UnityEngine;

public static class StaticCommon
{
	#region Methods

	/// <summary>
	/// Only Spanish, Portuguese and Chinese get their own names; every other system language maps
	/// to "English".
	/// </summary>
	public static string LanguageToString (SystemLanguage language)
	{
		string result = "English";

		switch (language) {
		case SystemLanguage.Spanish:
			result = "Spanish";
			break;
		case SystemLanguage.Portuguese:
			result = "Portuguese";
			break;
		case SystemLanguage.Chinese:
			result = "Chinese";
			break;
		default:
			break;
		}

		return result;
	}

	/// <summary>
	/// Uses the 24-hour hour with a lowercased designator, so 14:05 gives "14:05 pm" where the
	/// current culture defines a PM designator.
	/// </summary>
	public static string GetTimeFormatted (DateTime date)
	{
		return string.Format (date.ToString("HH:mm") + " " + date.ToString ("tt").ToLower ());
	}

	/// <summary>
	/// Extension method; null or empty input gives an empty string, otherwise only the first
	/// character is upper-cased, e.g. "agent" becomes "Agent".
	/// </summary>
	public static string FirstLetterToUpper (this string s)
    {
        if (string.IsNullOrEmpty(s))
            return string.Empty;
        
        var a = s.ToCharArray();
        a [0] = char.ToUpper(a [0]);
        return new string(a);
    }

	#endregion Methods

	public enum AddRemove
	{
		add = 1,
		remove = 2
	}

	/// <summary>
	/// Primary and fallback clue endpoints; SendClues tries the first and repeats the request on
	/// the second after an error.
	/// </summary>
	public static string url_send_clue = "http://www.game-studio-a.example/sandiego/clues/sendclue.php";
	public static string url_send_clue_secondary = "http://www.game-studio-b.example/sandiego/clues/sendclue.php";
	public static string url = "http://www.game-studio-b.example/sandiego/test.php";
	public static string urlSecondary = "http://www.game-studio-a.example/sandiego/test.php";

    public const string ANDROID_RATE_URL = "market://details?id=YOUR_PACKAGE_ID";
    public const string IOS_RATE_URL = "itms-apps://itunes.apple.com/app/idYOUR_APP_ID";

    public const string FACEBOOK_URL = "https://www.facebook.com/example-studio/";

    public const string TWITTER_URL = "https://twitter.com/example_games";

    public const string APP_VERSION = "1.8";
    public const string APP_VERSION_NAME = "Watson";
}
