/*
 * Runs a two-mode screen that talks to a clue server with form POSTs: in send mode the player
 * submits a clue with a country and language, and in vote mode the screen fetches one clue and
 * posts a like, dislike or don't-know vote. Every request goes to the primary address and repeats
 * the same form on the secondary one when the first reports an error. Start loads the country list
 * into the dropdown and into a name-to-id map, which SendClue later needs to turn the chosen name
 * into an id. Server replies are JSON parsed with JsonUtility into the nested serializable
 * classes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class SendClues : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// SwitchMode toggles between these; DoneButton reads the mode to pick the panel to return to.
    /// </summary>
    private enum SceneMode
    {
        SendClue, VoteClue
    }

    /// <summary>
    /// Field names must match the JSON keys in server replies, since JsonUtility maps fields by
    /// name.
    /// </summary>
    [Serializable]
    public class Countries
    {
        public List<Country> countries;
    }

    [Serializable]
    public class Country
    {
        public int id;
        public string name;
    }

    [Serializable]
    public class Result
    {
        public bool correct;
    }

    [Serializable]
    public class Clue
    {
        /// <summary>
        /// False means the server had no clue to offer; the vote buttons are then disabled.
        /// </summary>
        public bool least_one;
        public string clue;
        public string country;
        public int id;
    }

    /// <summary>
    /// has_name false tells the client to store the returned user id.
    /// </summary>
    [Serializable]
    public class VoteClueResult
    {
        public bool has_name;
        public string user;
    }

    public string MainMenuScene;
    public Text SwitchButton;
    public Text ResultText;
    public Text ClueText, ClueToVoteText;
    public Text GusteauText;
    public Button NoButton, DontKnowButton, YesButton;
    public Button SwitchModeButton;
    public InputField ClueTextInputField;
    public GameObject PanelSendClue, PanelVoteClue, PanelDone;

    SceneMode mode;

    Countries countriesList;
    Result result;
    Clue clue;
    VoteClueResult voteClueResult;

    /// <summary>
    /// Filled by GetCountries; until that succeeds only the empty dropdown entry exists and no clue
    /// can be sent.
    /// </summary>
    Dictionary<string, int> countriesDic = new Dictionary<string, int>();
    Dropdown dropCountry, dropLanguage;

    InputField inputClue;

    string url = StaticCommon.url_send_clue;
    string urlSecondary = StaticCommon.url_send_clue_secondary;

    #endregion Fields

    #region Methods

    void Start()
    {
        mode = SceneMode.SendClue;

        dropCountry = GameObject.Find("dropdown_country").GetComponent<Dropdown>();
        dropLanguage = GameObject.Find("dropdown_language").GetComponent<Dropdown>();
        inputClue = GameObject.Find("input_clue").GetComponent<InputField>();

        GusteauText.text = Language.GetString("send_clue_gusteau");
        SwitchButton.text = Language.GetString("send_clue_vote").ToUpper();

        GameObject.Find("placeholder_clue").GetComponent<Text>().text = Language.GetString("send_clue_text_tip");
        GameObject.Find("txt_dropdown_country_title").GetComponent<Text>().text = Language.GetString("country");
        GameObject.Find("txt_dropdown_language_title").GetComponent<Text>().text = Language.GetString("language");
        GameObject.Find("txt_send_clue").GetComponent<Text>().text = Language.GetString("send").ToUpper();
        GameObject.Find("txt_like").GetComponent<Text>().text = Language.GetString("like").ToUpper();
        GameObject.Find("txt_dislike").GetComponent<Text>().text = Language.GetString("dislike").ToUpper();
        GameObject.Find("txt_dont_know").GetComponent<Text>().text = Language.GetString("dont_know").ToUpper();
        GameObject.Find("txt_done_ok").GetComponent<Text>().text = Language.GetString("send_clue_done").ToUpper();

        // Index 0 is an empty entry, so an untouched dropdown yields no language and SendClue
        // sends nothing; indexes 1 to 4 match the switch in SendClue.
        dropLanguage.ClearOptions();
        dropLanguage.options.Add(new Dropdown.OptionData(string.Empty));
        dropLanguage.options.Add(new Dropdown.OptionData(Language.GetString("english")));
        dropLanguage.options.Add(new Dropdown.OptionData(Language.GetString("spanish")));
        dropLanguage.options.Add(new Dropdown.OptionData(Language.GetString("portuguese")));
        dropLanguage.options.Add(new Dropdown.OptionData(Language.GetString("other")));

        dropCountry.ClearOptions();
        // Country options start with the same empty entry, and server countries are appended after
        // it.
        dropCountry.options.Add(new Dropdown.OptionData(string.Empty));

        PanelDone.SetActive(false);
        PanelVoteClue.SetActive(false);
        StartCoroutine(GetCountries());
    }

    void EnableVoteButtons(bool activate)
    {
        if (activate)
        {
            NoButton.interactable = true;
            YesButton.interactable = true;
            DontKnowButton.interactable = true;
        }
        else
        {
            NoButton.interactable = false;
            YesButton.interactable = false;
            DontKnowButton.interactable = false;
        }
    }

    #region Buttons

    public void Back()
    {
        SceneManager.LoadScene(MainMenuScene);
    }

    /// <summary>
    /// Entering vote mode shows a loading text and starts a clue fetch; leaving it only swaps
    /// panels, keeping the typed clue.
    /// </summary>
    public void SwitchMode()
    {
        SwitchModeButton.interactable = false;
        if (mode == SceneMode.SendClue)
        {
            mode = SceneMode.VoteClue;
            GusteauText.text = Language.GetString("vote_clue_gusteau");
            SwitchButton.text = Language.GetString("send_clue_send").ToUpper();
            PanelDone.SetActive(false);
            PanelVoteClue.SetActive(true);
            ClueToVoteText.text = Language.GetString("loading").ToUpper();
            StartCoroutine(GetClue());
            ClueText.text = string.Empty;
            PanelSendClue.SetActive(false);
        }
        else if (mode == SceneMode.VoteClue)
        {
            mode = SceneMode.SendClue;
            GusteauText.text = Language.GetString("send_clue_gusteau");
            SwitchButton.text = Language.GetString("send_clue_vote").ToUpper();
            PanelDone.SetActive(false);
            PanelVoteClue.SetActive(false);
            PanelSendClue.SetActive(true);
        }
        SwitchModeButton.interactable = true;
    }

    /// <summary>
    /// After a sent clue the inputs are cleared for another one; after a vote the next clue is
    /// fetched at once.
    /// </summary>
    public void DoneButton()
    {
        PanelDone.SetActive(false);

        if (mode == SceneMode.SendClue)
        {
            PanelSendClue.SetActive(true);
            ClueTextInputField.text = string.Empty;
            ClueText.text = string.Empty;
        }
        else
        {
            PanelVoteClue.SetActive(true);
            ClueToVoteText.text = Language.GetString("loading").ToUpper();
            StartCoroutine(GetClue());
        }
    }

    /// <summary>
    /// Identifies the pressed button through the EventSystem's selected object: No sends -1, Yes
    /// sends 1, Don't know sends 0, and anything else also sends 0.
    /// </summary>
    public void VoteButton()
    {
        int vote = 0;

        if (EventSystem.current.currentSelectedGameObject.GetComponent<Button>() == NoButton)
            vote = -1;
        else if (EventSystem.current.currentSelectedGameObject.GetComponent<Button>() == YesButton)
            vote = 1;
        else if (EventSystem.current.currentSelectedGameObject.GetComponent<Button>() == DontKnowButton)
            vote = 0;

        StartCoroutine(VoteClue(vote));
    }

    /// <summary>
    /// The country is sent as its server id, so choosing a country whose id is 12 sends "12". The
    /// empty first entry is not in the map, stays empty and blocks sending, as do an empty clue or
    /// an unchosen language.
    /// </summary>
    public void SendClue()
    {
        string country = dropCountry.options[dropCountry.value].text;
        string language = string.Empty;

        switch (dropLanguage.value)
        {
            case 1:         // english
                language = "English";
                break;
            case 2:         // spanish
                language = "Spanish";
                break;
            case 3:         // portuguese
                language = "Portuguese";
                break;
            case 4:         // other
                language = "Other";
                break;
        }

        if (countriesDic.ContainsKey(country))
            country = countriesDic[country].ToString();

        if (!string.IsNullOrEmpty(inputClue.text) && !string.IsNullOrEmpty(country) && !string.IsNullOrEmpty(language))
        {
            StartCoroutine(SendClueAsync(inputClue.text, language, country));
        }
    }

    #endregion Buttons

    #region PHP

    /// <summary>
    /// The send panel is replaced by the done panel once the first request finishes, whatever the
    /// outcome.
    /// </summary>
    IEnumerator SendClueAsync(string clue, string language, string country)
    {
        bool showClueSend = true;

        WWWForm parameters = new WWWForm();
        parameters.AddField("clue", clue);
        parameters.AddField("language", language);
        parameters.AddField("country", country);

        WWW www = new WWW(url, parameters);
        yield return www;

        PanelSendClue.SetActive(false);
        PanelDone.SetActive(true);
        mode = SceneMode.SendClue;

        if (www.error != null)
        {
            www = new WWW(urlSecondary, parameters);
            yield return www;

            if (www.error != null)
            {
                ResultText.text = Language.GetString("connection_failed");
                showClueSend = false;
            }
        }

        // The server's correct flag picks between the sent and error messages; after two failed
        // requests the connection message stays instead.
        result = JsonUtility.FromJson<Result>(www.text);

        if (showClueSend)
        {
            if (result.correct)
            {
                ResultText.text = Language.GetString("send_clue_sent").ToUpper();
            }
            else
            {
                ResultText.text = Language.GetString("send_clue_error").ToUpper();
            }
        }
    }

    /// <summary>
    /// If both addresses fail, the coroutine ends quietly, leaving the country dropdown with only
    /// its empty entry.
    /// </summary>
    IEnumerator GetCountries()
    {
        WWWForm parameters = new WWWForm();
        parameters.AddField("getCountries", "");
        parameters.AddField("language", Language.currentLanguage);

        WWW www = new WWW(url, parameters);
        yield return www;

        if(www.error != null)
        {
            www = new WWW(urlSecondary, parameters);
            yield return www;

            if (www.error != null)
                yield break;
        }

        countriesList = JsonUtility.FromJson<Countries>(www.text);

        countriesDic = new Dictionary<string, int>();
        foreach (var c in countriesList.countries)
        {
            dropCountry.options.Add(new Dropdown.OptionData(c.name));
            // Dictionary.Add throws on a repeated name, which would stop the loop and leave the
            // remaining countries out.
            countriesDic.Add(c.name, c.id);
        }
    }

    /// <summary>
    /// Sends the stored user id, or "none" before one is assigned, together with the current
    /// language.
    /// </summary>
    IEnumerator GetClue()
    {
        WWWForm parameters = new WWWForm();
        parameters.AddField("getClue", "");
        parameters.AddField("language", Language.currentLanguage);

        if (PlayerPrefs.HasKey("userAssigned"))
        {
            parameters.AddField("user", PlayerPrefs.GetString("userAssigned"));
        }
        else
        {
            parameters.AddField("user", "none");
        }

        WWW www = new WWW(url, parameters);
        yield return www;

        if (www.error != null)
        {
            www = new WWW(urlSecondary, parameters);
            yield return www;

            if (www.error != null)
            {
                ClueToVoteText.text = Language.GetString("connection_failed");
                EnableVoteButtons(false);
                yield break;
            }
        }

        Debug.Log(www.text);
        // The parsed clue is kept in the field so that VoteClue can send its id.
        clue = JsonUtility.FromJson<Clue>(www.text);
        if (clue.least_one)
        {
            ClueToVoteText.text = Language.GetString("country") + ": " + clue.country + "\n\n" + clue.clue;
            EnableVoteButtons(true);
        }
        else
        {
            ClueToVoteText.text = Language.GetString("send_clue_no_clues").ToUpper();
            EnableVoteButtons(false);
        }
    }

    /// <summary>
    /// Posts the vote for the clue last fetched by GetClue, so it depends on a prior successful
    /// GetClue.
    /// </summary>
    IEnumerator VoteClue(int vote)
    {
        bool showClueVoted = true;

        WWWForm parameters = new WWWForm();
        parameters.AddField("voteClue", "");
        parameters.AddField("vote", vote);
        parameters.AddField("id", clue.id);

        if (PlayerPrefs.HasKey("userAssigned"))
        {
            parameters.AddField("user", PlayerPrefs.GetString("userAssigned"));
        }
        else
        {
            parameters.AddField("user", "none");
        }

        WWW www = new WWW(url, parameters);
        yield return www;

        if (www.error != null)
        {
            www = new WWW(urlSecondary, parameters);
            yield return www;

            if (www.error != null)
            {
                ResultText.text = Language.GetString("connection_failed");
                showClueVoted = false;
            }
        }

        // The reply is parsed only after a successful request.
        if (showClueVoted)
            voteClueResult = JsonUtility.FromJson<VoteClueResult>(www.text);

        // The first vote from a device without a user id stores the id the server returns, and
        // later GetClue and VoteClue calls send it.
        if (showClueVoted && !voteClueResult.has_name)
        {
            PlayerPrefs.SetString("userAssigned", voteClueResult.user);
        }

        PanelVoteClue.SetActive(false);
        PanelDone.SetActive(true);

        if (showClueVoted)
        {
            ResultText.text = Language.GetString("send_clue_voted");
        }
    }

    #endregion PHP

    #endregion Methods
}
