using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Manage the mission data to be showed in the scene.
/// </summary>
public class MissionData : MonoBehaviour {
	public MessageBox messageBox;

	/// <summary>
	/// Init the mission data scene.
	/// </summary>
	void Start(){
		var txt_mission = GameObject.Find ("txt_message").GetComponent<Text>();
		
		// Fax.story is null only if the Fax scene never ran; in that case this shows a fixed
		// English brief after setting the language from the device.
		if(Fax.story != null){
			txt_mission.text = Fax.story;
		} else {
			Language.SetLanguage (StaticCommon.LanguageToString(Application.systemLanguage));
			txt_mission.text = "- CASE RECEIVED -\n\n" + 
			"Hello again agent.\n\n" + 
			"Your rank is big boss.\n\n" + 
			"A national treasure has been stolen in Spain.\n\n" + 
			"The suspect is a man who has take away a DaVinci painting.\n\n" + 
			"You must follow the suspect to his base and arrest him before Sunday at 5:00 pm.\n";
		}

		//link texts
		GameObject.Find("txt_scene_title").GetComponent<Text>().text = Language.GetString("mission_data_title");
		GameObject.Find("btn_suspects_data").GetComponentInChildren<Text>().text = Language.GetString("suspect_data_title").ToUpper();
		GameObject.Find("txt_btn_quit").GetComponent<Text>().text = Language.GetString ("mission_quit_title").ToUpper();
	}

	/// <summary>
	/// Check if we must play the sounds.
	/// </summary>
	/// <param name="streamtoplay">Streamtoplay.</param>
	private void CheckSound(AudioSource streamtoplay){
		//check if we must play the sounds		
		if (PlayerPrefs.GetInt("sounds") != 0){
			streamtoplay.Play ();
		}
	}

	/// <summary>
	/// Event fired to go to suspects data.
	/// </summary>
	public void GoToSuspectsData() {
		StartCoroutine(SceneWaitForSuspectsData());
	}

	/// <summary>
	/// Event fired to continue the game.
	/// </summary>
	public void Back() {
		StartCoroutine (SceneWaitForGame());
	}

	/// <summary>
	/// Event fired to quit the game.
	/// </summary>
	public void ButtonQuit() {
		var child = Instantiate (this.messageBox.gameObject);
		child.transform.SetParent(this.transform, false);
		child.GetComponent<MessageBox>().SetButtonYesRedColored ();
		child.GetComponent<MessageBox>().Show (Language.GetString ("mission_quit_title").ToUpper(), Language.GetString ("mission_quit_message"), Language.GetString ("mission_quit_abort").ToUpper(), Language.GetString ("no").ToUpper());
		child.GetComponent<MessageBox>().OnButtonYesClicked += QuitMessageBoxActionYes;
	}
	
	/// <summary>
	/// Values are reset before the menu loads, so the abandoned case is not picked up later.
	/// </summary>
	private void QuitMessageBoxActionYes(){
		Core.RestartGameValues ();
		Core.timeSpent = 0;
		Core.warrantOptionsUsed = 0;
		Core.minTravelTime = 2;
		SceneManager.LoadScene ("main_menu");
	}

	/// <summary>
	/// Go to Suspects Data Scene.
	/// </summary>
	IEnumerator SceneWaitForSuspectsData() {
		// The 0.09 s delay lets a button sound or press feedback start before the scene switch.
		yield return new WaitForSeconds(0.09f);
		SceneManager.LoadScene("suspects_data");
	}

	/// <summary>
	/// Go to game scene.
	/// </summary>
	IEnumerator SceneWaitForGame() {
		CheckSound (GameObject.Find("Sounds").GetComponents<AudioSource>()[0]);
		yield return new WaitForSeconds(0.09f);
		SceneManager.LoadScene("game");
	}
}
