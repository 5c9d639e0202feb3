/*
 * Lists the current scenario's destinations on up to four buttons and places the way back, if any,
 * on the first button. Choosing a button hands its label to Core.SetTravelDestination, resets the
 * per-place clue counter and returns to the game scene. Destinations other than the way back go
 * onto randomly picked buttons, so their order changes from visit to visit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class Travel : MonoBehaviour
{
    /// <summary>
    /// There are only four slots. Buttons beyond the needed count are hidden from the end, so btn_1
    /// stays available for the way back.
    /// </summary>
    Button btn_1;
    Button btn_2;
    Button btn_3;
    Button btn_4;
    Image image_travel_back;

    Core.scenario current_scenario;

    void Start()
    {
        GameObject.Find("txt_scene_title").GetComponent<Text>().text = Language.GetString("travel_title");
        btn_1 = GameObject.Find("btn_1").GetComponent<Button>();
        btn_2 = GameObject.Find("btn_2").GetComponent<Button>();
        btn_3 = GameObject.Find("btn_3").GetComponent<Button>();
        btn_4 = GameObject.Find("btn_4").GetComponent<Button>();
        image_travel_back = GameObject.Find("image_travel_back").GetComponent<Image>();

        // Cached once in Start, so later changes to Core.current_scenario are not seen by this
        // screen.
        current_scenario = Core.current_scenario;

        Text city = GameObject.Find("txt_city").GetComponent<Text>();
        city.text = current_scenario.city + "\n" + current_scenario.country;

        SetLocationImage();
        FillDestinationButtons();
    }

    void SetLocationImage()
    {
        var image = GameObject.Find("image_location").GetComponent<Image>();
        image.sprite = Resources.Load<Sprite>(Core.GetLocationImageName());
    }

    public void FillDestinationButtons()
    {
        List<Button> btns = new List<Button>() { btn_1, btn_2, btn_3, btn_4 };

        int num_btns_available = current_scenario.travel.Length;

        // In the last scenario no travel entries are offered, so at most the way back is shown.
        if (current_scenario.last_one == true)
            num_btns_available = 0;

        // The way back adds a button only if it is not already among the travel entries shown (the
        // last scenario shows none), and never beyond the four buttons.
        if (current_scenario.previous_country != string.Empty && num_btns_available < btns.Count)
        {
            // is_in_places stays true only when previous_country is absent from travel. Example:
            // travel {A,B,C} with previous B keeps 3 buttons, while previous D gives 4.
            bool is_in_places = true;
            for (int i = 0; i < current_scenario.travel.Length; i++)
            {
                if (current_scenario.travel[i] == current_scenario.previous_country)
                {
                    is_in_places = false;
                    break;
                }
            }

            if (is_in_places == true || current_scenario.last_one == true)
                num_btns_available++;
        }

        // Example: 3 needed leaves btn_1 to btn_3 and hides btn_4. Hidden buttons also lose their
        // label and are disabled.
        while (btns.Count > num_btns_available)
        {
            Button btn = btns[btns.Count - 1];
            btn.GetComponentInChildren<Text>().text = string.Empty;
            btn.enabled = false;
            btn.gameObject.SetActive(false);
            btns.Remove(btn);
        }

        if (current_scenario.previous_country != string.Empty)
        {
            // The way back always takes the first remaining button. If travel holds four entries
            // other than previous_country, only three of those entries fit after it, and the rest
            // are dropped by the btns.Count check below.
            Button btn = btns[0];
            btn.GetComponentInChildren<Text>().text = current_scenario.previous_country;
            btns.Remove(btn);

            image_travel_back.enabled = true;
        }
        else
        {
            image_travel_back.enabled = false;
        }


        if (current_scenario.last_one == false)
        {
            foreach (string travel_item in current_scenario.travel)
            {
                // previous_country is skipped here because it already sits on the first button.
                // Each entry then takes a random free button.
                if (btns.Count > 0 && travel_item != current_scenario.previous_country)
                {
                    Button btn_random = btns[UnityEngine.Random.Range(0, btns.Count)];
                    btn_random.GetComponentInChildren<Text>().text = travel_item;
                    btns.Remove(btn_random);
                }
            }
        }
    }

    public void SelectDestination()
    {
        // The destination is read from the clicked button's label, so labels must be exactly the
        // names Core expects. Picking the way-back label sets comesFromSameCountry.
        string countryChosen = EventSystem.current.currentSelectedGameObject.GetComponentInChildren<Text>().text;
        bool comesFromSameCountry = countryChosen == current_scenario.previous_country;

        Core.SetTravelDestination(countryChosen, comesFromSameCountry);
        // Clue counting starts again for the new place.
        Search.clues_revealed_same_place = 0;
        Core.is_traveling = true;

        StartCoroutine(SceneWaitForGame());
    }

    public void Back()
    {
        StartCoroutine(SceneWaitForGame());
    }

    void CheckSound(AudioSource streamtoplay)
    {
        if (PlayerPrefs.GetInt("sounds") != 0)
            streamtoplay.Play();
    }

    IEnumerator SceneWaitForGame()
    {
        CheckSound(GameObject.Find("Sounds").GetComponents<AudioSource>()[0]);
        yield return new WaitForSeconds(0.09f);
        SceneManager.LoadScene("game");
    }
}
