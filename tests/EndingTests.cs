/*
 * Drives a case to its end through the Play helpers. It checks the end-game scene, the records
 * kept in PlayerPrefs and SaveDataEngine, the promotion thresholds, the score sheet and its
 * medals, and where the fax goes after a win or a defeat.
 */
using System.Collections.Generic;
using System.Linq;
using TalroDor.SharingSystem;
using UnityEngine;
using Xunit;

public class EndingTests : Play
{
    /// <summary>Reaches the suspect on the last round with the given warrant, 20 hours in; the clue adds 2.</summary>
    static void Catch(string order)
    {
        var mision = NewCase();
        SaveDataEngine.SetAgentName("Bond");
        Load<Core>("game");
        // The scenario at index 4 is the one these tests treat as the last round.
        Core.current_scenario = mision.scenarios[4].scenario;
        Core.order_for = order;
        // With the counter at 1, the search below counts as the second on the last round. It
        // therefore ends the case at once, without the warning that GameTests checks.
        Search.counter_last_round = 1;
        // These 20 hours plus the clue's 2 give the total time of 22 asserted after each ending.
        Core.timeSpent = 20;
        SearchAt("btn_1");
    }

    [Fact]
    public void CatchingTheSuspectWithTheRightWarrantWinsAndIsRecorded()
    {
        // Rounds start at 4. This win is also the first promotion, which lifts them to 5.
        Connection.rounds = 4;
        Catch("Carmen Ortega");
        Assert.Equal("end_game", Scene);
        Assert.Equal("Well done, agent Bond! You have arrested Carmen Ortega with the right warrant.", Text("txt_message"));
        Assert.True(Fax.victory);
        Assert.Equal(1, PlayerPrefs.GetInt("games_won"));
        Assert.Equal(5, PlayerPrefs.GetInt("rounds"));
        var share = GameObject.Find("VSSHARE").GetComponent<VSSHARE>();
        Assert.True(share.screenshotTaken && share.shareButtonOpen);

        // After a win GoFax leads to the score scene; after a defeat, in the next test, it leads
        // back to the fax.
        GameObject.Find("end_game").GetComponent<EndGame>().GoFax();
        Engine.Frame();
        Assert.Equal("score", Scene);
        // Total cases, solved cases, total hours and streak: one case, won, in 22 hours, with a
        // streak of 1.
        Assert.Equal(new[] { 1, 1, 22, 1 }, new[] { SaveDataEngine.GetTotalCases(), SaveDataEngine.GetSolvedCases(), SaveDataEngine.GetTotalTime(), SaveDataEngine.GetConsecutiveSolvedCases() });
    }

    [Fact]
    public void AWrongWarrantLosesAndTheDefeatResetsTheCaseAndTheStreak()
    {
        // A streak of 1 is set first, so the defeat can be seen to clear it to 0.
        SaveDataEngine.SetConsecutiveSolvedCases(StaticCommon.AddRemove.add);
        // Any name other than Carmen Ortega, the suspect of the case above, makes the warrant
        // wrong.
        Catch("Laura Blanc");
        Assert.Equal(EndGame.scene_status.warrant_not_stablished, EndGame.current_scene_status);
        Assert.Equal(Language.GetString("endgame_wrong_warrant"), Text("txt_message"));
        Assert.False(Fax.victory);
        Assert.False(GameObject.Find("VSSHARE").GetComponent<VSSHARE>().screenshotTaken);

        GameObject.Find("end_game").GetComponent<EndGame>().GoFax();
        Engine.Frame();
        Assert.Equal("fax", Scene);
        Assert.Equal(new[] { 1, 0, 22, 0 }, new[] { SaveDataEngine.GetTotalCases(), SaveDataEngine.GetSolvedCases(), SaveDataEngine.GetTotalTime(), SaveDataEngine.GetConsecutiveSolvedCases() });
        // Time spent, warrant options used and minimum travel time go back to 0, 0 and 2, the same
        // reset that abandoning a case gives.
        Assert.Equal(new[] { 0, 0, 2 }, new[] { Core.timeSpent, Core.warrantOptionsUsed, Core.minTravelTime });
    }

    [Fact]
    public void TimeRunningOutLosesWithTheDayAndTime()
    {
        NewCase();
        // The clock starts an hour past the deadline, so the game ends by time out.
        Core.start_date = Core.final_date.AddHours(1);
        Load<Core>("game");
        Engine.Frame();
        Engine.Frame();
        Assert.Equal("end_game", Scene);
        Assert.Equal(EndGame.scene_status.time_out, EndGame.current_scene_status);
        Assert.Equal(Language.GetString("endgame_no_time"), Text("txt_message"));
        // The time shown is the hour the clock had reached, one hour past the deadline.
        Assert.Equal(Core.final_date.AddHours(1).ToString("HH:mm"), Text("txt_time"));
        Engine.RunUntilIdle();
        // Once everything has run, start_date sits time_left hours before final_date again.
        Assert.Equal(Core.start_date.AddHours(Core.time_left), Core.final_date);
    }

    [Fact]
    public void PromotionsComeAtOneThreeSixNineAndThirteenWins()
    {
        Connection.rounds = 4;
        var promotions = new List<int>();
        // Each pass records a win through a winner ending and notes the win number whenever the
        // rank changes.
        for (int win = 1; win <= 14; win++)
        {
            int rank = SaveDataEngine.GetAgentRank();
            EndGame.SetEnding(EndGame.scene_status.winner, string.Empty, string.Empty, string.Empty);
            Load<EndGame>("end_game");
            if (SaveDataEngine.GetAgentRank() != rank)
                promotions.Add(win);
        }
        // The promotions are 2, 3, 3 and 4 wins apart. The fifth reaches Legend, and win 14 brings
        // no further promotion.
        Assert.Equal(new[] { 1, 3, 6, 9, 13 }, promotions);
        Assert.Equal((int)AgentRanks.Legend, SaveDataEngine.GetAgentRank());
        // Rounds rise by one per promotion from 4, so 4 + 5 = 9.
        Assert.Equal(9, PlayerPrefs.GetInt("rounds"));
    }

    [Fact]
    public void TheScoreAddsTimeWarrantAndStreakThenContinuesWithTheCaseValuesReset()
    {
        NewCase();
        Core.timeSpent = 10;
        Core.warrantOptionsUsed = 3;
        SaveDataEngine.SetConsecutiveSolvedCases(StaticCommon.AddRemove.add);
        var score = Load<Score>("score");
        // Ten hours score 16, a warrant with 3 of 5 options scores 600, and a streak of 1 scores
        // 100. The total is 16 + 600 + 100 = 716, which is not above 1400, so the rank is cherry
        // gum.
        Assert.Equal(new[] { "10 H", "16", "3/5", "600", "1", "100", "716", "CHERRY GUM" },
            new[] { score.textTimeNumber, score.textTimeScore, score.textWarrantNumber, score.textWarrantScore, score.textWinsNumber, score.textWinsScore, score.textTotalScore, score.textRankName }
                .Select(t => t.text));
        Assert.Equal(1, SaveDataEngine.GetCherryGums());
        // The continue button appears only after the sheet's timed display has run.
        Assert.False(score.objButton.activeSelf);
        Engine.RunUntilIdle();
        Assert.True(score.objButton.activeSelf);

        score.ActionContinue();
        Engine.Frame();
        Assert.Equal("fax", Scene);
        Assert.Equal(new[] { 0, 0, 2 }, new[] { Core.timeSpent, Core.warrantOptionsUsed, Core.minTravelTime });
    }

    [Fact]
    public void TheStreakIsCappedAtFiveAndEveryMedalThresholdIsStrict()
    {
        Core.timeSpent = 1;
        Core.minTravelTime = 0;
        var score = Load<Score>("score");
        // Cleared first, so the +5 is shown to come from this call.
        score.textWinsNumber.text = string.Empty;
        // A streak of 7 is capped at 5, worth 100 each.
        score.CalculateScore(1, 0, 0, 0, 7);
        Assert.Equal("+5", score.textWinsNumber.text);
        Assert.Equal("500", score.textWinsScore.text);

        var medals = new List<string>();
        // Each pair of totals is one point apart around a threshold. A total must be above 2200
        // for gold, above 1650 for silver and above 1400 for bronze.
        foreach (var (time, minTime, prizes) in new[] { (21, 1, 11), (1, 0, 11), (13, 4, 8), (30, 6, 8), (21, 1, 7), (1, 0, 7) })
        {
            score.CalculateScore(time, minTime, prizes, 0, 0);
            medals.Add(score.textTotalScore.text + " " + score.textRankName.text);
        }
        Assert.Equal(new[] { "2201 GOLD MEDAL", "2200 SILVER MEDAL", "1651 SILVER MEDAL", "1650 BRONZE MEDAL", "1401 BRONZE MEDAL", "1400 CHERRY GUM" }, medals);
        // Gold is 2201; silver is 2200 and 1651; bronze is 1650 and 1401. The three cherry gums
        // are 1400, the streak-only call, and the scoring done when the scene loads, as the
        // previous test shows.
        Assert.Equal(new[] { 1, 2, 2, 3 }, new[] { SaveDataEngine.GetGoldMedals(), SaveDataEngine.GetSilverMedals(), SaveDataEngine.GetBronzeMedals(), SaveDataEngine.GetCherryGums() });
    }

    [Fact]
    public void ANewCaseFaxTypesTheBriefAndSkipShowsItWhole()
    {
        NewCase();
        var fax = Load<Fax>("fax");
        // After 0.3 seconds only part of the brief has been typed, and continue is still hidden.
        Engine.Run(0.3);
        Assert.InRange(Text("txt_fax").Length, 1, Fax.story.Length - 1);
        Assert.False(GameObject.Find("btn_continue").activeSelf);
        // Skip fills in the whole brief within 0.1 seconds and shows continue.
        fax.Skip();
        Engine.Run(0.1);
        Assert.Equal(Fax.story, Text("txt_fax"));
        Assert.True(GameObject.Find("btn_continue").activeSelf);
        fax.Next();
        Engine.Frame();
        Assert.Equal("interlude", Scene);
    }

    [Fact]
    public void AfterADefeatTheFaxRetriesWithAnAdAndAfterAWinItAsksForANewCase()
    {
        NewCase();
        Fax.mision_finished = "Sorry, agent.";
        var fax = Load<Fax>("fax");
        Engine.RunUntilIdle();
        // A defeat prints the case-failed heading above the message.
        Assert.Equal("- CASE FAILED -\n\nSorry, agent.", Text("txt_fax"));
        Assert.Equal("RETRY", Text("txt_btn_continue"));
        Assert.True(GameObject.Find("btn_no").activeSelf);
        // Retrying after a defeat loads the fax again and leaves an interstitial ad loaded.
        fax.Next();
        Engine.Frame();
        Engine.Frame();
        Assert.Equal("fax", Scene);
        Assert.True(AdEngine.interstitialAd.IsLoaded());

        // A won case sends Next to the connection scene instead.
        Fax.mision_finished = "Congratulations, agent.";
        Fax.victory = true;
        Load<Fax>("fax").Next();
        Engine.Frame();
        Assert.Equal("connection", Scene);
    }
}
