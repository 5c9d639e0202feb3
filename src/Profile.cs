/*
 * Fills the agent report screen. It takes the agent's name, rank, case counts, hours, medals and
 * gums from the saved data and writes them into text fields assigned in the inspector. It also
 * computes the average hours per case and translates every label. Back returns to the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class Profile : MonoBehaviour {
	public Text txtTotalCases;
	public Text txtSolvedCases;
	public Text txtPrizes;
	public Text txtTotalTime;
	public Text txtAverageTime;
	public Text txtGoldMedals;
	public Text txtSilverMedals;
	public Text txtBronzeMedals;
	public Text txtGums;
	public Text txtTotalCasesName;
	public Text txtSolvedCasesName;
	public Text txtPrizesName;
	public Text txtTotalTimeName;
	public Text txtAverageTimeName;
	public Text txtName;
	public Text txtRank;
	public Text txtTitle;
	public Text txtMedals;

	/// <summary>
	/// Init the scene.
	/// </summary>
	void Start () {
		this.txtTitle.text = Language.GetString ("report_title").ToUpper ();
		this.txtTotalCasesName.text = Language.GetString ("report_total_cases");
		this.txtSolvedCasesName.text = Language.GetString ("report_solved_cases");
		this.txtTotalTimeName.text = Language.GetString ("report_total_time");
		this.txtAverageTimeName.text = Language.GetString ("report_average_time");
		this.txtMedals.text = Language.GetString ("medals").ToUpper();

		int averageTime = 0;
		int totalCases = SaveDataEngine.GetTotalCases ();
		int totalTime = SaveDataEngine.GetTotalTime ();

		// With no recorded cases the division is skipped and the average stays 0 instead of
		// failing on a zero divisor.
		if (totalCases > 0) {
			// Divided as decimals, then rounded to whole hours: 11 hours over 4 cases gives 3.
			decimal resultado = (decimal) totalTime / totalCases;
			// Convert.ToInt32 rounds a midpoint to the even number, so 10 hours over 4 cases (2.5)
			// shows 2, while 14 hours over 4 cases (3.5) shows 4.
			averageTime = System.Convert.ToInt32(resultado);
		}

		this.txtName.text = SaveDataEngine.GetAgentName ();
		this.txtRank.text = SaveDataEngine.GetAgentRankString ();
		this.txtTotalCases.text = totalCases.ToString ();
		this.txtSolvedCases.text = SaveDataEngine.GetSolvedCases ().ToString ();
		// Total time is shown as whole hours followed by the translated hour symbol; the average
		// uses a separate per-case suffix.
		this.txtTotalTime.text = totalTime.ToString () + Language.GetString("hour_symbol");
		this.txtAverageTime.text = averageTime.ToString () + Language.GetString ("hours_by_case");
		this.txtGoldMedals.text = SaveDataEngine.GetGoldMedals ().ToString ();
		this.txtSilverMedals.text = SaveDataEngine.GetSilverMedals ().ToString ();
		this.txtBronzeMedals.text = SaveDataEngine.GetBronzeMedals ().ToString ();
		this.txtGums.text = SaveDataEngine.GetCherryGums ().ToString ();
	}

	/// <summary>
	/// Event fired to go back.
	/// </summary>
	public void Back () {
		SceneManager.LoadScene ("main_menu");
	}
}
