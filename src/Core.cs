/*
 * Runs the main case screen of a chase game. It fetches a case as JSON and keeps all game state in
 * static fields, which keep their values when the scene is loaded again. Start caches the UI
 * objects. On first launch it requests a case through DebugConnection; on any later load it calls
 * PerformSceneChanges, which sets up a new case once and then shows one of four views: game over,
 * arrival, clue or warrant result. SetSelectedCue and SetTravelDestination record a player choice
 * in that shared state, and the next PerformSceneChanges acts on it. Coroutines play animations
 * and advance the clock, locking the four action buttons through SetGameButtonsStatus, while a
 * tutorial state machine steps through its messages until the player finishes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Attached to a scene object, so Unity calls Start when the scene loads. Instance fields hold UI
/// references for this load only, while the static fields outlive the scene and carry the running
/// case between loads.
/// </summary>
public class Core : MonoBehaviour
{
    /// <summary>
    /// Serializable so JsonUtility can fill it; holds a plain array of clue strings.
    /// </summary>
    [Serializable]
    public class clues
    {
        public string[] clue;
    }
    /// <summary>
    /// One suspect as read from the case JSON. GetOrderForSuspect matches genre, hair, eye_color,
    /// favorite_writer and favorite_painter against the Warrant selections, and a suspect's full
    /// name is name, a space, then surname.
    /// </summary>
    [Serializable]
    public class suspect
    {
        public string genre;
        public string name;
        public string surname;
        public string hair;
        public string eye_color;
        public string favorite_writer;
        public string favorite_painter;
    }
    /// <summary>
    /// One stop on the case route. The mission list and current_scenario refer to the same object,
    /// so a change made through one of them (correct_way, previous_country) is seen through the
    /// other.
    /// </summary>
    [Serializable]
    public class scenario
    {
        public string initial_speech;
        public string country;
        /// <summary>
        /// Zone number passed to CalculateTravelTime; only values 1 to 6 have entries in its table,
        /// and any other value gives zero hours.
        /// </summary>
        public int country_zone;
        public string city;
        public string[] places;
        public string[] clues;
        public string[] travel;
        /// <summary>
        /// Written by SetTravelDestination with the country the player left, except on a trip back.
        /// </summary>
        public string previous_country;
        /// <summary>
        /// Read by PerformSceneChanges to sum the route. It is cleared on the first scenario when a
        /// case starts, and cleared again once ShowClueMessage starts the correct-way animation, so
        /// that animation starts at most once per scenario object.
        /// </summary>
        public bool correct_way;
        /// <summary>
        /// Marks the final stop; ShowClueMessage combines it with Search.counter_last_round to
        /// choose the close-by branch or the ending branch.
        /// </summary>
        public bool last_one;
        public string[] people;
    }
    /// <summary>
    /// Wrapper matching a JSON shape in which each list element is an object holding a scenario
    /// key.
    /// </summary>
    [Serializable]
    public class scenarios
    {
        public scenario scenario;
    }
    /// <summary>
    /// Per-trait string arrays read from the case JSON.
    /// </summary>
    [Serializable]
    public class suspects_all_data
    {
        public string[] genre;
        public string[] eye_color;
        public string[] hair_color;
        public string[] favorite_painter;
        public string[] favorite_writer;
    }
    /// <summary>
    /// Root object that DebugConnection builds from the server reply. Field names must equal the
    /// JSON keys for JsonUtility to fill them; a missing key leaves its field at the default.
    /// </summary>
    [Serializable]
    public class mision
    {
        public string initial_speech;
        /// <summary>
        /// The culprit; ShowSuspectFoundAnimation compares its name and surname with order_for.
        /// </summary>
        public suspect suspect;
        /// <summary>
        /// Every candidate; GetOrderForSuspect filters a copy of this list by the warrant traits.
        /// </summary>
        public List<suspect> suspects;
        public List<string> suspect_clues;
        public suspects_all_data suspects_all_data;
        public List<scenarios> scenarios;//array name same as JSON file
    }
    //Scene status
    public enum scene_status{
        location_description, //First scene;
        clue_description //Second scene;
    }
    /// <summary>
    /// Requests understood by SetGameButtonsStatus. all_blocked_temporarily and all_restored form a
    /// nested lock and unlock pair; the other values set the four buttons directly, and the two
    /// only_ values serve the tutorial.
    /// </summary>
    private enum game_buttons_status
    {
        all_blocked,
        all_enabled,
        all_blocked_temporarily,
        all_restored,
        only_search_enabled,
        only_search_travel_enabled
    }
    /// <summary>
    /// Tutorial steps in the order PerformTutorialProcess moves through them. The waiting_search
    /// and waiting_travel steps pause until SetSelectedCue or SetTravelDestination moves the state
    /// on.
    /// </summary>
    private enum tutorial_status
    {
        initial,
        search,
        waiting_search,
        travel,
        waiting_travel,
        wrong_way,
        suspect_clue,
        warrant,
        data,
        final,
        done
    }
    //Variables
    public static scenario current_scenario; //Browse and open scenarios
    /// <summary>
    /// Null until DebugConnection parses the reply; Start checks it together with game_started to
    /// tell a fresh launch from a return to this scene.
    /// </summary>
    public static mision mision_retrieved; //Browse all cases and open case
    public static int time_left = 146; //Time in hours -> 6 days and 2 hours
    /// <summary>
    /// Deadline, set to the RandomDay start plus time_left hours; PerformSceneChanges ends the game
    /// once start_date is later than it.
    /// </summary>
    public static DateTime final_date;
    /// <summary>
    /// The current in-game clock rather than the case start; AddHourAnimation moves it forward
    /// after each time cost.
    /// </summary>
    public static DateTime start_date;
    /// <summary>
    /// Set once PerformSceneChanges has set up the case, so later loads skip the setup block;
    /// RestartGameValues clears it.
    /// </summary>
    public static bool game_started;
    /// <summary>
    /// Set when the close-by animation branch runs on the last scenario.
    /// </summary>
    public static bool suspect_here_advise;
    /// <summary>
    /// Full name from the last warrant that matched exactly one suspect, otherwise empty; the
    /// ending compares it with the culprit's name.
    /// </summary>
    public static string order_for = string.Empty;
    /// <summary>
    /// Clue text and witness sprite name stored by SetSelectedCue and shown by ShowWitnessMessage.
    /// </summary>
    public static string selected_clue = string.Empty;
    public static string clue_witness = string.Empty;
    /// <summary>
    /// Starting value for the minimum route time that PerformSceneChanges builds on. Every way out
    /// of a case (score, defeat, abandon) sets it back to 2.
    /// </summary>
    public static int minTravelTime = 2;
    /// <summary>
    /// Hours still to animate on the next PerformSceneChanges; zero means the clock does not
    /// change. SetTravelDestination assigns it, CheckSleep adds to it, and AddHourAnimation resets
    /// it when it finishes.
    /// </summary>
    public static int calculate_travel_time;
    /// <summary>
    /// Used by CheckSleep and by AddHourAnimation when the clock would land between 00:00 and
    /// 08:59.
    /// </summary>
    private static int time_to_sleep = 9; // Add 9 hours when user sleeps
    /// <summary>
    /// warrantOptionsUsed counts the filled traits of each successful warrant; timeSpent sums the
    /// hours passed to AddHourAnimation, before any sleep hours are added.
    /// </summary>
    public static int warrantOptionsUsed, timeSpent;
    //Objects
    private GameObject btn_tutorial_skip, image_tutorial_inspector, image_tutorial_message;
    private GameObject suspect_correct_way, suspect_correct_way_2, suspect_close, image_message, plane, footstep1, footstep2;
    private Image image_witness, image_witness_message;
    private Text text_message, text_witness_message;
    //Sounds
    public AudioSource addhour_source;
    public AudioClip addhour_clip;
    //Game status
    private static tutorial_status current_tutorial_status = tutorial_status.done;
    /// <summary>
    /// Cached copy of the tutorial_done PlayerPrefs flag; read when a case starts and set to true
    /// when the done step completes.
    /// </summary>
    private static bool is_tutorial_done;
    /// <summary>
    /// These flags decide whether the one-off animations play. The clue coroutines play theirs only
    /// while is_clueing is set, and the travel animation starts only while is_traveling is set.
    /// Each coroutine clears its flag afterwards, so a later reload shows the plain message.
    /// </summary>
    public static bool is_clueing = true, is_traveling;
    /// <summary>
    /// current is the button state in force; next is the state to return to when a temporary block
    /// ends, or a request deferred while the block was on.
    /// </summary>
    private static game_buttons_status current_game_buttons_status = game_buttons_status.all_enabled;
    private static game_buttons_status next_game_buttons_status = game_buttons_status.all_enabled;
    /// <summary>
    /// Tells PerformSceneChanges whether to show the arrival text or the selected clue.
    /// SetSelectedCue switches it to clue_description; a trip or finished warrant processing
    /// switches it back.
    /// </summary>
    public static scene_status current_scene_status;
    /// <summary>
    /// Number of extra temporary blocks stacked on top of the first; each needs its own
    /// all_restored before the buttons come back.
    /// </summary>
    private static int game_buttons_temporary_blocked_count;
    //Methods
    void Start()
    {
        //Chargin objects
        btn_tutorial_skip = GameObject.Find("btn_tutorial_skip");
        // References are cached before the objects are deactivated below, because GameObject.Find
        // only finds active objects and could not locate them afterwards.
        image_tutorial_inspector = GameObject.Find("image_inspector");
        image_tutorial_message = GameObject.Find("image_tutorial");
        suspect_correct_way = GameObject.Find("img_suspect_correct_way");
        suspect_correct_way_2 = GameObject.Find("img_suspect_correct_way_2");
        suspect_close = GameObject.Find("img_suspect_close");
        plane = GameObject.Find("img_plane");
        footstep1 = GameObject.Find("footstep_1");
        footstep2 = GameObject.Find("footstep_2");
        image_message = GameObject.Find("image_message");
        text_message = GameObject.Find("txt_message").GetComponent<Text>();
        image_witness = GameObject.Find("image_witness").GetComponent<Image>();
        image_witness_message = GameObject.Find("image_witness_message").GetComponent<Image>();
        text_witness_message = GameObject.Find("txt_witness_message").GetComponent<Text>();
        // Button captions come from the localisation table, upper-cased.
        GameObject.Find("txt_btn_1").GetComponent<UnityEngine.UI.Text>().text = Language.GetString("search").ToUpper();
        GameObject.Find("txt_btn_2").GetComponent<UnityEngine.UI.Text>().text = Language.GetString("travel").ToUpper();
        GameObject.Find("txt_btn_3").GetComponent<UnityEngine.UI.Text>().text = Language.GetString("data").ToUpper();
        GameObject.Find("txt_btn_4").GetComponent<UnityEngine.UI.Text>().text = Language.GetString("warrant").ToUpper();
        GameObject.Find("txt_btn_tutorial_skip").GetComponent<UnityEngine.UI.Text>().text = Language.GetString("tutorial_skip").ToUpper();
        //Hidden by default
        ShowTutorialImages(false);
        suspect_correct_way.SetActive(false);
        suspect_correct_way_2.SetActive(false);
        suspect_close.SetActive(false);
        plane.SetActive(false);
        footstep1.SetActive(false);
        footstep2.SetActive(false);
        image_message.SetActive(false);
        image_witness.gameObject.SetActive(false);
        image_witness_message.gameObject.SetActive(false);
        //Initial scene
        if (!game_started && mision_retrieved == null)
        {
            // First launch: choose the language from the system setting, then fetch a case.
            // DebugConnection calls PerformSceneChanges when the reply arrives, so no case content
            // is shown before then.
            Language.SetLanguage(StaticCommon.LanguageToString(Application.systemLanguage));
            StartCoroutine(DebugConnection());
        }
        else{
            // Returning from another scene with a case in memory: rebuild the screen from the
            // static state.
            PerformSceneChanges();
        }
    }

    /// <summary>
    /// Runs on every load once a case exists. The first time (game_started false) it computes the
    /// route estimate, places the player at the first scenario and resets the button lock; after
    /// that it only renders. The view branches exclude each other: a passed deadline ends the game,
    /// a pending warrant comes before the clue view, and the arrival view needs no pending warrant.
    /// The clock and any pending time cost are handled next, and the tutorial step comes last.
    /// </summary>
    private void PerformSceneChanges()
    {
        if(!game_started)
        {
            // Route estimate: for each pair of consecutive scenarios that are both on the correct
            // way, add that leg's travel hours plus 2. Example: with minTravelTime at 2 and three
            // correct scenarios in zones 1, 2 and 4, the loop adds (3+2) and (4+2), and the fixed
            // 2 and 3 below bring the total to 2+11+5 = 18.
            for (int x = 0; x < mision_retrieved.scenarios.Count - 1; x++)
            {
                if (mision_retrieved.scenarios[x].scenario.correct_way && mision_retrieved.scenarios[x + 1].scenario.correct_way)
                {
                    minTravelTime += CalculateTravelTime(mision_retrieved.scenarios[x].scenario.country_zone, mision_retrieved.scenarios[x + 1].scenario.country_zone) + 2;
                }
            }
            minTravelTime += 2;
            minTravelTime += 3;
            Debug.Log("Min time to travel: " + minTravelTime);
            current_scenario = mision_retrieved.scenarios[0].scenario;
            // Clearing correct_way changes the shared first scenario object, so it must come after
            // the loop above, which still counts it. It also keeps the starting city from showing
            // the correct-way animation.
            current_scenario.correct_way = false;
            Search.first_map_show_clue = true;
            current_scene_status = scene_status.location_description;
            current_game_buttons_status = game_buttons_status.all_enabled;
            next_game_buttons_status = game_buttons_status.all_enabled;
            // Resets the lock bookkeeping for the new case; a leftover count would otherwise
            // absorb all_restored requests and leave the buttons locked.
            game_buttons_temporary_blocked_count = 0;
            game_started = true;
            // Decides from PlayerPrefs whether the tutorial runs; it must come before the
            // PerformTutorialProcess call at the end of this method.
            CheckTutorialDone();
        }

        SetLocationImage();
        // Compares the clock as it stands at load time; hours that AddHourAnimation adds during
        // this visit are checked on the next load.
        if (start_date > final_date)
        {
            ShowGameOverAnimation();
        }
        else if (current_scene_status == scene_status.location_description && !Warrant.mustShowOrder)
        {
            // Arrival view: after a trip the plane plays first and then the city speech; otherwise
            // the speech appears at once.
            if (is_traveling)
            {
                StartCoroutine(ShowAirplaneTraveling());
            }
            else
            {
                ShowMessage(current_scenario.initial_speech);
            }
        }
        else if (current_scene_status == scene_status.clue_description && !Warrant.mustShowOrder)
        {
            // Clue view for the clue chosen through SetSelectedCue.
            ShowClueMessage();
        }
        else if (Warrant.mustShowOrder)
        {
            // A warrant request is pending; the coroutine shows the result and returns the scene
            // to location_description.
            StartCoroutine(GetOrderForSuspect());
        }
        // Shows the clock before any pending hours are added; AddHourAnimation then rewrites this
        // text hour by hour.
        GameObject.Find("txt_date_time").GetComponent<UnityEngine.UI.Text>().text = Language.GetDayName(start_date) + ", " + StaticCommon.GetTimeFormatted(start_date);
        if (calculate_travel_time != 0)
        {
            // The animation locks the buttons while it runs and resets calculate_travel_time, so
            // the same cost is not charged again on the next load.
            StartCoroutine(AddHourAnimation(calculate_travel_time, start_date));
        }
        // Runs last so the tutorial can override the buttons and the message set above.
        PerformTutorialProcess();
    }

    /// <summary>
    /// Chooses how a clue is presented. On the last scenario Search.counter_last_round decides: 1
    /// plays the suspect-close animation, 2 ends the case, and any other value falls through to the
    /// footsteps branch. On a correct-way scenario that is not the last, the sighting animation
    /// starts, and correct_way is then cleared on the shared scenario object.
    /// </summary>
    private void ShowClueMessage()
    {
        if (current_scenario.last_one && Search.counter_last_round == 1)
        {
            StartCoroutine(ShowSuspectCloseAnimation());
            suspect_here_advise = true;
        }
        else if (current_scenario.last_one && Search.counter_last_round == 2)
        {
            ShowSuspectFoundAnimation();
        }
        else if (current_scenario.correct_way && !current_scenario.last_one)
        {
            StartCoroutine(ShowCorrectWayAnimation());
            // Cleared right after the coroutine starts; the coroutine does not read this flag, and
            // a later clue here takes the footsteps branch.
            current_scenario.correct_way = false;
        }
        else
        {
            StartCoroutine(ShowFootsteps());
        }
    }

    /// <summary>
    /// End of the chase. The warrant name in order_for must equal the culprit's name and surname
    /// under String.Compare, which is case-sensitive. Either way the method fills the static
    /// EndGame fields and loads the end_game scene, so the checking message only lasts until the
    /// scene switches.
    /// </summary>
    private void ShowSuspectFoundAnimation()
    {
        if (String.Compare(order_for, mision_retrieved.suspect.name + " " + mision_retrieved.suspect.surname) == 0)
        {
            ShowMessage(Language.GetString("endgame_checking"));

            EndGame.message = Language.GetString("endgame_success_p1")
                + SaveDataEngine.GetAgentName()
                + Language.GetString("endgame_success_p2")
                + order_for
                + Language.GetString("endgame_success_p3");
            EndGame.current_scene_status = EndGame.scene_status.winner;
            // dd/MM/yy gives a two-digit day, month and year; HH:mm gives a 24-hour time such as
            // 09:05.
            EndGame.day = start_date.Date.ToString("dd/MM/yy");
            EndGame.time = start_date.ToString("HH:mm");
            SceneManager.LoadScene("end_game");

        }
        else
        {
            ShowMessage(Language.GetString("endgame_checking"));
            
            // Only a successful warrant fills order_for, so an empty value means no warrant was
            // issued rather than a wrong one.
            if(order_for == string.Empty)
            {
                EndGame.message = Language.GetString("endgame_no_warrant");
            }
            else
            {
                EndGame.message = Language.GetString("endgame_wrong_warrant");
            }
            EndGame.current_scene_status = EndGame.scene_status.warrant_not_stablished;
            EndGame.day = start_date.Date.ToString("dd/MM/yy");
            EndGame.time = start_date.ToString("HH:mm");
            SceneManager.LoadScene("end_game");
        }
    }

    /// <summary>
    /// Deadline passed: fills EndGame for the time_out ending and leaves the scene.
    /// </summary>
    private void ShowGameOverAnimation()
    {
        ShowMessage(Language.GetString("endgame_checking"));
        EndGame.message = Language.GetString("endgame_no_time");
        EndGame.current_scene_status = EndGame.scene_status.time_out;
        EndGame.day = start_date.Date.ToString("dd/MM/yy");
        EndGame.time = start_date.ToString("HH:mm");
        SceneManager.LoadScene("end_game");
    }

    /// <summary>
    /// Loads the city sprite from Resources under the name GetLocationImageName picks, then writes
    /// the city and the country on two lines.
    /// </summary>
    private void SetLocationImage()
    {
        //Image
        Image image_location = GameObject.Find("image_location").GetComponent<Image>();
        // Resources.Load returns null when no sprite has that name, which leaves the image empty.
        image_location.sprite = Resources.Load<Sprite>(GetLocationImageName()); ;
        //City Text
        Text city_text = GameObject.Find("txt_city").GetComponent<Text>();
        city_text.text = current_scenario.city + "\n" + current_scenario.country;
    }

    /// <summary>
    /// A missing tutorial_done key is created as 0, so a new player starts the tutorial at initial.
    /// Only 1 counts as finished; any other stored value counts as not finished.
    /// </summary>
    private void CheckTutorialDone()
    {
        //Reconocemos si la tenemos ya
        if (PlayerPrefs.HasKey("tutorial_done"))
        {
            is_tutorial_done = PlayerPrefs.GetInt("tutorial_done") == 1 ? true : false;
        }
        else
        {
            is_tutorial_done = false;
            PlayerPrefs.SetInt("tutorial_done", 0);
        }
        if(!is_tutorial_done)
        {
            current_tutorial_status = tutorial_status.initial;
        }
    }

    /// <summary>
    /// Advances the tutorial one step per call; it runs on each load and from the close and skip
    /// handlers. The text is read before the switch, so each call shows the text for the step it
    /// started in and then moves the state on. Example: initial shows message 1 and moves to
    /// search; the next close shows message 2 and moves to waiting_search; the next shows no
    /// tutorial text, shows the city speech and enables only Search.
    /// </summary>
    private void PerformTutorialProcess()
    {
        if (!is_tutorial_done)
        {
            string tutorial_message = GetTutorialMessage();
            switch (current_tutorial_status)
            {
                // Hides the case message so the first tutorial text is the only one on screen, and
                // locks all buttons until the player reaches the search step.
                case tutorial_status.initial:
                    image_message.SetActive(false);
                    current_tutorial_status = tutorial_status.search;
                    SetGameButtonsStatus(game_buttons_status.all_blocked);
                    break;
                case tutorial_status.search:
                    current_tutorial_status = tutorial_status.waiting_search;
                    break;
                // Stays here until SetSelectedCue sees this state and moves it to travel. If an
                // animation holds a temporary block, SetGameButtonsStatus defers this button
                // layout until the block ends.
                case tutorial_status.waiting_search:
                    ShowMessage(current_scenario.initial_speech);
                    SetGameButtonsStatus(game_buttons_status.only_search_enabled);
                    break;
                case tutorial_status.travel:
                    current_tutorial_status = tutorial_status.waiting_travel;
                    SetGameButtonsStatus(game_buttons_status.all_blocked);
                    break;
                // Shown after a trip to a wrong country; it returns to waiting_travel in the same
                // way as the travel step.
                case tutorial_status.wrong_way:
                    current_tutorial_status = tutorial_status.waiting_travel;
                    SetGameButtonsStatus(game_buttons_status.all_blocked);
                    break;
                // Stays here until SetTravelDestination moves it to suspect_clue or wrong_way.
                case tutorial_status.waiting_travel:
                    SetGameButtonsStatus(game_buttons_status.only_search_travel_enabled);
                    break;
                case tutorial_status.suspect_clue:
                    image_message.SetActive(false);
                    current_tutorial_status = tutorial_status.warrant;
                    SetGameButtonsStatus(game_buttons_status.all_blocked);
                    break;
                case tutorial_status.warrant:
                    current_tutorial_status = tutorial_status.data;
                    break;
                case tutorial_status.data:
                    current_tutorial_status = tutorial_status.final;
                    break;
                case tutorial_status.final:
                    current_tutorial_status = tutorial_status.done;
                    break;
                // Final step, also reached directly from TutorialSkip: stores the finished flag so
                // later cases skip the tutorial, and unlocks all buttons.
                case tutorial_status.done:
                    ShowMessage(current_scenario.initial_speech);
                    is_tutorial_done = true;
                    PlayerPrefs.SetInt("tutorial_done", 1);
                    SetGameButtonsStatus(game_buttons_status.all_enabled);
                    break;
            }
            // An empty text, returned for the waiting and done steps, hides the inspector, the
            // speech bubble and the skip button.
            if(tutorial_message != string.Empty)
            {
                ShowTutorialImages(true);
                GameObject.Find("txt_tutorial").GetComponent<Text>().text = tutorial_message;
            }
            else
            {
                ShowTutorialImages(false);
            }
        }
        else
        {
            ShowTutorialImages(false);
        }
    }

    /// <summary>
    /// Maps the current step to its localised text; waiting_search, waiting_travel and done have
    /// none and return an empty string.
    /// </summary>
    private string GetTutorialMessage()
    {
        string tutorial_message = string.Empty;
        switch (current_tutorial_status)
        {
            case tutorial_status.initial:
                tutorial_message = Language.GetString("tutorial_message_1");
                break;
            case tutorial_status.search:
                tutorial_message = Language.GetString("tutorial_message_2");
                break;
            case tutorial_status.travel:
                tutorial_message = Language.GetString("tutorial_message_3");
                break;
            case tutorial_status.wrong_way:
                tutorial_message = Language.GetString("tutorial_message_4");
                break;
            case tutorial_status.suspect_clue:
                tutorial_message = Language.GetString("tutorial_message_5");
                break;
            case tutorial_status.warrant:
                tutorial_message = Language.GetString("tutorial_message_6");
                break;
            case tutorial_status.data:
                tutorial_message = Language.GetString("tutorial_message_7");
                break;
            case tutorial_status.final:
                tutorial_message = Language.GetString("tutorial_message_8");
                break;
            default:
                break;
        }
        return tutorial_message;
    }

    /// <summary>
    /// Shows or hides the inspector figure, the tutorial bubble and the skip button together.
    /// </summary>
    private void ShowTutorialImages(bool show){
        image_tutorial_inspector.SetActive(show);
        image_tutorial_message.SetActive(show);
        btn_tutorial_skip.SetActive(show);
    }

    /// <summary>
    /// Swaps the general message box for the witness portrait and bubble; the portrait sprite is
    /// loaded from Resources under the name stored in clue_witness.
    /// </summary>
    private void ShowWitnessMessage()
    {
        image_message.SetActive(false);
        image_witness.gameObject.SetActive(true);
        image_witness_message.gameObject.SetActive(true);
        image_witness.sprite = Resources.Load<Sprite>(clue_witness);
        text_witness_message.text = selected_clue;
    }
    /// <summary>
    /// The reverse of ShowWitnessMessage, so only one of the two message areas is visible at a
    /// time.
    /// </summary>
    private void ShowMessage(string message)
    {
        image_message.SetActive(true);
        image_witness.gameObject.SetActive(false);
        image_witness_message.gameObject.SetActive(false);
        text_message.text = message;
    }

    /// <summary>
    /// Each press of the tutorial close control advances one step.
    /// </summary>
    public void TutorialMessageClose()
    {
        PerformTutorialProcess();
    }

    /// <summary>
    /// Jumps to done and runs that step at once, which saves the finished flag and unlocks the
    /// buttons.
    /// </summary>
    public void TutorialSkip()
    {
        current_tutorial_status = tutorial_status.done;
        PerformTutorialProcess();
    }
    //Public methods
    public static void SetSelectedCue(string clue, string witness)
    {
        // Records the chosen clue and switches the next load of this scene to the clue view;
        // during the tutorial it also moves waiting_search on to travel.
        selected_clue = clue;
        clue_witness = witness;
        current_scene_status = scene_status.clue_description;
        if (!is_tutorial_done && current_tutorial_status == tutorial_status.waiting_search)
        {
            current_tutorial_status = tutorial_status.travel;
        }
    }

    /// <summary>
    /// Moves the player to the first scenario whose country equals selected_destination. If none
    /// matches, the new scenario is an empty object with zone 0, so the travel time becomes 0.
    /// </summary>
    public static void SetTravelDestination(string selected_destination, bool is_going_back)
    {
        scenario new_scenario = new scenario();
        foreach(scenarios current_scenarios in mision_retrieved.scenarios)
        {
            if(current_scenarios.scenario.country == selected_destination)
            {
                new_scenario = current_scenarios.scenario;
                break;
            }
        }
        // Computed before current_scenario is replaced, because it needs the departure zone; for
        // example, zone 2 to zone 4 costs 4 hours. It assigns the value rather than adding to it.
        calculate_travel_time = Core.CalculateTravelTime(current_scenario.country_zone, new_scenario.country_zone);
        // A forward trip records the country the player came from; a trip back leaves the stored
        // previous_country unchanged.
        if(!is_going_back)
        {
            new_scenario.previous_country = current_scenario.country;
        }
        current_scenario = new_scenario;
        current_scene_status = scene_status.location_description;
        // Tutorial: reaching a correct-way country moves on to the suspect clue step, and any
        // other country except the starting one triggers the wrong-way hint. Returning to the
        // start leaves the state waiting.
        if(!is_tutorial_done && current_tutorial_status == tutorial_status.waiting_travel)
        {
            if(current_scenario.correct_way)
            {
                current_tutorial_status = tutorial_status.suspect_clue;
            }
            else if (current_scenario.country != mision_retrieved.scenarios[0].scenario.country)
            {
                current_tutorial_status = tutorial_status.wrong_way;
            }
        }
    }

    /// <summary>
    /// Today's date at 13:00 plus 1 to 8 hours (the integer Range excludes its upper bound), so a
    /// case starts between 14:00 and 21:00.
    /// </summary>
    public static DateTime RandomDay()
    {
        DateTime start = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 13, 0, 0);
        start = start.AddHours(UnityEngine.Random.Range(1, 9));
        return start;
    }

    /// <summary>
    /// Clears the per-case state here and in Search and Warrant; with game_started false, the next
    /// PerformSceneChanges runs its setup block again. The new deadline is the new start plus
    /// time_left, so a start at 14:00 gives a deadline six days later at 16:00.
    /// </summary>
    public static void RestartGameValues()
    {
        game_started = false;
        suspect_here_advise = false;
        start_date = RandomDay();
        final_date = start_date.AddHours(time_left);
        calculate_travel_time = 0;
        selected_clue = string.Empty;
        order_for = string.Empty;
        Search.clues_revealed_same_place = 0;
        Search.first_map_show_clue = false;
        Search.counter_last_round = 0;
        Warrant.finalGender = string.Empty;
        Warrant.finalEyes = string.Empty;
        Warrant.finalHair = string.Empty;
        Warrant.finalWriter = string.Empty;
        Warrant.finalPainter = string.Empty;
        Warrant.mustShowOrder = false;
        Warrant.isGenderFound = false;
        Warrant.isHairFound = false;
        Warrant.isEyesFound = false;
        Warrant.isWriterFound = false;
        Warrant.isPainterFound = false;
        // Both animation flags are cleared, so unless they are set again, the first scene after a
        // restart plays neither the clue animation nor the travel animation.
        is_clueing = false;
        is_traveling = false;
    }

    /// <summary>
    /// Maps the current city name, in any of the spellings listed, to one Resources sprite name. If
    /// reading current_scenario.city throws, for example when current_scenario is null, the catch
    /// logs it and the default random is returned.
    /// </summary>
    public static string GetLocationImageName()
    {
        string image_name = "random";
        try{
            switch (current_scenario.city)
            {
                case "Seville":
                    image_name = "seville";
                    break;
                case "Sevilla":
                    image_name = "seville";
                    break;
                case "Sevilha":
                    image_name = "seville";
                    break;
                case "塞维亚":
                    image_name = "seville";
                    break;
                case "Rome":
                    image_name = "rome";
                    break;
                case "Roma":
                    image_name = "rome";
                    break;
                case "罗马":
                    image_name = "rome";
                    break;
                case "Berlin":
                    image_name = "berlin";
                    break;
                case "Berlín":
                    image_name = "berlin";
                    break;
                case "Berlim":
                    image_name = "berlin";
                    break;
                case "柏林":
                    image_name = "berlin";
                    break;
                case "Lima":
                    image_name = "lima";
                    break;
                case "利马":
                    image_name = "lima";
                    break;
                case "Tokyo":
                    image_name = "tokyo";
                    break;
                case "Tokio":
                    image_name = "tokyo";
                    break;
                case "Tóquio":
                    image_name = "tokyo";
                    break;
                case "东京":
                    image_name = "tokyo";
                    break;
                case "Mexico City":
                    image_name = "mexico-city";
                    break;
                case "Ciudad de México":
                    image_name = "mexico-city";
                    break;
                case "Cidade do México":
                    image_name = "mexico-city";
                    break;
                case "墨西哥市":
                    image_name = "mexico-city";
                    break;
                case "Geneva":
                    image_name = "geneva";
                    break;
                case "Ginebra":
                    image_name = "geneva";
                    break;
                case "Genebra":
                    image_name = "geneva";
                    break;
                case "日内瓦":
                    image_name = "geneva";
                    break;
                case "Las Vegas":
                    image_name = "las-vegas";
                    break;
                case "拉斯维加斯":
                    image_name = "las-vegas";
                    break;
                case "Madeira":
                    image_name = "madeira";
                    break;
                case "马德拉":
                    image_name = "madeira";
                    break;
                case "Beijing":
                    image_name = "beijing";
                    break;
                case "Pekín":
                    image_name = "beijing";
                    break;
                case "Pekin":
                    image_name = "beijing";
                    break;
                case "北京":
                    image_name = "beijing";
                    break;
                case "Tirana":
                    image_name = "tirana";
                    break;
                case "地拉那":
                    image_name = "tirana";
                    break;
                case "Buenos Aires":
                    image_name = "buenos-aires";
                    break;
                case "布宜诺斯艾利斯":
                    image_name = "buenos-aires";
                    break;
                case "Ottawa":
                    image_name = "ottawa";
                    break;
                case "渥太华":
                    image_name = "ottawa";
                    break;
                case "Paris":
                    image_name = "paris";
                    break;
                case "París":
                    image_name = "paris";
                    break;
                case "巴黎":
                    image_name = "paris";
                    break;
                case "Reykjavik":
                    image_name = "reykjavik";
                    break;
                case "雷克雅维克":
                    image_name = "reykjavik";
                    break;
                case "Port Moresby":
                    image_name = "port-moresby";
                    break;
                case "Puerto Moresby":
                    image_name = "port-moresby";
                    break;
                case "Porto Moresby":
                    image_name = "port-moresby";
                    break;
                case "莫兹比港":
                    image_name = "port-moresby";
                    break;
                case "Canberra":
                    image_name = "canberra";
                    break;
                case "Camberra":
                    image_name = "canberra";
                    break;
                case "坎培拉":
                    image_name = "canberra";
                    break;
                case "Copenhagen":
                    image_name = "copenhagen";
                    break;
                case "Copenhague":
                    image_name = "copenhagen";
                    break;
                case "哥本哈根":
                    image_name = "copenhagen";
                    break;
                case "Moscow":
                    image_name = "moscow";
                    break;
                case "Moscú":
                    image_name = "moscow";
                    break;
                case "Moscou":
                    image_name = "moscow";
                    break;
                case "莫斯科":
                    image_name = "moscow";
                    break;
                case "Bangkok":
                    image_name = "bangkok";
                    break;
                case "曼谷":
                    image_name = "bangkok";
                    break;
                case "Edinburgh":
                    image_name = "edinburgh";
                    break;
                case "Edimburgo":
                    image_name = "edinburgh";
                    break;
                case "爱丁堡":
                    image_name = "edinburgh";
                    break;
                case "Athens":
                    image_name = "athens";
                    break;
                case "Atenas":
                    image_name = "athens";
                    break;
                case "雅典":
                    image_name = "athens";
                    break;
                case "Brasilia":
                    image_name = "brasilia";
                    break;
                case "Rio de Janeiro":
                    image_name = "rio-de-janeiro";
                    break;
                case "Río de Janeiro":
                    image_name = "rio-de-janeiro";
                    break;
                case "里约热内卢":
                    image_name = "rio-de-janeiro";
                    break;
                case "Nairobi":
                    image_name = "nairobi";
                    break;
                case "奈洛比":
                    image_name = "nairobi";
                    break;
                case "Wellington":
                    image_name = "wellington";
                    break;
                case "惠灵顿":
                    image_name = "wellington";
                    break;
                case "Luxembourg":
                    image_name = "luxembourg";
                    break;
                case "Luxemburgo":
                    image_name = "luxembourg";
                    break;
                case "卢森堡":
                    image_name = "luxembourg";
                    break;
                case "Johannesburg":
                    image_name = "johannesburg";
                    break;
                case "Johannesburgo":
                    image_name = "johannesburg";
                    break;
                case "约翰尼斯堡":
                    image_name = "johannesburg";
                    break;
                case "London":
                    image_name = "london";
                    break;
                case "Londres":
                    image_name = "london";
                    break;
                case "伦敦":
                    image_name = "london";
                    break;
                case "Zagreb":
                    image_name = "zagreb";
                    break;
                case "札格布":
                    image_name = "zagreb";
                    break;
                case "Santiago":
                    image_name = "santiago";
                    break;
                case "圣地亚哥":
                    image_name = "santiago";
                    break;
                case "Dakar":
                    image_name = "dakar";
                    break;
                case "达卡":
                    image_name = "dakar";
                    break;
                case "Dublín":
                    image_name = "dublin";
                    break;
                case "Dublin":
                    image_name = "dublin";
                    break;
                case "都柏林":
                    image_name = "dublin";
                    break;
                case "Istanbul":
                    image_name = "istanbul";
                    break;
                case "Estambul":
                    image_name = "istanbul";
                    break;
                case "Istambul":
                    image_name = "istanbul";
                    break;
                case "伊斯坦堡":
                    image_name = "istanbul";
                    break;
                case "Quito":
                    image_name = "quito";
                    break;
                case "基多":
                    image_name = "quito";
                    break;
                case "Ulaanbaatar":
                    image_name = "ulaanbaatar";
                    break;
                case "Ulán Bator":
                    image_name = "ulaanbaatar";
                    break;
                case "乌兰巴托":
                    image_name = "ulaanbaatar";
                    break;
                case "Belize City":
                    image_name = "belize-city";
                    break;
                case "Ciudad de Belice":
                    image_name = "belize-city";
                    break;
                case "Ciudade de Belize":
                    image_name = "belize-city";
                    break;
                case "贝里斯市":
                    image_name = "belize-city";
                    break;
                case "Prague":
                    image_name = "prague";
                    break;
                case "Praga":
                    image_name = "prague";
                    break;
                case "布拉格":
                    image_name = "prague";
                    break;
                case "Riyadh":
                    image_name = "riyadh";
                    break;
                case "Riad":
                    image_name = "riyadh";
                    break;
                case "Riade":
                    image_name = "riyadh";
                    break;
                case "利雅德":
                    image_name = "riyadh";
                    break;
                case "Suva":
                    image_name = "suva";
                    break;
                case "苏瓦":
                    image_name = "suva";
                    break;
                case "Yaoundé":
                    image_name = "yaounde";
                    break;
                case "Yaundé":
                    image_name = "yaounde";
                    break;
                case "Iaundé":
                    image_name = "yaounde";
                    break;
                case "雅温德":
                    image_name = "yaounde";
                    break;
                // Cities without an entry fall back to the generic random sprite.
                default:
                    image_name = "random";
                    break;
            }
        }
        catch
        {
            Debug.Log("Core.GetLocationImageName() - Error: File not found.");
        }
        return image_name;
    }

    /// <summary>
    /// Each of the four button handlers starts a coroutine that plays the click sound and then
    /// loads its scene.
    /// </summary>
    public void GetSearchScene(){
        StartCoroutine(SceneWaitForSearch());
    }

    public void GetTravelScene()
    {
        StartCoroutine(SceneWaitForTravel());
    }

    public void GetDataScene(){
        StartCoroutine(SceneWaitForData());
    }

    public void GetWarrantScene(){
        StartCoroutine(SceneWaitForWarrant());
    }

    /// <summary>
    /// Requests a new case by posting the form fields start_mision (empty), rounds (4) and the
    /// language code to Connection.url. After the request completes, it parses the reply as a
    /// mision, sets the clock and the deadline, and renders the scene.
    /// </summary>
    private IEnumerator DebugConnection()
    {
        WWWForm parameters = new WWWForm();
        parameters.AddField("start_mision", string.Empty);
        parameters.AddField("rounds", 4);
        parameters.AddField("language", Language.GetLanguageCode());
        WWW www = new WWW(Connection.url, parameters);

        yield return www;
        
        // JsonUtility maps JSON keys to the field names of mision; keys with no matching field are
        // ignored.
        mision_retrieved = JsonUtility.FromJson<mision>(www.text);
        start_date = RandomDay();
        final_date = start_date.AddHours(time_left);

        Debug.Log(mision_retrieved.suspect.name);
        Debug.Log(mision_retrieved.suspect_clues.Count.ToString());
        PerformSceneChanges();
    }

    /// <summary>
    /// Processes a warrant. It plays the processing sound and dotted text for about 2.6 seconds
    /// (0.5 + 3 × 0.3 + 1.2) with the buttons locked, then filters the suspects by every trait
    /// chosen in Warrant. Exactly one match sets order_for and counts the traits used; more matches
    /// or none clear order_for.
    /// </summary>
    private IEnumerator GetOrderForSuspect()
    {
        SetGameButtonsStatus(game_buttons_status.all_blocked_temporarily);
        AudioSource[] audioSource = GameObject.Find("Warrant_Special").GetComponents<AudioSource>();
        CheckSound(audioSource[0]);
        string warrant_message = Language.GetString("warrant_processing");

        ShowMessage(warrant_message);
        yield return new WaitForSeconds(0.5f);
        // Adds three dots, one every 0.3 seconds.
        for (int i=0; i<3; i++)
        {
            warrant_message += ".";
            ShowMessage(warrant_message);
            yield return new WaitForSeconds(0.3f);
        }
        warrant_message += Language.GetString("warrant_received");
        ShowMessage(warrant_message);
        audioSource[0].Stop();
        yield return new WaitForSeconds(1.2f);
        // Filters a copy while enumerating the original list, because removing items from a List
        // that foreach is enumerating throws.
        List<suspect> found_suspects = new List<suspect>();
        found_suspects.AddRange(mision_retrieved.suspects);
        
        foreach (suspect selected_suspect in mision_retrieved.suspects)
        {
            // A suspect is dropped if any chosen trait differs, and an empty trait filters
            // nothing. Example: with only finalEyes set, every suspect with that eye colour stays,
            // and if two remain the warrant is incomplete.
            if((Warrant.finalEyes != string.Empty && Warrant.finalEyes != selected_suspect.eye_color) ||
               (Warrant.finalPainter != string.Empty && Warrant.finalPainter != selected_suspect.favorite_painter) ||
               (Warrant.finalWriter != string.Empty && Warrant.finalWriter != selected_suspect.favorite_writer) ||
               (Warrant.finalGender != string.Empty && Warrant.finalGender != selected_suspect.genre) ||
               (Warrant.finalHair != string.Empty && Warrant.finalHair != selected_suspect.hair))
            {
                found_suspects.Remove(selected_suspect);
            }
        }
        if(found_suspects.Count == 1)
        {
            // Counts each non-empty trait of this successful warrant, so several successful
            // warrants add up.
            if(!String.IsNullOrEmpty(Warrant.finalEyes)) { warrantOptionsUsed++; }
            if (!String.IsNullOrEmpty(Warrant.finalPainter)) { warrantOptionsUsed++; }
            if (!String.IsNullOrEmpty(Warrant.finalWriter)) { warrantOptionsUsed++; }
            if (!String.IsNullOrEmpty(Warrant.finalHair)) { warrantOptionsUsed++; }
            if (!String.IsNullOrEmpty(Warrant.finalGender)) { warrantOptionsUsed++; }
            order_for = found_suspects[0].name + " " + found_suspects[0].surname;
            ShowMessage(Language.GetString("warrant_success_p1") + order_for + Language.GetString("warrant_success_p2"));
        }
        else if (found_suspects.Count > 1)
        {
            order_for = string.Empty;
            ShowMessage(Language.GetString("warrant_incomplete"));
        }
        else
        {
            order_for = string.Empty;
            ShowMessage(Language.GetString("warrant_no_result"));
        }
        // Clearing mustShowOrder and returning to location_description stop the next load from
        // processing the same warrant again.
        Warrant.mustShowOrder = false;
        SetGameButtonsStatus(game_buttons_status.all_restored);
        current_scene_status = scene_status.location_description;
    }

    /// <summary>
    /// Advances the clock one displayed hour every 0.3 seconds, with the clock colours rotated as a
    /// highlight and the buttons locked. If the arrival hour falls between 00:00 and 08:59,
    /// time_to_sleep hours are added first. Example: from 22:00 with 4 hours the arrival would be
    /// 02:00, so 13 hours run and the clock stops at 11:00 the next day, showing the sleeping text
    /// for hours 00 to 08.
    /// </summary>
    private IEnumerator AddHourAnimation(int hours, DateTime current_date)
    {
        // Counts the hours requested, before any sleep hours are added.
        timeSpent += hours;
        Text text_date_time = GameObject.Find("txt_date_time").GetComponent<Text>();
        Image image_date_time = GameObject.Find("image_date_time").GetComponent<Image>();
        Shadow shadow_date_time = GameObject.Find("image_date_time").GetComponent<Shadow>();
        Color date_text_color = text_date_time.color;
        Color date_back_color = image_date_time.color;
        Color date_shadow_color = shadow_date_time.effectColor;
        // Rotates the three colours (the text takes the box colour, the box takes the shadow
        // colour, the shadow takes the text colour); the originals saved above are restored at the
        // end.
        text_date_time.color = date_back_color;
        image_date_time.color = date_shadow_color;
        shadow_date_time.effectColor = date_text_color;
        AudioSource[] audioSource = GameObject.Find("Sounds").GetComponents<AudioSource>();
        SetGameButtonsStatus(game_buttons_status.all_blocked_temporarily);
        yield return new WaitForSeconds(0.25f);
        // Only the arrival hour is checked, so a trip that passes through the night but lands at
        // 09:00 or later adds no sleep.
        if (current_date.AddHours(hours).Hour >= 0 && current_date.AddHours(hours).Hour <= 8)
        {
            hours += time_to_sleep;
        }
        for (int x = 1; x <= hours; x++)
        {
            CheckSound(audioSource[0]);
            current_date = current_date.AddHours(1);
            if (current_date.Hour >= 0 && current_date.Hour <= 8)
            {
                text_date_time.text = Language.GetString("sleeping");
            }
            else
            {
                text_date_time.text = Language.GetDayName(current_date) + ", " + StaticCommon.GetTimeFormatted(current_date);
            }
            yield return new WaitForSeconds(0.3f);
        }
        text_date_time.color = date_text_color;
        image_date_time.color = date_back_color;
        shadow_date_time.effectColor = date_shadow_color;
        // The clock is written back only after the last step; until then start_date still holds
        // the old time.
        start_date = current_date;
        calculate_travel_time = 0;
        SetGameButtonsStatus(game_buttons_status.all_restored);
    }

    /// <summary>
    /// The 0.09 second wait gives the click sound a moment to start before LoadScene replaces the
    /// scene.
    /// </summary>
    private IEnumerator SceneWaitForSearch(){
        CheckSound(GameObject.Find("Sounds").GetComponents<AudioSource>()[1]);
        yield return new WaitForSeconds(0.09f);
        SceneManager.LoadScene("search");
    }

    private IEnumerator SceneWaitForTravel()
    {
        CheckSound(GameObject.Find("Sounds").GetComponents<AudioSource>()[1]);
        yield return new WaitForSeconds(0.09f);
        SceneManager.LoadScene("travel");
    }

    private IEnumerator SceneWaitForWarrant(){
        CheckSound(GameObject.Find("Sounds").GetComponents<AudioSource>()[1]);
        yield return new WaitForSeconds(0.09f);
        SceneManager.LoadScene("warrant");
    }

    private IEnumerator SceneWaitForData(){
        CheckSound(GameObject.Find("Sounds").GetComponents<AudioSource>()[1]);
        yield return new WaitForSeconds(0.09f);
        SceneManager.LoadScene("mission_data");
    }

    /// <summary>
    /// Plays one of two sighting animations, chosen with equal odds, then shows the witness clue.
    /// The animation plays only when the tutorial is finished and is_clueing is set; otherwise the
    /// clue appears directly. Each branch wraps its work in one all_blocked_temporarily and
    /// all_restored pair, so the button lock stays balanced.
    /// </summary>
    private IEnumerator ShowCorrectWayAnimation()
    {
        if (PlayerPrefs.HasKey("tutorial_done"))
        {
            if (PlayerPrefs.GetInt("tutorial_done") == 1 && is_clueing)
            {
                SetGameButtonsStatus(game_buttons_status.all_blocked_temporarily);
                image_message.SetActive(false);
                // Range(1, 3) returns 1 or 2.
                if (UnityEngine.Random.Range(1, 3) == 1)
                {
                    suspect_correct_way.SetActive(true);
                    // Polls every 2 seconds while the animator is still in the named state; once
                    // the clip moves to another state, the overlay is hidden.
                    while (suspect_correct_way.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Base Layer.suspect_correct_way"))
                    {
                        yield return new WaitForSeconds(2f);
                    }
                    suspect_correct_way.SetActive(false);
                }
                else
                {
                    suspect_correct_way_2.SetActive(true);
                    while (suspect_correct_way_2.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Base Layer.suspect_correct_way_2"))
                    {
                        yield return new WaitForSeconds(2f);
                    }
                    suspect_correct_way_2.SetActive(false);
                }
                // The witness clue appears only after the animation has ended.
                ShowWitnessMessage();
                SetGameButtonsStatus(game_buttons_status.all_restored);
            }
            else
            {
                SetGameButtonsStatus(game_buttons_status.all_blocked_temporarily);
                ShowWitnessMessage();
                SetGameButtonsStatus(game_buttons_status.all_restored);
            }
        }
        else
        {
            SetGameButtonsStatus(game_buttons_status.all_blocked_temporarily);
            ShowWitnessMessage();
            SetGameButtonsStatus(game_buttons_status.all_restored);
        }
        // Cleared on every path, so a reload before is_clueing is set again shows the clue
        // directly.
        is_clueing = false;
    }

    /// <summary>
    /// Plays the close-by animation if is_clueing is set, then shows the last-movement text, with
    /// extra advice when no warrant has been issued yet.
    /// </summary>
    private IEnumerator ShowSuspectCloseAnimation()
    {
        if (is_clueing)
        {
            SetGameButtonsStatus(game_buttons_status.all_blocked_temporarily);
            suspect_close.SetActive(true);
            image_message.SetActive(false);
            while (suspect_close.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Base Layer.suspect_close"))
            {
                yield return new WaitForSeconds(2f);
            }
            suspect_close.SetActive(false);
            image_message.SetActive(true);
            SetGameButtonsStatus(game_buttons_status.all_restored);
        }
        // Shown whether or not the animation ran.
        string textMessage = Language.GetString("last_movement");
        if(order_for == string.Empty)
        {
            textMessage += Language.GetString("last_movement_advice");
        }
        ShowMessage(textMessage);
        is_clueing = false;
    }

    /// <summary>
    /// Picks one of three plane sprites (1 keeps the sprite already on the image) and locks the
    /// buttons while the plane animation runs, then shows the arrival speech. If the tutorial is
    /// not finished, the animation is skipped and the speech appears directly.
    /// </summary>
    private IEnumerator ShowAirplaneTraveling()
    {
        if (PlayerPrefs.HasKey("tutorial_done") && PlayerPrefs.GetInt("tutorial_done") == 1)
        {
            //Select random airplane
            switch (UnityEngine.Random.Range(1, 4))
            {
                case 2:
                    plane.GetComponent<Image>().sprite = Resources.Load<Sprite>("plane2");
                    break;
                case 3:
                    plane.GetComponent<Image>().sprite = Resources.Load<Sprite>("plane3");
                    break;
                default:
                    break;
            }
            SetGameButtonsStatus(game_buttons_status.all_blocked_temporarily);
            image_message.SetActive(false);
            plane.SetActive(true);
            while (plane.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Base Layer.plane"))
            {
                yield return new WaitForSeconds(0.25f);
            }
            plane.SetActive(false);
            SetGameButtonsStatus(game_buttons_status.all_restored);
        }
        ShowMessage(current_scenario.initial_speech);
        // Cleared whether or not the plane was shown, so a later reload goes straight to the
        // speech.
        is_traveling = false;
    }

    private IEnumerator ShowFootsteps()
    {
        // Footsteps play only when the tutorial is finished and is_clueing is set;
        // WaitForSeconds(0) rechecks the animator on later frames instead of every 2 seconds.
        if (PlayerPrefs.HasKey("tutorial_done") && PlayerPrefs.GetInt("tutorial_done") == 1 && is_clueing)
        {
            SetGameButtonsStatus(game_buttons_status.all_blocked_temporarily);
            image_message.SetActive(false);
            footstep1.SetActive(true);
            footstep2.SetActive(true);
            while (footstep2.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Base Layer.footstep2"))
            {
                yield return new WaitForSeconds(0f);
            }
            footstep1.SetActive(false);
            footstep2.SetActive(false);
            SetGameButtonsStatus(game_buttons_status.all_restored);
        }
        ShowWitnessMessage();
        is_clueing = false;
    }

    /// <summary>
    /// Travel hours between two zones from a fixed table: 2 within a zone, 3 to 5 between zones,
    /// and the same value in both directions. Example: zone 1 to 4 and zone 4 to 1 both take 5
    /// hours. A zone outside 1 to 6 on either side returns 0.
    /// </summary>
    private static int CalculateTravelTime(int departure, int arrival)
    {
        int travel_time = 0;
        switch (departure)
        {
            case 1:
                switch (arrival)
                {
                    case 1:
                        travel_time = 2;
                        break;
                    case 2:
                        travel_time = 3;
                        break;
                    case 3:
                        travel_time = 4;
                        break;
                    case 4:
                        travel_time = 5;
                        break;
                    case 5:
                        travel_time = 3;
                        break;
                    case 6:
                        travel_time = 4;
                        break;
                    default:
                        break;
                }
                break;
            case 2:
                switch (arrival)
                {
                    case 1:
                        travel_time = 3;
                        break;
                    case 2:
                        travel_time = 2;
                        break;
                    case 3:
                        travel_time = 5;
                        break;
                    case 4:
                        travel_time = 4;
                        break;
                    case 5:
                        travel_time = 4;
                        break;
                    case 6:
                        travel_time = 3;
                        break;
                    default:
                        break;
                }
                break;
            case 3:
                switch (arrival)
                {
                    case 1:
                        travel_time = 4;
                        break;
                    case 2:
                        travel_time = 5;
                        break;
                    case 3:
                        travel_time = 2;
                        break;
                    case 4:
                        travel_time = 3;
                        break;
                    case 5:
                        travel_time = 3;
                        break;
                    case 6:
                        travel_time = 4;
                        break;
                    default:
                        break;
                }
                break;
            case 4:
                switch (arrival)
                {
                    case 1:
                        travel_time = 5;
                        break;
                    case 2:
                        travel_time = 4;
                        break;
                    case 3:
                        travel_time = 3;
                        break;
                    case 4:
                        travel_time = 2;
                        break;
                    case 5:
                        travel_time = 4;
                        break;
                    case 6:
                        travel_time = 3;
                        break;
                    default:
                        break;
                }
                break;
            case 5:
                switch (arrival)
                {
                    case 1:
                        travel_time = 3;
                        break;
                    case 2:
                        travel_time = 4;
                        break;
                    case 3:
                        travel_time = 3;
                        break;
                    case 4:
                        travel_time = 4;
                        break;
                    case 5:
                        travel_time = 2;
                        break;
                    case 6:
                        travel_time = 3;
                        break;
                    default:
                        break;
                }
                break;
            case 6:
                switch (arrival)
                {
                    case 1:
                        travel_time = 4;
                        break;
                    case 2:
                        travel_time = 3;
                        break;
                    case 3:
                        travel_time = 4;
                        break;
                    case 4:
                        travel_time = 3;
                        break;
                    case 5:
                        travel_time = 3;
                        break;
                    case 6:
                        travel_time = 2;
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }
        return travel_time;
    }

    /// <summary>
    /// Adds a night's sleep to the pending time cost when the current clock is between 00:00 and
    /// 08:59. SetTravelDestination assigns calculate_travel_time rather than adding to it, so hours
    /// added here survive only if this call comes after it.
    /// </summary>
    public static void CheckSleep()
    {
        if (start_date.Hour >= 0 && start_date.Hour <= 8)
        {
            calculate_travel_time += time_to_sleep;
        }
    }

    /// <summary>
    /// Central button lock. A temporary block saves the state in force in next_game_buttons_status
    /// and disables all four buttons; further temporary blocks only raise a counter. Each
    /// all_restored lowers the counter, and the one that finds it at zero re-applies
    /// next_game_buttons_status. Example: enabled, block, block, restore, restore turns the buttons
    /// off at the first block and back on only at the second restore.
    /// </summary>
    private void SetGameButtonsStatus(game_buttons_status status){
        if (current_game_buttons_status == game_buttons_status.all_blocked_temporarily &&
            status != game_buttons_status.all_blocked_temporarily &&
            status != game_buttons_status.all_restored)
        {
            // Deferred: status becomes all_restored only so the switch below, which has no case
            // for it, changes no button now; the counter is not touched.
            next_game_buttons_status = status;
            status = game_buttons_status.all_restored;
        }
        else if (status == game_buttons_status.all_blocked_temporarily && 
            current_game_buttons_status == game_buttons_status.all_blocked_temporarily)
        {
            game_buttons_temporary_blocked_count++;
        }
        else if (status == game_buttons_status.all_blocked_temporarily)
        {
            next_game_buttons_status = current_game_buttons_status;
            current_game_buttons_status = status;
            status = game_buttons_status.all_blocked;
        }
        else if (status == game_buttons_status.all_restored && game_buttons_temporary_blocked_count > 0)
        {
            game_buttons_temporary_blocked_count--;
        }
        else if (status == game_buttons_status.all_restored && game_buttons_temporary_blocked_count <= 0)
        {
            current_game_buttons_status = next_game_buttons_status;
            // The switch below re-applies the saved state, such as all_enabled or a tutorial-only
            // layout.
            status = next_game_buttons_status;
        }
        else
        {
            current_game_buttons_status = status;
        }
        switch (status)
        {
            case game_buttons_status.all_blocked:
                GameObject.Find("btn_1").GetComponent<Button>().interactable = false;
                GameObject.Find("btn_2").GetComponent<Button>().interactable = false;
                GameObject.Find("btn_3").GetComponent<Button>().interactable = false;
                GameObject.Find("btn_4").GetComponent<Button>().interactable = false;
                break;
            case game_buttons_status.all_enabled:
                GameObject.Find("btn_1").GetComponent<Button>().interactable = true;
                GameObject.Find("btn_2").GetComponent<Button>().interactable = true;
                GameObject.Find("btn_3").GetComponent<Button>().interactable = true;
                GameObject.Find("btn_4").GetComponent<Button>().interactable = true;
                break;
            //The following conditions are only for Tutorial purposes
            case game_buttons_status.only_search_enabled:
                GameObject.Find("btn_1").GetComponent<Button>().interactable = true;
                GameObject.Find("btn_2").GetComponent<Button>().interactable = false;
                GameObject.Find("btn_3").GetComponent<Button>().interactable = false;
                GameObject.Find("btn_4").GetComponent<Button>().interactable = false;
                break;
            case game_buttons_status.only_search_travel_enabled:
                GameObject.Find("btn_1").GetComponent<Button>().interactable = true;
                GameObject.Find("btn_2").GetComponent<Button>().interactable = true;
                GameObject.Find("btn_3").GetComponent<Button>().interactable = false;
                GameObject.Find("btn_4").GetComponent<Button>().interactable = false;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Plays only when the sounds preference is non-zero; PlayerPrefs.GetInt returns 0 for a
    /// missing key, so sound stays off until that key is set.
    /// </summary>
    private void CheckSound(AudioSource streamtoplay)
    {
        if (PlayerPrefs.GetInt("sounds") != 0)
        {
            streamtoplay.Play();
        }
    }
}
