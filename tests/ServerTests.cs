/*
 * Runs the network scenes against the local GameServer: registering a new agent and receiving a
 * case, falling back to a secondary server, and sending and voting on clues. Down names a loopback
 * address that the tests expect to fail, so failures can be forced per request. After each action,
 * Engine.RunUntilIdle lets the requests and the scene changes finish before anything is asserted.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ServerTests : Play
{
    /// <summary>
    /// Port 1 on loopback; every use here expects the connection to fail.
    /// </summary>
    const string Down = "http://127.0.0.1:1/sandiego/test.php";

    [Fact]
    public void ANewAgentGivesANameAndTheCaseReachesTheFax()
    {
        Connection.url = Server + "/sandiego/test.php";
        var connection = Load<Connection>("connection");
        Assert.Equal(Language.GetString("agent_name_ask"), Text("txt_message"));

        // The name is typed into the field before SetName reads it.
        GameObject.Find("input_name").GetComponent<InputField>().text = "Bond";
        connection.SetName();
        Engine.RunUntilIdle();

        Assert.Equal("Bond", SaveDataEngine.GetAgentName());
        Assert.Equal("fax", Scene);
        Assert.StartsWith("- CASE RECEIVED -\n\n" + Core.mision_retrieved.initial_speech, Text("txt_fax"));
        // The deadline is the start date plus time_left hours.
        Assert.Equal(Core.start_date.AddHours(Core.time_left), Core.final_date);
    }

    [Fact]
    public void TheSecondaryServerStandsInThenBothDownFail()
    {
        SaveDataEngine.SetAgentName("Bond");
        // With the primary down, loading continues through the secondary, and Connection.url is
        // switched to it for later calls.
        Connection.url = Down;
        StaticCommon.urlSecondary = Server + "/sandiego/test.php";
        Load<Connection>("connection");
        Engine.RunUntilIdle();
        Assert.Equal("fax", Scene);
        Assert.Equal(StaticCommon.urlSecondary, Connection.url);

        // With both down, the scene stays on connection and shows the failure message.
        Connection.url = StaticCommon.urlSecondary = Down;
        Load<Connection>("connection");
        Engine.RunUntilIdle();
        Assert.Equal("connection", Scene);
        Assert.Equal(Language.GetString("connection_failed"), Text("txt_message"));
    }

    [Fact]
    public void SendClueListsCountriesSendsAClueAndVotesOnIt()
    {
        StaticCommon.url_send_clue = Server + "/sandiego/clues/sendclue.php";
        // Only the secondary clue server is down, so every call here succeeds through the primary.
        StaticCommon.url_send_clue_secondary = Down;
        var send = Load<SendClues>("send_clues");
        Engine.RunUntilIdle();
        var countries = GameObject.Find("dropdown_country").GetComponent<Dropdown>();
        // Index 0 is a blank entry, followed by the countries sent by the server.
        Assert.Equal(new[] { "", "Spain", "Italy", "Japan" }, countries.options.Take(4).Select(o => o.text));

        // Index 2 is Italy, which the vote text shows later.
        countries.value = 2;
        GameObject.Find("dropdown_language").GetComponent<Dropdown>().value = 1;
        // No clue text has been entered yet, so nothing is sent and the result panel stays hidden.
        send.SendClue();
        Engine.RunUntilIdle();
        Assert.False(send.PanelDone.activeSelf);

        GameObject.Find("input_clue").GetComponent<InputField>().text = "They drink espresso standing up.";
        send.SendClue();
        Engine.RunUntilIdle();
        Assert.Equal("CLUE SENT. THANK YOU!", send.ResultText.text);
        send.DoneButton();
        Assert.Equal(string.Empty, GameObject.Find("input_clue").GetComponent<InputField>().text);

        send.SwitchMode();
        Engine.RunUntilIdle();
        Assert.Equal("Country: Italy\n\nThey drink espresso standing up.", send.ClueToVoteText.text);
        EventSystem.current.SetSelectedGameObject(send.YesButton.gameObject);
        // The vote address is a private field, reached by reflection and pointed at Down to make
        // this vote fail.
        var url = typeof(SendClues).GetField("url", BindingFlags.NonPublic | BindingFlags.Instance);
        url.SetValue(send, Down);
        send.VoteButton();
        Engine.RunUntilIdle();
        Assert.True(send.PanelDone.activeSelf);
        Assert.Equal(Language.GetString("connection_failed"), send.ResultText.text);
        // userAssigned is only stored after a vote succeeds.
        Assert.False(PlayerPrefs.HasKey("userAssigned"));

        url.SetValue(send, StaticCommon.url_send_clue);
        // DoneButton closes the failure panel before the vote is retried against the working
        // server.
        send.DoneButton();
        Engine.RunUntilIdle();
        send.VoteButton();
        Engine.RunUntilIdle();
        Assert.Equal(Language.GetString("send_clue_voted"), send.ResultText.text);
        Assert.StartsWith("agent-", PlayerPrefs.GetString("userAssigned"));
    }

    [Fact]
    public void WithBothClueServersDownNothingIsSentAndNoClueIsOffered()
    {
        StaticCommon.url_send_clue = StaticCommon.url_send_clue_secondary = Down;
        var send = Load<SendClues>("send_clues");
        Engine.RunUntilIdle();
        GameObject.Find("input_clue").GetComponent<InputField>().text = "It rains a lot.";
        GameObject.Find("dropdown_language").GetComponent<Dropdown>().value = 1;
        send.SendClue();
        Engine.RunUntilIdle();
        Assert.False(send.PanelDone.activeSelf);

        send.SwitchMode();
        Engine.RunUntilIdle();
        // With no server reachable, no clue is fetched, the failure message takes its place and
        // voting Yes is disabled.
        Assert.Equal(Language.GetString("connection_failed"), send.ClueToVoteText.text);
        Assert.False(send.YesButton.interactable);
    }
}
