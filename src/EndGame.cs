/*
 * Shows the end-of-mission screen and records its outcome. Other code calls SetEnding to fill the
 * static fields before this scene loads, and Start reads them to choose the image, sound and
 * visible texts. Start then runs StartNewGame, which writes Fax.victory and Fax.mision_finished,
 * counts wins and may promote the agent. After about 4.9 seconds StartNewGame re-enables the
 * continue button. GoFax then updates the saved statistics according to Fax.victory and loads the
 * next scene.
 */
using System.Collections;
using TalroDor.SharingSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndGame : MonoBehaviour {
	public static string time = string.Empty;
	public static string day = string.Empty;
	public static string message = string.Empty;
	/// <summary>
	/// If SetEnding was never called, this holds the first enum value, winner, so Start takes the
	/// default (victory) branch.
	/// </summary>
	public static scene_status current_scene_status;

	public enum scene_status {
		winner,
		time_out,
		warrant_not_stablished
	}

	private string scene_to_go = "fax";

	/// <summary>
	/// Init the end game scene.
	/// </summary>
	private void Start()  {
		// The "Sounds" object must carry at least two AudioSources: index 0 is played for both
		// defeat endings and index 1 for the win.
		var sounds = GameObject.Find ("Sounds").GetComponents<AudioSource> ();
		var image = GameObject.Find ("image_end").GetComponent<Image> ();
		var txt_day = GameObject.Find ("txt_day").GetComponent<Text>();
		var txt_time = GameObject.Find ("txt_time").GetComponent<Text>();
		var txt_message = GameObject.Find ("txt_message").GetComponent<Text>();

		txt_message.text = message;

		// Every status other than the two defeat cases, including winner, falls to the default
		// branch.
		switch (current_scene_status) {
		case scene_status.time_out:
			CheckSound(sounds[0]);
			image.sprite = Resources.Load<Sprite>("ending-no-time");
			txt_time.text = time;
			txt_day.text = day;
			StartCoroutine (StartNewGame(false));
			break;
		case scene_status.warrant_not_stablished:
			CheckSound(sounds[0]);
			image.sprite = Resources.Load<Sprite>("ending-no-warrant");
			txt_time.gameObject.SetActive(false);
			txt_day.gameObject.SetActive(false);
			StartCoroutine (StartNewGame(false));
			break;
		default:
			CheckSound(sounds[1]);
			image.sprite = Resources.Load<Sprite>("ending-win");
			txt_time.gameObject.SetActive(false);
			txt_day.gameObject.SetActive(false);			
			// Only the win path schedules the screenshot at 1.5 seconds and the share button at 2
			// seconds, so a screenshot exists before ShowShare asks for it.
			StartCoroutine (StartNewGame(true));

			//Tomar screenshot despues de 1,5 segundos
			Invoke ("TakeScreenShot", 1.5f);

			//Mostrar el botón para compartir después de 2 segundos
			Invoke ("ShowShare", 2);

			break;
		}
	}

	/// <summary>
	/// Sets the ending to be showed.
	/// </summary>
	/// <param name="status">Ending status.</param>
	/// <param name="end_message">Ending message.</param>
	/// <param name="ending_day">Current day in game.</param>
	/// <param name="ending_time">Current time in game.</param>
	public static void SetEnding(scene_status status, string end_message, string ending_day, string ending_time) {
		current_scene_status = status;
		day = ending_day;
		time = ending_time;
		message = end_message;
	}

	/// <summary>
	/// Event fired to continue to FAX scene.
	/// </summary>
	public void GoFax() {
		// Fax.victory is written by StartNewGame, which runs before the continue button is
		// re-enabled, so this reads the outcome of the current ending.
		if (Fax.victory) {
			//victoria
			SaveDataEngine.SetTotalCases (SaveDataEngine.GetTotalCases () + 1);
			SaveDataEngine.SetSolvedCases (SaveDataEngine.GetSolvedCases () + 1);
			SaveDataEngine.SetTotalTime (SaveDataEngine.GetTotalTime () + Core.timeSpent);
			SaveDataEngine.SetConsecutiveSolvedCases (StaticCommon.AddRemove.add);

			// scene_to_go starts as "fax" and StartNewGame changes it to "score" after 1.4
			// seconds, before the button is re-enabled.
			SceneManager.LoadScene (scene_to_go);
		} else {
			//derrota
			SaveDataEngine.SetTotalCases (SaveDataEngine.GetTotalCases () + 1);
			SaveDataEngine.SetTotalTime (SaveDataEngine.GetTotalTime () + Core.timeSpent);

			Debug.Log ("Time Spent:" + Core.timeSpent);
			
			// These session values are reset only on defeat, before the fax scene reloads;
			// Fax.Start then sees the non-empty mision_finished and offers a retry.
			Core.timeSpent = 0;
			Core.warrantOptionsUsed = 0;
			Core.minTravelTime = 2;

			SaveDataEngine.SetConsecutiveSolvedCases (StaticCommon.AddRemove.remove);

			SceneManager.LoadScene ("fax");
		}
	}

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so an unset "sounds" preference stops the
	/// clip instead of playing it.
	/// </summary>
	private void CheckSound(AudioSource streamtoplay){
		//check if we must play the sounds
		
		if (PlayerPrefs.GetInt ("sounds") != 0){
			streamtoplay.Play ();
		} else {
			streamtoplay.Stop ();			
		}
	}

	/// <summary>
	/// Take a screenshot
	/// </summary>
	public void TakeScreenShot()
	{
		VSSHARE.DOTakeScreenShot();

		// When sounds are off, the share component's own AudioSource is disabled so the capture
		// makes no noise.
		if(PlayerPrefs.GetInt ("sounds") == 0){
			GameObject.Find("VSSHARE").GetComponent<AudioSource>().enabled = false;
		}
	}
	
	/// <summary>
	/// Show the compartir button
	/// </summary>
	public void ShowShare()
	{

		bool isSuccess= VSSHARE.DOOpenScreenshotButton();
		if(isSuccess)
		{
			Debug.Log("Successfully opened screenshot because one screenshot is available.");

		}else
		{
			Debug.LogWarning("We can't open screenshot if no screenshot is available.");
		}

	}
	/// <summary>
	/// Continue the new game.
	/// </summary>
	/// <param name="victory">If set to <c>true</c> victory.</param>
	private IEnumerator StartNewGame(bool victory){
		// The continue button is disabled at the start so GoFax cannot run until the outcome and
		// the next scene are set below.
		GameObject.Find("btn_continue").GetComponent<Button> ().enabled = false;
		GameObject.Find("txt_btn_continue").GetComponent<Text>().text = Language.GetString("wait").ToUpper();

		if (victory) {
			//victory
			Fax.victory = true;
			Fax.mision_finished = Language.GetString("endgame_congrats_p1") + SaveDataEngine.GetAgentName () + Language.GetString("endgame_congrats_p2");

			// games_won is created at 0 if missing, then incremented once per win.
			if(!PlayerPrefs.HasKey("games_won"))
				PlayerPrefs.SetInt("games_won", 0);

			PlayerPrefs.SetInt("games_won", PlayerPrefs.GetInt("games_won") + 1);
			
			// Promotions happen only at exact win counts. For example, the 3rd win appends
			// promotion_2, sets rank 3 and adds one round, while the 2nd or 4th win promotes
			// nothing.
			switch(PlayerPrefs.GetInt("games_won")){
			case 1: Fax.mision_finished += Language.GetString("promotion_1");
				SaveDataEngine.SetAgentRank(2);
				Connection.rounds++; break;
			case 3: Fax.mision_finished += Language.GetString("promotion_2");
				SaveDataEngine.SetAgentRank(3);
				Connection.rounds++; break;
			case 6: Fax.mision_finished += Language.GetString("promotion_3");
				SaveDataEngine.SetAgentRank(4);
				Connection.rounds++; break;
			case 9: Fax.mision_finished += Language.GetString("promotion_4");
				SaveDataEngine.SetAgentRank(5);
				Connection.rounds++; break;
			case 13: Fax.mision_finished += Language.GetString("promotion_5");
				SaveDataEngine.SetAgentRank(6);
				Connection.rounds++; break;
			}

			// rounds is saved on every win, whether or not a promotion changed it.
			PlayerPrefs.SetInt("rounds", Connection.rounds);
			Fax.mision_finished += Language.GetString("endgame_new_mission");
		} else {
			//defeat
			Fax.victory = false;
			Fax.mision_finished = Language.GetString("endgame_failed_p1") + SaveDataEngine.GetAgentName () + Language.GetString("endgame_failed_p2") + Language.GetString("endgame_retry_mission");
		}

		// Core values are reset after 1.4 seconds and the button returns after another 3.5
		// seconds, about 4.9 seconds in total.
		yield return new WaitForSeconds (1.4f);
		Core.RestartGameValues ();
		scene_to_go = "score";
		yield return new WaitForSeconds (3.5f);
		GameObject.Find("btn_continue").GetComponent<Button> ().enabled = enabled;
		GameObject.Find("txt_btn_continue").GetComponent<Text>().text = Language.GetString("continue").ToUpper();
	}
}
