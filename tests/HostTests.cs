using System.IO;
using Xunit;

public class HostTests : Play
{
    [Fact]
    public void TypedCommandsTakeANewAgentFromTheMenuToTheBrief()
    {
        Connection.url = Server + "/sandiego/test.php";
        var output = new StringWriter();
        Host.Run(new StringReader("Play\nset input_name Bond\nSetName\n"), output, Server);
        Assert.Contains("txt_message: Welcome to the agency. What is your name, agent?", output.ToString());
        Assert.Contains("== fax ==\ntxt_fax: - CASE RECEIVED -\n    \n    A painting by Goya", output.ToString().Replace("\r", ""));
    }
}
