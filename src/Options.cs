using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Options : MonoBehaviour {
	public Image easterEgg;
	private bool sound_enabled;

	/// <summary>
	/// Init the scene.
	/// </summary>
	void Start () {
		if(!PlayerPrefs.HasKey("sounds")){
			PlayerPrefs.SetInt("sounds", 1);
			this.sound_enabled = true;
		} else {
			// Only 1 counts as on; any other stored value shows as off.
			this.sound_enabled = PlayerPrefs.GetInt("sounds") == 1;
		}

		TranslateScene ();
	}

	private void TranslateScene(){
		GameObject.Find ("txt_translation_thanks").GetComponent<Text> ().text = Language.GetString ("translation_thanks");
		GameObject.Find ("txt_app_version").GetComponent<Text> ().text = "SANDIEGO INC. v1.8 (Watson)";
		GameObject.Find ("txt_follow_us").GetComponent<Text> ().text = Language.GetString ("follow_us");
		GameObject.Find ("txt_delete_agent").GetComponent<Text> ().text = Language.GetString ("option_delete_profile").ToUpper ();
		GameObject.Find ("txt_restore_tutorial").GetComponent<Text> ().text = Language.GetString ("option_restore_tutorial").ToUpper ();
		GameObject.Find ("txt_language").GetComponent<Text> ().text = Language.GetString ("language").ToUpper () + ": " + Language.GetString ("current_language").ToUpper ();

		FillSoundButton ();
	}

	/// <summary>
	/// Fills the sound text in the sound button.
	/// </summary>
	private void FillSoundButton(){
		if (this.sound_enabled){
			GameObject.Find("txt_sounds").GetComponent<Text>().text = Language.GetString("option_sound_on").ToUpper();
		} else {
			GameObject.Find("txt_sounds").GetComponent<Text>().text = Language.GetString("option_sound_off").ToUpper();
		}
	}

	/// <summary>
	/// Event fired to enable/disable the sounds.
	/// </summary>
	public void EnableDisableSounds(){
		if(this.sound_enabled){
			this.sound_enabled = false;
			PlayerPrefs.SetInt("sounds", 0);
		} else {
			this.sound_enabled = true;
			PlayerPrefs.SetInt("sounds", 1);
		}

		FillSoundButton();
	}

	/// <summary>
	/// Event fired to delete the agent profile.
	/// </summary>
	public void DeleteAgentProfile(){
		//the button says "ARE YOU SURE?"?
		if (string.Compare(GameObject.Find("txt_delete_agent").GetComponent<Text>().text, Language.GetString("option_delete_profile").ToUpper()) == 0) {
			GameObject.Find("txt_delete_agent").GetComponent<Text>().text = Language.GetString("option_confirmation").ToUpper();
		} else {
			//delete all properties
			SaveDataEngine.ResetAgentProfile();

			GameObject.Find("txt_delete_agent").GetComponent<Text>().text = Language.GetString("done").ToUpper();
			GameObject.Find("btn_delete_agent").GetComponent<Button>().interactable = false;
		}
	}

	public void RestoreTutorial(){
		// Writes only when the key exists; a missing key is left untouched.
		if (PlayerPrefs.HasKey ("tutorial_done")) {
			PlayerPrefs.SetInt ("tutorial_done", 0);
		}

		GameObject.Find ("txt_restore_tutorial").GetComponent<Text> ().text = Language.GetString ("done").ToUpper ();
		GameObject.Find ("btn_restore_tutorial").GetComponent<Button> ().interactable = false;
	}

	/// <summary>
	/// Event fired to change the language.
	/// </summary>
	public void ChangeLanguage(){
		this.easterEgg.gameObject.SetActive (false);
		
		// Cycles English → Spanish → Portuguese → Chinese → English; any other language leaves the
		// saved value unchanged.
		switch (Language.currentLanguage) {
		case "English": SaveDataEngine.SetLanguage (StaticCommon.LanguageToString(SystemLanguage.Spanish)); break;
		case "Spanish": SaveDataEngine.SetLanguage (StaticCommon.LanguageToString(SystemLanguage.Portuguese)); break;
		case "Portuguese": SaveDataEngine.SetLanguage (StaticCommon.LanguageToString(SystemLanguage.Chinese)); break;
		case "Chinese": SaveDataEngine.SetLanguage (StaticCommon.LanguageToString(SystemLanguage.English)); break;
		}

		Language.SetLanguage (SaveDataEngine.GetLanguage ());

		TranslateScene ();
	}

	/// <summary>
	/// Event fired to go back in the game.
	/// </summary>
	public void Back(){
		SceneManager.LoadScene ("main_menu");
	}

	/// <summary>
	/// Event fired to show the easter egg.
	/// </summary>
	public void ShowEasterEgg(){
		if (Language.currentLanguage == "Chinese") {
			this.easterEgg.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Event fired to follow us in facebook.
	/// </summary>
	public void FollowUsFacebook(){
		Application.OpenURL ("https://www.facebook.com/examplestudio/");
	}

	/// <summary>
	/// Event fired to follow us in twitter.
	/// </summary>
	public void FollowUsTwitter(){
		Application.OpenURL ("https://twitter.com/examplestudio");
	}
}
