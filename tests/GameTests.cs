using System;
using System.IO;
using SilverlightApplication5;
using Stubs;
using Xunit;

public class GameTests
{
    const string Empty3 = "[Reset] [Board Size]\n[ ] [ ] [ ]\n[ ] [ ] [ ]\n[ ] [ ] [ ]";

    // Plays the commands as the example does and returns what the host printed, page by page.
    static string[] Play(App app, string commands)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        PluginHost.Run(app, new StringReader(commands));
        return output.ToString().TrimEnd().Split("\n\n");
    }

    [Fact]
    public void StartShowsEmptyBoardAndHidesForm() => Assert.Equal(new[] { Empty3 }, Play(new App(), ""));
}
