/*
 * Runs the warrant screen. The player picks the suspect's gender, hair, eyes, writer and painter
 * from a pop-up list, and the picks are kept in static fields so they come back after the game
 * scene is loaded again. Sending the warrant is allowed only while Core.order_for is empty; it
 * saves the picks, sets mustShowOrder and returns to the game. A rewarded video ad, loaded through
 * AdEngine's shared video object, fills one attribute with the real suspect's value and locks that
 * attribute's button. Locked buttons stay locked because the found flags are static and are never
 * reset here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class Warrant : MonoBehaviour
{
    /// <summary>
    /// Buttons that open the selector for each attribute. They are disabled once that attribute has
    /// been revealed by a reward.
    /// </summary>
    public GameObject buttonGender;
    public GameObject buttonHair;
    public GameObject buttonEyes;
    public GameObject buttonPainter;
    public GameObject buttonWriter;

    /// <summary>
    /// Current choices on screen. SetSelectedValuesStatic and ApplyReward read these texts, not the
    /// static fields.
    /// </summary>
    public Text textSelectedGender;
    public Text textSelectedHair;
    public Text textSelectedEyes;
    public Text textSelectedPainter;
    public Text textSelectedWriter;

    public Text textTitleGender;
    public Text textTitleHair;
    public Text textTitleEyes;
    public Text textTitlePainter;
    public Text textTitleWriter;

    public Text textSelectorTitle;
    public GameObject panelSelector;
    public GameObject selectorItem;
    public VerticalLayoutGroup selectorGroup;

    /// <summary>
    /// Static so choices survive scene loads. SetButtonsValues copies them back onto the screen in
    /// Start.
    /// </summary>
    public static string finalGender;
    public static string finalEyes;
    public static string finalHair;
    public static string finalWriter;
    public static string finalPainter = string.Empty;
    /// <summary>
    /// Set to true by GenerateOrder and never cleared in this class.
    /// </summary>
    public static bool mustShowOrder = false;
    /// <summary>
    /// Found flags are set only by a reward. They lock the matching button here and are never reset
    /// in this class.
    /// </summary>
    public static bool isGenderFound = false;
    public static bool isHairFound = false;
    public static bool isEyesFound = false;
    public static bool isWriterFound = false;
    public static bool isPainterFound = false;

    Core.scenario current_scenario;

    void Start()
    {
        current_scenario = Core.current_scenario;

        Text city = GameObject.Find("txt_intro").GetComponent<Text>();
        city.text = current_scenario.city + "\n" + current_scenario.country;
        SetLocationImage();
        GameObject.Find("txt_scene_title").GetComponent<Text>().text = Language.GetString("warrant_title");
        GameObject.Find("txt_btn_send").GetComponent<Text>().text = Language.GetString("warrant_send").ToUpper();
        textTitleGender.text = Language.GetString("gender");
        textTitleHair.text = Language.GetString("hair");
        textTitleEyes.text = Language.GetString("eyes");
        textTitleWriter.text = Language.GetString("writer");
        textTitlePainter.text = Language.GetString("painter");
        // Saved choices are restored before the reward logic, because ApplyReward decides what to
        // fill from these texts.
        SetButtonsValues();

        // The reward button is enabled first, and BlockButtonsForRewardedClues may then disable it
        // again, so these two calls must stay in this order.
        SetButtonRewardRegular();
        BlockButtonsForRewardedClues();
    }

    void SetLocationImage()
    {
        var image = GameObject.Find("image_location").GetComponent<Image>();
        image.sprite = Resources.Load<Sprite>(Core.GetLocationImageName());
    }

    public void OpenSelector(string category)
    {
        List<string> options = new List<string>();
        // The leading empty option lets the player clear a choice.
        options.Add(string.Empty);
        
        // An unknown category, or a null mission, leaves the title unchanged, targets the hair
        // text and offers only the empty option.
        Text buttonText = textSelectedHair;
        if (Core.mision_retrieved != null)
        {
            switch (category)
            {
                case "gender":
                    textSelectorTitle.text = textTitleGender.text.ToUpper();
                    options.AddRange(Core.mision_retrieved.suspects_all_data.genre);
                    buttonText = textSelectedGender;
                    break;

                case "hair":
                    textSelectorTitle.text = textTitleHair.text.ToUpper();
                    options.AddRange(Core.mision_retrieved.suspects_all_data.hair_color);
                    buttonText = textSelectedHair;
                    break;
                
                case "eyes":
                    textSelectorTitle.text = textTitleEyes.text.ToUpper();
                    options.AddRange(Core.mision_retrieved.suspects_all_data.eye_color);
                    buttonText = textSelectedEyes;
                    break;

                case "writer":
                    textSelectorTitle.text = textTitleWriter.text.ToUpper();
                    options.AddRange(Core.mision_retrieved.suspects_all_data.favorite_writer);
                    buttonText = textSelectedWriter;
                    break;

                case "painter":
                    textSelectorTitle.text = textTitlePainter.text.ToUpper();
                    options.AddRange(Core.mision_retrieved.suspects_all_data.favorite_painter);
                    buttonText = textSelectedPainter;
                    break;
            }
        }

        // Destroy all old items
        for (int i = selectorGroup.transform.childCount - 1; i >= 0; i--)
        {
            var child = selectorGroup.transform.GetChild(i);
            // Destroy takes effect only after the current frame, so each child is detached first
            // to keep it out of the group's child count and layout now.
            child.transform.SetParent(null);
            Destroy(child.gameObject);
        }

        foreach (string option in options.ToArray())
        {
            GameObject newItem = Instantiate(selectorItem) as GameObject;
            // Passing false keeps the prefab's local layout values instead of its world position.
            newItem.transform.SetParent(selectorGroup.transform, false);
            newItem.GetComponentInChildren<Text>().text = option;
            // In a C# foreach each pass gets a fresh option variable, so every button's delegate
            // passes its own text, together with the shared target Text.
            newItem.GetComponent<Button>().onClick.AddListener(delegate { SelectorOptionSelected(option, buttonText); });

            // Only options equal to the current choice keep the check mark; duplicate options
            // would each show it.
            if (buttonText.text != option)
            {
                newItem.transform.Find("Image Checked").gameObject.SetActive(false);
            }
        }

        panelSelector.SetActive(true);
    }

    public void SelectorOptionSelected(string selectedOption, Text category)
    {
        panelSelector.SetActive(false);
        // The choice is only written to the screen here. It reaches the static fields when Back or
        // GenerateOrder runs.
        category.text = selectedOption;
    }

    public void CloseSelector()
    {
        panelSelector.SetActive(false);
    }

    public void SetButtonsValues()
    {
        textSelectedGender.text = finalGender;
        textSelectedHair.text = finalHair;
        textSelectedEyes.text = finalEyes;
        textSelectedWriter.text = finalWriter;
        textSelectedPainter.text = finalPainter;
    }

    public void SetSelectedValuesStatic()
    {
        finalGender = textSelectedGender.text;
        finalHair = textSelectedHair.text;
        finalEyes = textSelectedEyes.text;
        finalWriter = textSelectedWriter.text;
        finalPainter = textSelectedPainter.text;
    }

    public void Back()
    {
        // Choices are saved before leaving so they are restored the next time this screen opens.
        SetSelectedValuesStatic();
        StartCoroutine(SceneWaitForGame());
    }

    public void GenerateOrder()
    {
        // Can't generate an order if there's one already
        if (string.Compare(Core.order_for, string.Empty) != 0)
            return;

        // Travel time and the saved choices are set before the scene load starts, so the game
        // scene sees them.
        Core.calculate_travel_time = 3;

        mustShowOrder = true;
        SetSelectedValuesStatic();
        StartCoroutine(SceneWaitForGame());
    }

    public void GetReward()
    {
        LoadRewardVideo();
    }

    IEnumerator SceneWaitForGame()
    {
        CheckSound(GameObject.Find("Sounds").GetComponents<AudioSource>()[0]);
        yield return new WaitForSeconds(0.09f);
        SceneManager.LoadScene("game");
    }

    void CheckSound(AudioSource streamtoplay)
    {
        if (PlayerPrefs.GetInt("sounds") != 0)
            streamtoplay.Play();
    }

    #region ads_logic

    void LoadRewardVideo()
    {
        // The button is made non-interactable while loading, so further taps cannot start more
        // loads until a handler enables it again.
        SetButtonRewardBusy();
        PrepareVideoAd();
    }

   void PrepareVideoAd()
    {
        AdEngine.LoadVideoAd();
        // Handlers are added to the shared video object after every load request. DestroyVideoAd
        // removes them so they do not pile up across requests.
        AdEngine.videoAd.OnAdClosed += VideoAd_OnAdClosed;
        AdEngine.videoAd.OnAdFailedToLoad += VideoAd_OnAdFailedToLoad;
        AdEngine.videoAd.OnAdLoaded += VideoAd_OnAdLoaded;
        AdEngine.videoAd.OnAdRewarded += VideoAd_OnAdRewarded;
    }

    void DestroyVideoAd()
    {
        // Only unsubscribes and leaves the ad object alive. Removing a handler that is not
        // attached has no effect in C#.
        if (AdEngine.videoAd != null)
        {
            AdEngine.videoAd.OnAdClosed -= VideoAd_OnAdClosed;
            AdEngine.videoAd.OnAdFailedToLoad -= VideoAd_OnAdFailedToLoad;
            AdEngine.videoAd.OnAdLoaded -= VideoAd_OnAdLoaded;
            AdEngine.videoAd.OnAdRewarded -= VideoAd_OnAdRewarded;
        }
    }

    public void VideoAd_OnAdLoaded(object sender, System.EventArgs args)
    {
        // A successful load is shown at once, without another tap. If the ad is not ready, the
        // button is reset instead.
        if (AdEngine.videoAd.IsLoaded())
        {
            AdEngine.ShowVideoAd();
            return;
        }

        SetButtonRewardRegular();
    }

    public void VideoAd_OnAdFailedToLoad(object sender, System.EventArgs args)
    {
        // The button shows the retry label, and the handlers are removed, so the next tap
        // subscribes afresh.
        SetButtonRewardRetry();
        DestroyVideoAd();
    }

    public void VideoAd_OnAdClosed(object sender, System.EventArgs args)
    {
        // Closing without a reward only restores the button; no clue is given.
        SetButtonRewardRegular();
        DestroyVideoAd();
    }

    public void VideoAd_OnAdRewarded(object sender, System.EventArgs args)
    {
        // The reward is applied before the button is enabled again, and
        // BlockButtonsForRewardedClues runs last so it can disable the button if no clue is left
        // to reveal.
        ApplyReward();
        SetButtonRewardRegular();
        BlockButtonsForRewardedClues();
        DestroyVideoAd();
    }

    void OnDestroy()
    {
        // The shared video object outlives this scene, so its handlers are removed before this
        // component is gone.
        DestroyVideoAd();
    }

    public void SetButtonRewardRegular()
    {
        // Does nothing if the scene has no reward button.
        if (GameObject.Find("btn_reward_clue"))
        {
            GameObject.Find("btn_reward_clue").GetComponent<Button>().interactable = true;
            GameObject.Find("txt_reward_clue").GetComponent<Text>().text = Language.GetString("get_reward_clue").ToUpper();
        }
    }

    public void SetButtonRewardBusy()
    {
        GameObject.Find("btn_reward_clue").GetComponent<Button>().interactable = false;
        GameObject.Find("txt_reward_clue").GetComponent<Text>().text = Language.GetString("get_reward_waiting");
    }

    public void SetButtonRewardRetry()
    {
        GameObject.Find("btn_reward_clue").GetComponent<Button>().interactable = true;
        GameObject.Find("txt_reward_clue").GetComponent<Text>().text = Language.GetString("retry").ToUpper();
    }

    public void ApplyReward()
    {
        var availableValues = new List<int>();

        // Empty choices are filled first. Example: with gender and eyes empty the list is {0,2},
        // so one of those two is revealed.
        if (string.Compare(textSelectedGender.text, string.Empty) == 0)
            availableValues.Add(0);

        if (string.Compare(textSelectedHair.text, string.Empty) == 0)
            availableValues.Add(1);

        if (string.Compare(textSelectedEyes.text, string.Empty) == 0)
            availableValues.Add(2);

        if (string.Compare(textSelectedWriter.text, string.Empty) == 0)
            availableValues.Add(3);

        if (string.Compare(textSelectedPainter.text, string.Empty) == 0)
            availableValues.Add(4);

        if (availableValues.Count > 0)
        {
            SetRewardSuspectClueForced(availableValues);
        }
        else
        {
            // With every choice filled, any attribute not yet revealed can be picked, which may
            // replace the player's guess with the true value. With all five revealed, the reward
            // does nothing.
            if (buttonGender.GetComponent<Button>().interactable == true)
                availableValues.Add(0);

            if (buttonHair.GetComponent<Button>().interactable == true)
                availableValues.Add(1);

            if (buttonEyes.GetComponent<Button>().interactable == true)
                availableValues.Add(2);

            if (buttonWriter.GetComponent<Button>().interactable == true)
                availableValues.Add(3);

            if (buttonPainter.GetComponent<Button>().interactable == true)
                availableValues.Add(4);

            if (availableValues.Count > 0)
            {
                SetRewardSuspectClueForced(availableValues);
            }
        }
    }

    void SetRewardSuspectClueForced(List<int> availableValues)
    {
        System.Random r = new System.Random();
        // Next returns an index from 0 to Count - 1. For {0,2}, index 1 selects case 2, which is
        // eyes.
        int randomIndex = r.Next(availableValues.Count);

        switch (availableValues[randomIndex])
        {
            case 0:
                // The revealed value goes only onto the screen. It reaches the static fields when
                // the player leaves with Back or GenerateOrder.
                textSelectedGender.text = Core.mision_retrieved.suspect.genre;
                Warrant.isGenderFound = true;
                break;
            case 1:
                textSelectedHair.text = Core.mision_retrieved.suspect.hair;
                Warrant.isHairFound = true;
                break;
            case 2:
                textSelectedEyes.text = Core.mision_retrieved.suspect.eye_color;
                Warrant.isEyesFound = true;
                break;
            case 3:
                textSelectedWriter.text = Core.mision_retrieved.suspect.favorite_writer;
                Warrant.isWriterFound = true;
                break;
            case 4:
                textSelectedPainter.text = Core.mision_retrieved.suspect.favorite_painter;
                Warrant.isPainterFound = true;
                break;
        }

        BlockButtonsForRewardedClues();
    }

    void BlockButtonsForRewardedClues()
    {
        // Each attribute button is enabled only while its value has not been revealed.
        buttonGender.GetComponent<Button>().interactable = !Warrant.isGenderFound;
        buttonHair.GetComponent<Button>().interactable = !Warrant.isHairFound;
        buttonEyes.GetComponent<Button>().interactable = !Warrant.isEyesFound;
        buttonWriter.GetComponent<Button>().interactable = !Warrant.isWriterFound;
        buttonPainter.GetComponent<Button>().interactable = !Warrant.isPainterFound;

        bool isAllLeadsFound = Warrant.isGenderFound && Warrant.isHairFound && Warrant.isEyesFound && Warrant.isWriterFound && Warrant.isPainterFound;
        // The reward button is disabled once all five values are revealed or an order exists, and
        // it is never enabled again in this method.
        if (isAllLeadsFound || string.Compare(Core.order_for, string.Empty) != 0)
        {
            GameObject.Find("btn_reward_clue").GetComponent<Button>().interactable = false;
        }
    }

    #endregion ads_logic
}
