using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene, a fresh clock, empty PlayerPrefs and no finished case.</summary>
public abstract class Play
{
    protected Play()
    {
        SceneTable.Register();
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Language.SetLanguage("English");
        Fax.mision_finished = string.Empty;
        Fax.victory = false;
    }

    /// <summary>Loads the scene through the scene table and runs its Start.</summary>
    protected static T Load<T>(string scene) where T : MonoBehaviour
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
        Engine.Frame();
        return GameObject.Find(scene).GetComponent<T>();
    }

    protected static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    protected static bool Interactable(string name) => GameObject.Find(name).GetComponent<Button>().interactable;

    protected static bool[] GameButtons => new[] { "btn_1", "btn_2", "btn_3", "btn_4" }.Select(Interactable).ToArray();

    /// <summary>Clicks a place in the search scene, as its button does.</summary>
    protected static void SearchAt(string button)
    {
        var search = Load<Search>("search");
        Select(button);
        search.GetClue();
        Engine.RunUntilIdle();
    }

    protected static void Select(string name) => UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(GameObject.Find(name));

    protected static string Scene => SceneManager.GetActiveScene().name;

    static string server;

    /// <summary>The server stand-in, started once on a free loopback port.</summary>
    protected static string Server => server ??= "http://127.0.0.1:" + new GameServer(GameServer.DefaultCase).Start(0);

    /// <summary>The server stand-in's case, as Connection starts it.</summary>
    protected static Core.mision NewCase(bool tutorialDone = true)
    {
        if (tutorialDone)
            PlayerPrefs.SetInt("tutorial_done", 1);
        Core.mision_retrieved = JsonUtility.FromJson<Core.mision>(GameServer.DefaultCase);
        Core.RestartGameValues();
        Core.current_scenario = Core.mision_retrieved.scenarios[0].scenario;
        Core.minTravelTime = 2;
        Core.timeSpent = 0;
        Core.warrantOptionsUsed = 0;
        return Core.mision_retrieved;
    }
}
