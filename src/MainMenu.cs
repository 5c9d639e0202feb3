/*
 * Sets up the main menu and routes to the other scenes. On start it picks the saved language, or
 * stores the system language on first run. It then applies the language, updates the saved profile
 * data and initialises ads. It also makes sure a "sounds" preference exists and fills the button
 * labels. Pressing Escape opens a confirmation box whose yes button quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {
	public MessageBox messageBox;

	/// <summary>
	/// Init the game title.
	/// </summary>
	private void Start(){
		//Set language
		//save language in the save data
		if (SaveDataEngine.GetLanguage () == string.Empty) {
			// Runs only when no language has been saved yet, so a later manual choice in options
			// is kept on every launch after that.
			SaveDataEngine.SetLanguage (StaticCommon.LanguageToString(Application.systemLanguage));
		}

		// The language must be set before any Language.GetString call below, or the labels would
		// be looked up in the wrong table.
		Language.SetLanguage (SaveDataEngine.GetLanguage ());

		//Refactor legacy agent rank
		SaveDataEngine.RefactorLegacyAgentRank();

		//Update app version in players
		SaveDataEngine.SetAppVersion ();

		AdEngine.Initialize();

		// A missing key is seeded with 1, so a first run counts as sound on for every scene that
		// checks this preference.
		if(PlayerPrefs.HasKey("sounds")){
			if(PlayerPrefs.GetInt ("sounds") == 0){
				GetComponent<AudioSource>().Stop();
			}
		} else {
			PlayerPrefs.SetInt("sounds", 1);
		}

		var subtextTitle = GameObject.Find ("txt_subtitle");
		subtextTitle.GetComponent<Text> ().text = Language.GetString("menu_subtitle").ToUpper();

		//link buttons text
		GameObject.Find("txt_btn_start").GetComponent<Text>().text = Language.GetString("enter").ToUpper();
		GameObject.Find("txt_btn_profile").GetComponent<Text>().text = Language.GetString("report_title").ToUpper();
		GameObject.Find("txt_btn_send_clue").GetComponent<Text>().text = Language.GetString("send_clue_send").ToUpper();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update(){
		if (Input.GetKeyDown(KeyCode.Escape)){
			// Each Escape press creates a separate box. Passing false to SetParent keeps its local
			// layout relative to this menu instead of its world position.
			var child = Instantiate (this.messageBox.gameObject);
			child.transform.SetParent(this.transform, false);
			child.GetComponent<MessageBox>().SetButtonYesRedColored ();
			child.GetComponent<MessageBox>().Show (Language.GetString ("game_quit_title").ToUpper(), Language.GetString ("game_quit_message"), Language.GetString ("game_quit_exit").ToUpper(), Language.GetString ("no").ToUpper());
			// Only the yes button is wired, so the no button leaves the application running.
			child.GetComponent<MessageBox>().OnButtonYesClicked += QuitMessageBoxActionYes;
		}
	}
	
	private void QuitMessageBoxActionYes(){
		Application.Quit ();
	}	
	
	/// <summary>
	/// Go to Connection scene.
	/// </summary>
	public void Play() {			
		SceneManager.LoadScene("connection");
	}
	
	/// <summary>
	/// Go to Options scene.
	/// </summary>
	public void Options() {
		SceneManager.LoadScene("options");
	}

	public void Rate(){
		Application.OpenURL ("market://details?id=com.examplestudio.sandiego");
	}

	public void GoToProfile(){
		SceneManager.LoadScene ("profile");
	}

	public void SendClues() {
		SceneManager.LoadScene("send_clues");
	}
}
