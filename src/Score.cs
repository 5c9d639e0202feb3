/*
 * Runs the end-of-mission score screen: Start fills the localized titles, hides every result row,
 * computes the score once from Core's static mission state plus the saved win streak, and then a
 * coroutine reveals the rows one per second. Computing the score also picks the medal and adds one
 * to the matching saved counter, so each load of the scene records one medal. ActionContinue
 * resets Core's mission values before loading the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Score : MonoBehaviour
{
	#region Fields

	public Text textSceneTitle;
	public Text textBtnContinue;
	public Text textTimeTitle, textTimeNumber, textTimeScore;
	public Text textPrizesTitle, textPrizesNumber, textPrizesScore;
	public Text textWarrantTitle, textWarrantNumber, textWarrantScore;
	public Text textWinsTitle, textWinsNumber, textWinsScore;
	public Text textTotalTitle, textTotalScore;
	public Text textRankTitle, textRankName;

	public string nextScene;

	public GameObject objTime, objPrizes, objWarrant, objWins, objTotal;
	public GameObject objMedal, objButton;

	#endregion Fields

	#region Methods

	void Start () {
		textSceneTitle.text = Language.GetString ("score_title").ToUpper ();
		textTimeTitle.text = Language.GetString ("score_time_spent").ToUpper ();
		textPrizesTitle.text = Language.GetString ("score_prizes").ToUpper ();
		textWarrantTitle.text = Language.GetString ("score_warrant").ToUpper ();
		textWinsTitle.text = Language.GetString ("score_consecutive_wins").ToUpper ();
		textTotalTitle.text = Language.GetString ("score_total").ToUpper ();
		textRankTitle.text = Language.GetString ("score_mission_rank").ToUpper ();
		textBtnContinue.text = Language.GetString ("continue").ToUpper ();

		// Number and score texts are cleared before CalculateScore runs because it appends to
		// textWinsNumber with +=.
		textTimeNumber.text = "";
		textPrizesNumber.text = "";
		textWarrantNumber.text = "";
		textWinsNumber.text = "";

		textTimeScore.text = "";
		textPrizesScore.text = "";
		textWarrantScore.text = "";
		textWinsScore.text = "";
		textTotalScore.text = "";

		textRankName.text = "";

		objTime.SetActive (false);
		objPrizes.SetActive (false);
		objWarrant.SetActive (false);
		objWins.SetActive (false);
		objTotal.SetActive (false);
		objMedal.SetActive (false);
		objButton.SetActive (false);

		textRankTitle.gameObject.SetActive (false);
		textRankName.gameObject.SetActive (false);

		// Prizes are passed as 0, so scorePrizes adds nothing to the total on this screen.
		CalculateScore (Core.timeSpent, Core.minTravelTime, 0, Core.warrantOptionsUsed, SaveDataEngine.GetConsecutiveSolvedCases());

		StartCoroutine (ShowItems ());
	}

	/// <summary>
	/// Shows time, warrant, wins, total, rank title, rank name, medal and finally the continue
	/// button, each one second after the previous one, so the button appears about eight seconds
	/// after Start.
	/// </summary>
	IEnumerator ShowItems ()
	{
		yield return new WaitForSeconds (1f);

		objTime.SetActive (true);

		yield return new WaitForSeconds (1f);

		objWarrant.SetActive (true);

		yield return new WaitForSeconds (1f);

		objWins.SetActive (true);

		yield return new WaitForSeconds (1f);

		objTotal.SetActive (true);

		yield return new WaitForSeconds (1f);

		textRankTitle.gameObject.SetActive (true);

		yield return new WaitForSeconds (1f);

		textRankName.gameObject.SetActive (true);

		yield return new WaitForSeconds (1f);

		objMedal.SetActive (true);

		yield return new WaitForSeconds (1f);

		objButton.SetActive (true);
	}

	/// <summary>
	/// Adds four parts: the time score, 200 per prize, 200 per warrant option used and 100 per
	/// consecutive win, with the streak capped at 5. Example: 24 minimum hours over 24 spent gives
	/// 1000, 4 warrant options give 800, and 7 wins capped to 5 give 500, for a total of 2300,
	/// which is above 2200 and earns gold.
	/// </summary>
	public void CalculateScore (int timeSpent, int minTime, int prizes, int warrantStatus, int consecutiveWins)
	{
		// A capped streak is shown as "+5" because the "+" is written here and the count is
		// appended further down.
		if (consecutiveWins > 5) {
			consecutiveWins = 5;
			textWinsNumber.text = "+";
		}

		// Integer arithmetic evaluated left to right: minTime 2 and timeSpent 10 give (1000*2)/24
		// = 83, then 2*83 = 166, then 166/10 = 16.
		var scoreTime = minTime * ((1000 * minTime) / 24) / timeSpent;
		var scorePrizes = prizes * 200;
		var scoreWarrant = warrantStatus * 200;
		var scoreConsecutiveWins = consecutiveWins * 100;

		var finalScore = scoreTime;
		finalScore += scorePrizes;
		finalScore += scoreWarrant;
		finalScore += scoreConsecutiveWins;

		textTimeNumber.text = timeSpent + " H";
		textWarrantNumber.text = warrantStatus + "/5";
		textWinsNumber.text += consecutiveWins.ToString ();

		textTimeScore.text = scoreTime.ToString ();
		textWarrantScore.text = scoreWarrant.ToString ();
		textWinsScore.text = scoreConsecutiveWins.ToString ();
		textTotalScore.text = finalScore.ToString ();

		// Thresholds are strict, so exactly 2200 earns silver, exactly 1650 bronze and exactly
		// 1400 the gum.
		if (finalScore > 2200) {
			textRankName.text = Language.GetString ("medal_gold").ToUpper ();
			objMedal.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("medal-gold");
            SaveDataEngine.SetGoldMedals(SaveDataEngine.GetGoldMedals() + 1);
		} else if (finalScore > 1650) {
			textRankName.text = Language.GetString ("medal_silver").ToUpper ();
			objMedal.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("medal-silver");
            SaveDataEngine.SetSilverMedals(SaveDataEngine.GetSilverMedals() + 1);
		} else if (finalScore > 1400) {
			textRankName.text = Language.GetString ("medal_bronze").ToUpper ();
			objMedal.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("medal-bronze");
            SaveDataEngine.SetBronzeMedals(SaveDataEngine.GetBronzeMedals() + 1);
		} else {
			textRankName.text = Language.GetString ("medal_gum").ToUpper ();
			objMedal.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("medal-gum");
            SaveDataEngine.SetCherryGums(SaveDataEngine.GetCherryGums() + 1);
		}
	}

	/// <summary>
	/// Core values are reset before the scene change so the next mission starts from zero time,
	/// zero warrant options and a minimum travel time of 2.
	/// </summary>
	public void ActionContinue ()
	{
		Core.timeSpent = 0;
		Core.warrantOptionsUsed = 0;
		Core.minTravelTime = 2;
		SceneManager.LoadScene (nextScene);
	}

	#endregion Methods
}
