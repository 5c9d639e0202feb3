using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Fax screen: types a message one character at a time, then shows the buttons that fit the
/// situation.
/// </summary>
public class Fax : MonoBehaviour {
	enum ButtonsToShow {
		Continue,
		CountinueAndNo
	}

	private GameObject btn_no;
	private GameObject btn_continue;
	private Button btn_skip;
	private Text txt_object;
	private bool must_skip_animation;
	private string scene_to_load;
	private ButtonsToShow buttonsToShow;
	public static string story;
	public static bool victory;
	public static string mision_finished = string.Empty;

	/// <summary>
	/// Init the faks scene.
	/// </summary>
	void Start(){
		if (PlayerPrefs.GetInt ("sounds") == 0){
			GetComponent<AudioSource>().Stop ();
		}

		txt_object = GameObject.Find ("txt_fax").GetComponent<Text>();
		story = string.Empty;
		must_skip_animation = false;
		
		//link buttons text
		GameObject.Find("txt_btn_skip").GetComponent<Text>().text = Language.GetString ("skip").ToUpper();
		GameObject.Find("txt_btn_no").GetComponent<Text>().text = Language.GetString ("no").ToUpper();		

		// An empty mision_finished means a new case is starting; text in it means EndGame has just
		// finished a case.
		if (string.Compare (mision_finished, string.Empty) == 0) {
			//nada, mision empezando, SCORE fue lo ultimo en mostrarse
			buttonsToShow = ButtonsToShow.Continue;
			//link buttons text
			GameObject.Find ("txt_btn_continue").GetComponent<Text> ().text = Language.GetString ("continue").ToUpper ();

			SetTextToWrite (Language.GetString ("fax_case_received_p1").ToUpper () + Core.mision_retrieved.initial_speech + Language.GetString ("fax_case_received_p2") + Language.GetDayName (Core.final_date) + ", " + StaticCommon.GetTimeFormatted (Core.final_date) + Language.GetString ("fax_case_received_p3") + "\n");
			scene_to_load = "interlude";
		} else {
			//se acabo la mision y mostrar score
			buttonsToShow = ButtonsToShow.CountinueAndNo;
			
			if (!victory) {
				//link buttons text
				GameObject.Find ("txt_btn_continue").GetComponent<Text> ().text = Language.GetString ("retry").ToUpper ();
				
				SetTextToWrite (Language.GetString ("fax_case_failed").ToUpper () + mision_finished);
				// A defeat goes back to this same scene to retry, and Next shows an interstitial
				// ad on that path.
				scene_to_load = "fax";
			} else {
				//link buttons text
				GameObject.Find ("txt_btn_continue").GetComponent<Text> ().text = Language.GetString ("new_mission").ToUpper ();
				
				SetTextToWrite (Language.GetString ("fax_case_completed").ToUpper () + mision_finished);
				scene_to_load = "connection";
			}

			// Clearing these stops the result from showing again the next time this scene loads.
			mision_finished = string.Empty;
			victory = false;
		}

		// Find must run before SetActive(false), because GameObject.Find does not return inactive
		// objects.
		btn_continue = GameObject.Find("btn_continue");
		btn_continue.SetActive(false);
		btn_no = GameObject.Find("btn_no");
		btn_no.SetActive(false);
		btn_skip = GameObject.Find("btn_skip").GetComponent<Button>();
	}

	/// <summary>
	/// Set a text to write in effect
	/// </summary>
	/// <param name="textToWrite">Text to write.</param>
	private void SetTextToWrite(string textToWrite)
	{
		story = textToWrite;
		txt_object.text = string.Empty;
		// Started by name so it can also be stopped by name.
		StartCoroutine("PlayText");
	}
	
	/// <summary>
	/// Plays the text int the animation.
	/// </summary>
	/// <returns>The text.</returns>
	IEnumerator PlayText () {
		// The typing delay is 0.03 s per character; a 200-character message takes about 6 s unless
		// skipped.
		foreach (char c in story) {
			txt_object.text += c;
			// The skip check comes after the append, so the full text replaces the partial text at
			// most one step later.
			if(must_skip_animation){
				txt_object.text = story;
				break;
			}
			
			yield return new WaitForSeconds(0.03F);
		}
		
		GetComponent<AudioSource>().Stop ();
		
		btn_skip.gameObject.SetActive(false);
		
		if(buttonsToShow == ButtonsToShow.Continue){
			btn_continue.gameObject.SetActive(true);
		} else {
			btn_continue.gameObject.SetActive(true);
			btn_no.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Event fired to continue.
	/// </summary>
	public void Next(){
		if (scene_to_load == "fax") {
			AdEngine.LoadInterstitialAd();
		}
		SceneManager.LoadScene(scene_to_load);
	}
	
	/// <summary>
	/// Event fired to abort.
	/// </summary>
	public void GoMainMenu(){
		SceneManager.LoadScene("main_menu");
	}

	/// <summary>
	/// Event fired to skip the fax animation.
	/// </summary>
	public void Skip(){
		// Disabled so a second tap is ignored once skipping is under way.
		btn_skip.interactable = false;
		must_skip_animation = true;
	}
}
