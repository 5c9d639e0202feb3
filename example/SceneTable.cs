/*
 * Builds each scene in code. Once Register has hooked SceneManager.sceneLoaded, every loaded scene
 * gets a new object named after it, carrying the script type that Scripts lists for that name.
 * Fill then sets the few values the scene would hold on Score, SendClues and Options. A scene name
 * missing from Scripts makes the dictionary lookup throw KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scenes the scripts load, each with its script and the values set on it in the scene.
/// </summary>
public static class SceneTable
{
    public static readonly Dictionary<string, Type> Scripts = new Dictionary<string, Type>
    {
        ["main_menu"] = typeof(MainMenu),
        ["connection"] = typeof(Connection),
        ["fax"] = typeof(Fax),
        ["interlude"] = typeof(Interlude),
        ["game"] = typeof(Core),
        ["search"] = typeof(Search),
        ["travel"] = typeof(Travel),
        ["warrant"] = typeof(Warrant),
        ["mission_data"] = typeof(MissionData),
        ["suspects_data"] = typeof(SuspectsData),
        ["end_game"] = typeof(EndGame),
        ["score"] = typeof(Score),
        ["profile"] = typeof(Profile),
        ["options"] = typeof(Options),
        ["send_clues"] = typeof(SendClues),
    };

    static bool registered;

    /// <summary>Fills each scene as it loads.</summary>
    public static void Register()
    {
        // The flag makes a second Register harmless; adding Fill twice would build two scripts for
        // every scene.
        if (!registered)
            SceneManager.sceneLoaded += Fill;
        registered = true;
    }

    static void Fill(Scene scene, LoadSceneMode mode)
    {
        var script = new GameObject(scene.name).AddComponent(Scripts[scene.name]);
        if (script is Score score)
            score.nextScene = "fax";
        if (script is SendClues sendClues)
        {
            sendClues.MainMenuScene = "main_menu";
            sendClues.ClueTextInputField = GameObject.Find("input_clue").GetComponent<InputField>();
        }
        if (script is Options options)
        {
            options.easterEgg.sprite = Resources.Load<Sprite>("easter_egg");
            options.easterEgg.gameObject.SetActive(false);
        }
    }
}
