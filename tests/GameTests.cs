/*
 * Plays the case scenes through the Play helpers: opening the game scene, the first-case tutorial,
 * searching places for clues, the last round, travel and its hours, the interlude, the brief and
 * suspect lists, and abandoning a case. Each test starts from NewCase and reads the scene back
 * through widget texts, sprite names and the states of the four game buttons.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play
{
    [Fact]
    public void TheGameOpensTheCaseAtItsFirstPlace()
    {
        var mision = NewCase();
        Load<Core>("game");
        Assert.Equal(29, Core.minTravelTime);
        Assert.Equal(mision.scenarios[0].scenario.initial_speech, Text("txt_message"));
        Assert.Equal("Seville\nSpain", Text("txt_city"));
        // Location art is a blank sprite named after its resource path, so the name shows which
        // picture was asked for.
        Assert.Equal("seville", GameObject.Find("image_location").GetComponent<Image>().sprite.name);
        Assert.Equal(Language.GetDayName(Core.start_date) + ", " + StaticCommon.GetTimeFormatted(Core.start_date), Text("txt_date_time"));
        Assert.False(GameObject.Find("image_tutorial").activeSelf);
        // With the tutorial done, all four game buttons start enabled.
        Assert.All(GameButtons, Assert.True);
    }

    [Fact]
    public void AFirstCaseWalksTheTutorialUntilSkipped()
    {
        // Without the tutorial flag, the case opens on the first tutorial message with every
        // button locked.
        NewCase(tutorialDone: false);
        var core = Load<Core>("game");
        Assert.Equal(Language.GetString("tutorial_message_1"), Text("txt_tutorial"));
        Assert.All(GameButtons, Assert.False);
        core.TutorialMessageClose();
        Assert.Equal(Language.GetString("tutorial_message_2"), Text("txt_tutorial"));
        core.TutorialMessageClose();
        Assert.False(GameObject.Find("image_tutorial").activeSelf);
        // After the second message, only the first button is unlocked.
        Assert.Equal(new[] { true, false, false, false }, GameButtons);

        core.TutorialSkip();
        // Skipping stores tutorial_done as 1 and unlocks every button.
        Assert.Equal(1, PlayerPrefs.GetInt("tutorial_done"));
        Assert.All(GameButtons, Assert.True);
    }

    [Fact]
    public void ATutorialClueLeadsToTravelAndTheClocksRestoreKeepsTheTutorialsBlock()
    {
        NewCase(tutorialDone: false);
        var core = Load<Core>("game");
        core.TutorialMessageClose();
        core.TutorialMessageClose();
        // A clue during the tutorial brings up the third message and locks the buttons again.
        SearchAt("btn_1");
        Assert.Equal(Language.GetString("tutorial_message_3"), Text("txt_tutorial"));
        Assert.All(GameButtons, Assert.False);
        GameObject.Find("game").GetComponent<Core>().TutorialMessageClose();
        // Closing that message unlocks the first two buttons.
        Assert.Equal(new[] { true, true, false, false }, GameButtons);
    }

    [Fact]
    public void TheButtonsAreBlockedWhileTheClockRunsAndComeBackAfter()
    {
        NewCase();
        Load<Core>("game");
        var search = Load<Search>("search");
        Select("btn_1");
        // GetClue starts the clock. At 0.2 seconds in, the buttons are locked and the game scene
        // is still loaded.
        search.GetClue();
        Engine.Run(0.2);
        Assert.Equal("game", Scene);
        Assert.All(GameButtons, Assert.False);
        Engine.RunUntilIdle();
        Assert.All(GameButtons, Assert.True);
    }

    [Fact]
    public void APlaceGivesItsWitnessClueAndEachFurtherClueThereCostsMore()
    {
        var scenario = NewCase().scenarios[0].scenario;
        // The clock is set to 14:00 on the start day. The three searches below take 2, 3 and 4
        // hours, so it ends at 23:00.
        var start = Core.start_date = Core.start_date.Date.AddHours(14);
        Load<Core>("game");
        Load<Search>("search");
        // The three place buttons show the scenario's places in order.
        Assert.Equal(scenario.places, new[] { "txt_btn_1", "txt_btn_2", "txt_btn_3" }.Select(Text));
        SearchAt("btn_2");
        // The second place gives the second clue and the second witness, whose picture is a blank
        // sprite named after the person.
        Assert.Equal(scenario.clues[1], Text("txt_witness_message"));
        Assert.Equal(scenario.people[1], GameObject.Find("image_witness").GetComponent<Image>().sprite.name);
        SearchAt("btn_1");
        SearchAt("btn_3");
        Assert.Equal(scenario.clues[2], Text("txt_witness_message"));
        // The first search costs 2 hours, and each further clue costs 1 hour more than the last.
        Assert.Equal(2 + 3 + 4, Core.timeSpent);
        Assert.Equal(start.AddHours(9), Core.start_date);
    }

    [Fact]
    public void OnTheLastRoundTheFirstClueWarnsAndTheSecondEndsTheCase()
    {
        var mision = NewCase();
        Load<Core>("game");
        Core.current_scenario = mision.scenarios[4].scenario;
        SearchAt("btn_1");
        // The first clue on the last round only warns.
        Assert.Equal(Language.GetString("last_movement") + Language.GetString("last_movement_advice"), Text("txt_message"));
        SearchAt("btn_2");
        Assert.Equal("end_game", Scene);
        Assert.Equal(EndGame.scene_status.warrant_not_stablished, EndGame.current_scene_status);
        // Reaching the end without a warrant gives the no-warrant message.
        Assert.Equal(Language.GetString("endgame_no_warrant"), Text("txt_message"));
    }

    [Fact]
    public void TravelOffersTheEntriesAndThenTheWayBack()
    {
        NewCase();
        Load<Core>("game");
        var travel = Load<Travel>("travel");
        // The names are sorted because the order of destinations on the buttons is not assumed.
        // The first trip offers three, so the fourth button is hidden and no way back is shown.
        Assert.Equal(new[] { "Italy", "Peru", "Russia" }, new[] { "btn_1", "btn_2", "btn_3" }.Select(Text).OrderBy(t => t));
        Assert.False(GameObject.Find("btn_4").activeSelf);
        Assert.False(GameObject.Find("image_travel_back").GetComponent<Image>().enabled);

        // Picks whichever button shows Italy.
        Select(new[] { "btn_1", "btn_2", "btn_3" }.First(b => Text(b) == "Italy"));
        travel.SelectDestination();
        Engine.RunUntilIdle();
        Assert.Equal("Rome\nItaly", Text("txt_city"));
        Load<Travel>("travel");
        // After a trip, the first button leads back to the country just left and the return image
        // shows. Three new destinations fill buttons 2 to 4.
        Assert.Equal("Spain", Text("btn_1"));
        Assert.True(GameObject.Find("image_travel_back").GetComponent<Image>().enabled);
        Assert.Equal(new[] { "Denmark", "Japan", "Kenya" }, new[] { "btn_2", "btn_3", "btn_4" }.Select(Text).OrderBy(t => t));

        // In the last scenario, when the only entry is the previous country, only the way back is
        // offered.
        var last = Core.current_scenario = NewCase().scenarios[4].scenario;
        last.previous_country = "Mexico";
        last.travel = new[] { "Mexico" };
        Load<Travel>("travel");
        Assert.Equal("Mexico", Text("btn_1"));
        Assert.False(GameObject.Find("btn_2").activeSelf);
    }

    [Fact]
    public void ATripTakesTheZonesHoursAndAnArrivalAtNightAddsSleep()
    {
        NewCase();
        Load<Core>("game");
        var night = Core.start_date.Date.AddHours(22);
        Core.start_date = night;
        var travel = Load<Travel>("travel");
        Select(new[] { "btn_1", "btn_2", "btn_3" }.First(b => Text(b) == "Peru"));
        travel.SelectDestination();
        // Peru is 3 hours away.
        Assert.Equal(3, Core.calculate_travel_time);
        Engine.RunUntilIdle();
        // Leaving at 22:00 arrives at 01:00, and the night arrival adds 9 hours, so the clock
        // reaches 10:00 the next day.
        Assert.Equal(night.AddHours(3 + 9), Core.start_date);

        travel = Load<Travel>("travel");
        Select("btn_1");
        travel.SelectDestination();
        Engine.RunUntilIdle();
        Assert.Equal("Seville\nSpain", Text("txt_city"));
        // The way back lands at 13:00, a daytime arrival, so only its 3 hours are added.
        Assert.Equal(night.AddHours(3 + 9 + 3), Core.start_date);
        // Time spent counts the two 3-hour flights, 6 hours in all, but not the sleep.
        Assert.Equal(6, Core.timeSpent);
    }

    [Fact]
    public void TheInterludeGoesOnToTheGameAfterThePlane()
    {
        NewCase();
        Load<Interlude>("interlude");
        // At 1.5 seconds the title is hidden but the interlude is still playing; one more second
        // moves on to the game.
        Engine.Run(1.5);
        Assert.False(GameObject.Find("obj_title").activeSelf);
        Assert.Equal("interlude", Scene);
        Engine.Run(1);
        Assert.Equal("game", Scene);
    }

    [Fact]
    public void TheDataScenesShowTheBriefAndEverySuspectsTraits()
    {
        var mision = NewCase();
        Fax.story = "THE BRIEF";
        Load<MissionData>("mission_data");
        Assert.Equal("THE BRIEF", Text("txt_message"));

        Load<SuspectsData>("suspects_data");
        // The list is the parent of the object named Image, with one child per suspect in the
        // case's order.
        var list = GameObject.Find("Image").transform.parent;
        // Each child's first text is the name and its second the traits. A child without texts
        // would get two new empty ones, so a missing entry fails the match instead of throwing.
        var entries = Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i).GetComponents<Text>()).ToList();
        Assert.Equal(mision.suspects.Select(s => s.name + " " + s.surname), entries.Select(e => e[0].text));
        // The fourth suspect's traits, one per line.
        Assert.Equal("Gender: Male\nHair: Red\nEyes: Green\nWriter: Tolstoy\nPainter: Goya", entries[3][1].text);
    }

    [Fact]
    public void AbandoningTheCaseResetsItAndGoesToTheMenu()
    {
        NewCase();
        Load<Core>("game");
        // Case state is filled in so that the reset after abandoning can be seen.
        Core.order_for = "Carmen Ortega";
        Warrant.finalHair = "Red";
        Search.counter_last_round = 1;
        Load<MissionData>("mission_data").ButtonQuit();
        var box = GameObject.Find("messageBox(Clone)").GetComponent<MessageBox>();
        Assert.Equal("ABANDON CASE", box.transform.Find("txt_title").GetComponent<Text>().text);
        Assert.Equal("Do you want to abandon this case?", box.transform.Find("txt_message").GetComponent<Text>().text);
        box.ButtonYes();
        Engine.Frame();
        Assert.Equal("main_menu", Scene);
        // The chosen name and the hair picked on the warrant are both cleared.
        Assert.Equal(new[] { "", "" }, new[] { Core.order_for, Warrant.finalHair });
        Assert.False(Core.game_started);
        Assert.Equal(0, Search.counter_last_round);
        Assert.Equal(new[] { 0, 0, 2 }, new[] { Core.timeSpent, Core.warrantOptionsUsed, Core.minTravelTime });
    }
}
