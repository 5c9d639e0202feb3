/*
 * Builds the suspect list screen from Core.mision_retrieved.suspects, one row per suspect, with
 * each row's texts taken from the Language table. Rows are made by cloning one template Image.
 * Buttons switch to the mission data or game scenes after a short coroutine delay, and only the
 * way back to the game plays a click sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SuspectsData : MonoBehaviour
{
    void Start()
    {
        GameObject.Find("txt_scene_title").GetComponent<Text>().text = Language.GetString("suspect_data_title");
        GameObject.Find("btn_mission_data").GetComponentInChildren<Text>().text = Language.GetString("mission_data_title").ToUpper();

        var image = GameObject.Find("Image").GetComponent<Image>();
        foreach (Core.suspect suspect in Core.mision_retrieved.suspects)
        {
            Text[] objects;
            // The first suspect fills the template row itself, and each later suspect gets a clone
            // added under the same layout group, so three suspects give three rows.
            if (suspect == Core.mision_retrieved.suspects[0])
            {
                objects = image.GetComponentsInChildren<Text>();
            }
            else
            {
                Image instance = Instantiate(image, image.GetComponentInParent<VerticalLayoutGroup>().transform);
                objects = instance.GetComponentsInChildren<Text>();
            }
            
            // A row needs two Text children, the first for the full name and the second for the
            // attributes; a row with fewer is left unfilled.
            if (objects.Length > 1)
            {
                objects[0].text = suspect.name + " " + suspect.surname;
                objects[1].text = Language.GetString("gender") + ": " + suspect.genre + "\n" +
                    Language.GetString("hair") + ": " + suspect.hair + "\n" +
                    Language.GetString("eyes") + ": " + suspect.eye_color + "\n" +
                    Language.GetString("writer") + ": " + suspect.favorite_writer + "\n" +
                    Language.GetString("painter") + ": " + suspect.favorite_painter;
            }
        }
    }

    void CheckSound(AudioSource streamtoplay)
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so sounds stay off until the "sounds"
        // preference is set to a nonzero value.
        if (PlayerPrefs.GetInt("sounds") != 0)
            streamtoplay.Play();
    }

    public void GoToMissionData()
    {
        StartCoroutine(SceneWaitForMissionData());
    }

    public void Back()
    {
        StartCoroutine(SceneWaitForGame());
    }

    IEnumerator SceneWaitForMissionData()
    {
        // The 0.09 second wait delays the scene switch so the button's press is seen before the
        // scene is replaced.
        yield return new WaitForSeconds(0.09f);
        SceneManager.LoadScene("mission_data");
    }

    IEnumerator SceneWaitForGame()
    {
        // The click sound comes from the first AudioSource on the "Sounds" object and is started
        // before the wait.
        CheckSound(GameObject.Find("Sounds").GetComponents<AudioSource>()[0]);
        yield return new WaitForSeconds(0.09f);
        SceneManager.LoadScene("game");
    }
}
