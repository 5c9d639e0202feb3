/*
 * Drives the whole game through Host.Run with typed commands against the local GameServer and
 * checks each printed screen, from the quit dialog through naming a new agent to the fax brief,
 * ending when quitting is confirmed.
 */
using System.IO;
using Xunit;

public class HostTests : Play
{
    [Fact]
    public void TypedCommandsTakeANewAgentFromTheMenuToTheBriefAndQuit()
    {
        Connection.url = Server + "/sandiego/test.php";
        var output = new StringWriter();
        Host.Run(new StringReader("key escape\nButtonNo\nPlay\nset input_name Bond\nSetName\nGoMainMenu\nkey escape\nButtonYes\nPlay\n"), output, Server);
        // Removing carriage returns keeps the checks independent of line endings; splitting on the
        // prompt puts the screen produced by the nth command at index n.
        var screens = output.ToString().Replace("\r", "").Split("> ");
        Assert.Contains("txt_title: QUIT", screens[1]);
        Assert.DoesNotContain("txt_title", screens[2]);
        Assert.Contains("txt_message: Welcome to the agency. What is your name, agent?", screens[3]);
        Assert.Contains("== fax ==\ntxt_fax: - CASE RECEIVED -\n    \n    A painting by Goya", screens[5]);
        Assert.Contains("txt_title: QUIT", screens[7]);
        // The last chunk holds only the echoed ButtonYes, so the run stops there and the trailing
        // Play is never acted on.
        Assert.Equal("ButtonYes\n", screens[^1]);
    }
}
