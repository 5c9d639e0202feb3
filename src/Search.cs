/*
 * Drives the place-search screen for Core's current scenario: Start shows the city, country,
 * location image and three place buttons, and GetClue turns the pressed button into a clue and
 * witness for Core before returning to the "game" scene. The static counters here outlive the
 * scene, so the number of clues taken at the same place keeps raising the travel time charged
 * through Core.calculate_travel_time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Search : MonoBehaviour
{
	#region Fields

	Core.scenario current_scenario;

	/// <summary>
	/// Static, so these values carry across scene loads until other code resets them.
	/// </summary>
	public static int counter_last_round = 0,
		clues_revealed_same_place = 0;
	public static bool first_map_show_clue = false;

	#endregion Fields

	#region Methods

	void Start () {
		GameObject.Find ("txt_scene_title").GetComponent<Text> ().text = Language.GetString ("search_title");
		current_scenario = Core.current_scenario;

		Text cityTxt = GameObject.Find ("txt_city").GetComponent<Text> ();
		cityTxt.text = current_scenario.city + "\n" +
			current_scenario.country;

		SetLocationImage ();

		GameObject.Find ("txt_btn_1").GetComponent<Text> ().text = current_scenario.places[0];
		GameObject.Find ("txt_btn_2").GetComponent<Text> ().text = current_scenario.places[1];
		GameObject.Find ("txt_btn_3").GetComponent<Text> ().text = current_scenario.places[2];
	}

	void SetLocationImage ()
	{
		Image locationIcon = GameObject.Find ("image_location").GetComponent<Image> ();

		locationIcon.sprite = Resources.Load<Sprite> (Core.GetLocationImageName());
	}

	/// <summary>
	/// The first clue at a place sets a travel time of 2, the second 3, and the third and any later
	/// one 4.
	/// </summary>
	public void GetClue ()
	{
		switch (clues_revealed_same_place) {
		case 0:
			Core.calculate_travel_time = 2;
			break;
		case 1:
			Core.calculate_travel_time = 3;
			break;
		case 2:
			Core.calculate_travel_time = 4;
			break;
		default:
			Core.calculate_travel_time = 4;
			break;
		}

		clues_revealed_same_place++;

		var selectedBtn = EventSystem.current.currentSelectedGameObject;
		string selectedClue = string.Empty;
		string selectedPerson  = string.Empty;

		// Button names btn_1 to btn_3 select index 0 to 2 of the scenario's clues and people; any
		// other name leaves both strings empty.
		if (string.Compare (selectedBtn.name, "btn_1") == 0) {
			selectedClue = current_scenario.clues [0];
			selectedPerson = current_scenario.people [0];
		} else if (string.Compare (selectedBtn.name, "btn_2") == 0) {
			selectedClue = current_scenario.clues [1];
			selectedPerson = current_scenario.people [1];
		} else if (string.Compare (selectedBtn.name, "btn_3") == 0) {
			selectedClue = current_scenario.clues [2];
			selectedPerson = current_scenario.people [2];
		}

		if (Core.current_scenario.last_one == true) {
			counter_last_round++;
		}

		Core.SetSelectedCue (selectedClue, selectedPerson);

		Core.is_clueing = true;
		StartCoroutine (SceneWaitForGame ());
	}

	public void Back ()
	{
		StartCoroutine (SceneWaitForGame ());
	}

	/// <summary>
	/// Plays only when the saved "sounds" value is nonzero; a missing key reads as 0 and stays
	/// silent.
	/// </summary>
	private void CheckSound (AudioSource streamtoplay)
	{
		if (PlayerPrefs.GetInt ("sounds") != 0)
		{
			streamtoplay.Play ();
		}
	}

	IEnumerator SceneWaitForGame ()
	{
		CheckSound (GameObject.Find ("Sounds").GetComponents<AudioSource>() [0]);

		// The short delay lets the click sound start before the scene is replaced.
		yield return new WaitForSeconds (0.09f);
		SceneManager.LoadScene ("game");
	}

	#endregion Methods
}
