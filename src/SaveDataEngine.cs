/*
 * Keeps the player's profile and statistics in Unity PlayerPrefs through static get/set pairs,
 * each bound to one fixed key string, so callers such as the score screen read a counter, add to
 * it and write it back. Integer getters return 0 for a key never written, and the agent rank falls
 * back to the Wannabe rank. RefactorLegacyAgentRank moves a text-based rank into the integer rank
 * key, and ResetAgentProfile erases the profile keys while leaving the language and app version
 * keys in place.
 */
using UnityEngine;

public class SaveDataEngine : MonoBehaviour
{
	public static int GetTotalCases()
	{
		return PlayerPrefs.GetInt ("total_cases", 0);
	}

	public static void SetTotalCases(int value)
	{
		PlayerPrefs.SetInt ("total_cases", value);
	}

	public static int GetSolvedCases()
	{
		return PlayerPrefs.GetInt ("solved_cases", 0);
	}

	public static void SetSolvedCases(int value)
	{
		PlayerPrefs.SetInt ("solved_cases", value);
	}

	public static int GetPrizesFound()
	{
		return PlayerPrefs.GetInt ("prizes_found", 0);
	}

	public static void SetPrizesFound(int value)
	{
		PlayerPrefs.SetInt ("prizes_found", value);
	}

	public static int GetTotalTime()
	{
		return PlayerPrefs.GetInt ("total_time", 0);
	}

	public static void SetTotalTime(int value)
	{
		PlayerPrefs.SetInt ("total_time", value);
	}

	public static int GetGoldMedals()
	{
		return PlayerPrefs.GetInt ("gold_medals", 0);
	}

	public static void SetGoldMedals(int value)
	{
		PlayerPrefs.SetInt ("gold_medals", value);
	}

	public static int GetSilverMedals()
	{
		return PlayerPrefs.GetInt ("silver_medals", 0);
	}

	public static void SetSilverMedals(int value)
	{
		PlayerPrefs.SetInt ("silver_medals", value);
	}

	public static int GetBronzeMedals()
	{
		return PlayerPrefs.GetInt ("bronze_medals", 0);
	}

	public static void SetBronzeMedals(int value)
	{
		PlayerPrefs.SetInt ("bronze_medals", value);
	}

	public static int GetCherryGums()
	{
		return PlayerPrefs.GetInt ("cherry_gums", 0);
	}

	public static void SetCherryGums(int value)
	{
		PlayerPrefs.SetInt ("cherry_gums", value);
	}

	/// <summary>
	/// Stored as the integer value of AgentRanks; with no saved key the player counts as Wannabe.
	/// </summary>
	public static int GetAgentRank()
	{
		return PlayerPrefs.GetInt ("agent_rank", (int)AgentRanks.Wannabe);
	}

	/// <summary>
	/// Translates the stored rank into its localized title through the Language keys rank_1 to
	/// rank_6; a stored integer that matches none of the cases returns the literal "Wannabe"
	/// without translation.
	/// </summary>
	public static string GetAgentRankString ()
	{
		string status = "Wannabe";

		switch(GetAgentRank ()) {
		case (int)AgentRanks.Wannabe:
			status = Language.GetString ("rank_1");
			break;
		case (int)AgentRanks.Rookie:
			status = Language.GetString ("rank_2");
			break;
		case (int)AgentRanks.Professional:
			status = Language.GetString ("rank_3");
			break;
		case (int)AgentRanks.Investigator:
			status = Language.GetString ("rank_4");
			break;
		case (int)AgentRanks.Ace_Detective:
			status = Language.GetString ("rank_5");
			break;
		case (int)AgentRanks.Legend:
			status = Language.GetString ("rank_6");
			break;
		}

		return status;
	}

	public static void SetAgentRank(int rank)
	{
		PlayerPrefs.SetInt ("agent_rank", rank);
	}

	/// <summary>
	/// Converts a text rank stored under "agent_status" into the integer "agent_rank" key. Both
	/// English and Spanish titles are accepted, e.g. "Investigador" and "Investigator" both give
	/// AgentRanks.Investigator.
	/// </summary>
	public static void RefactorLegacyAgentRank()
	{
		if (PlayerPrefs.HasKey ("agent_status")) {
			string _status = PlayerPrefs.GetString ("agent_status");
			// -1 marks text that matched no case.
			int _rank = -1;

			switch (_status) {
			case "Wannabe":
				_rank = (int)AgentRanks.Wannabe;
				break;
			case "Rookie":
				_rank = (int)AgentRanks.Rookie;
				break;
			case "Professional":
				_rank = (int)AgentRanks.Professional;
				break;
			case "Investigator":
				_rank = (int)AgentRanks.Investigator;
				break;
			case "Ace Detective":
				_rank = (int)AgentRanks.Ace_Detective;
				break;
			case "Legend":
				_rank = (int)AgentRanks.Legend;
				break;
				
			case "Becario":
				_rank = (int)AgentRanks.Wannabe;
				break;
			case "Principiante":
				_rank = (int)AgentRanks.Rookie;
				break;
			case "Profesional":
				_rank = (int)AgentRanks.Professional;
				break;
			case "Investigador":
				_rank = (int)AgentRanks.Investigator;
				break;
			case "Detective estrella":
				_rank = (int)AgentRanks.Ace_Detective;
				break;
			case "Leyenda":
				_rank = (int)AgentRanks.Legend;
				break;
			}

			// Unrecognized text leaves any existing rank untouched, so GetAgentRank keeps its
			// saved value or its Wannabe default.
			if (_rank != -1) {
				SetAgentRank(_rank);		
            }

            // The text key is removed whether or not it converted, so later calls find no key and
            // do nothing.
            PlayerPrefs.DeleteKey("agent_status");
		}
	}

	/// <summary>
	/// Writes the APP_VERSION constant from StaticCommon under "app_version".
	/// </summary>
	public static void SetAppVersion()
	{
		PlayerPrefs.SetString ("app_version", StaticCommon.APP_VERSION);
	}

	/// <summary>
	/// Deletes the name, the rank and every counter key, including "games_won", which no getter
	/// here reads; the language and app version keys survive. Afterwards every integer getter
	/// returns 0 again and the rank reads as Wannabe.
	/// </summary>
	public static void ResetAgentProfile() {
		if (PlayerPrefs.HasKey ("agent_name")) {
			PlayerPrefs.DeleteKey ("agent_name");
		}
		if (PlayerPrefs.HasKey ("agent_rank")) {
			PlayerPrefs.DeleteKey ("agent_rank");
		}
		if (PlayerPrefs.HasKey ("games_won")) {
			PlayerPrefs.DeleteKey ("games_won");
		}
		if (PlayerPrefs.HasKey ("cherry_gums")) {
			PlayerPrefs.DeleteKey ("cherry_gums");
		}
		if (PlayerPrefs.HasKey ("solved_cases")) {
			PlayerPrefs.DeleteKey ("solved_cases");
		}
		if (PlayerPrefs.HasKey ("total_cases")) {
			PlayerPrefs.DeleteKey ("total_cases");
		}
		if (PlayerPrefs.HasKey ("prizes_found")) {
			PlayerPrefs.DeleteKey ("prizes_found");
		}
		if (PlayerPrefs.HasKey ("total_time")) {
			PlayerPrefs.DeleteKey ("total_time");
		}
		if (PlayerPrefs.HasKey ("gold_medals")) {
			PlayerPrefs.DeleteKey ("gold_medals");
		}
		if (PlayerPrefs.HasKey ("silver_medals")) {
			PlayerPrefs.DeleteKey ("silver_medals");
		}
		if (PlayerPrefs.HasKey ("bronze_medals")) {
			PlayerPrefs.DeleteKey ("bronze_medals");
		}
		if (PlayerPrefs.HasKey ("consecutive_solved_cases")) {
			PlayerPrefs.DeleteKey ("consecutive_solved_cases");
		}
	}

	public static int GetConsecutiveSolvedCases()
	{
		return PlayerPrefs.GetInt ("consecutive_solved_cases", 0);
	}

	/// <summary>
	/// Not a value setter: add raises the streak by one, remove resets it to 0 rather than
	/// subtracting, and any other AddRemove value changes nothing.
	/// </summary>
	public static void SetConsecutiveSolvedCases(StaticCommon.AddRemove type)
	{
		if (type == StaticCommon.AddRemove.add)
			PlayerPrefs.SetInt ("consecutive_solved_cases", GetConsecutiveSolvedCases () + 1);
		else if (type == StaticCommon.AddRemove.remove)
			PlayerPrefs.SetInt ("consecutive_solved_cases", 0);
	}

	/// <summary>
	/// PlayerPrefs.GetString returns an empty string when the key was never written.
	/// </summary>
	public static string GetLanguage() {
		return PlayerPrefs.GetString ("language");
	}

	public static void SetLanguage(string language) {
		PlayerPrefs.SetString ("language", language);
	}

	/// <summary>
	/// The same empty-string default applies to a name that was never set.
	/// </summary>
	public static string GetAgentName ()
	{
		return PlayerPrefs.GetString ("agent_name");
	}

	public static void SetAgentName (string name)
	{
		PlayerPrefs.SetString ("agent_name", name);
	}
}
