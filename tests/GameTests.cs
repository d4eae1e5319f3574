/*
 * Drives App through PluginHost with scripted click and type commands and compares what it prints.
 * Play captures the console and splits it at the blank line Show leaves after each render. That
 * gives one page for the start and one for each accepted command, and any MessageBox text or
 * printed script sits at the top of the page that follows. The facts cover turns, wins and draws,
 * reset, the board size form with its validation, and an exception thrown from a click handler.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SilverlightApplication5;
using Stubs;
using Xunit;

public class GameTests
{
    const string Empty3 = "[Reset] [Board Size]\n[ ] [ ] [ ]\n[ ] [ ] [ ]\n[ ] [ ] [ ]";
    const string MiddleX = "[Reset] [Board Size]\n[ ] [ ] [ ]\n[ ] [X] [ ]\n[ ] [ ] [ ]";

    // Plays the commands as the example does and returns what the host printed, page by page.
    static string[] Play(App app, string commands)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        PluginHost.Run(app, new StringReader(commands));
        return output.ToString().TrimEnd().Split("\n\n");
    }

    /// <summary>
    /// Cell names are btn plus the row digit and the column digit, so "11 00" clicks btn11 and then
    /// btn00.
    /// </summary>
    static string Clicks(string cells) => string.Concat(cells.Split(' ').Select(cell => $"click btn{cell}\n"));

    /// <summary>
    /// Opens the size form, types the row count and presses Set, which is three commands and so
    /// three pages.
    /// </summary>
    static string Size(object rows) => $"click btnAddButton\ntype txtRows {rows}\nclick btnSet\n";

    static Control Rows(App app) => (Control)((FrameworkElement)app.RootVisual).FindName("txtRows");

    [Fact]
    public void StartShowsEmptyBoardAndHidesForm() => Assert.Equal(new[] { Empty3 }, Play(new App(), ""));

    [Fact]
    public void MovesAlternateAndFilledCellUsesNoTurn()
    {
        // The second click on btn11 finds the cell taken, so O, not X, takes btn00.
        var pages = Play(new App(), Clicks("11 11 00"));
        Assert.Equal("[Reset] [Board Size]\n[O] [ ] [ ]\n[ ] [X] [ ]\n[ ] [ ] [ ]", pages[^1]);
    }

    [Theory]
    [InlineData(3, "10 00 11 01 12", "The winner is Player 1")]
    [InlineData(3, "01 00 11 02 21", "The winner is Player 1")]
    [InlineData(3, "00 01 11 02 22", "The winner is Player 1")]
    [InlineData(3, "00 20 01 11 22 02", "The winner is Player 2")]
    [InlineData(4, "00 10 01 11 02 12 03", "The winner is Player 1")]
    public void LineWins(int rows, string moves, string result) => AssertGameEnds(rows, moves, result);

    [Theory]
    [InlineData(3, "00 01 02 11 10 12 21 20 22", "Game result is a draw")]
    [InlineData(3, "00 01 02 10 11 12 21 20 22", "The winner is Player 1")]
    [InlineData(4, "00 02 01 03 12 10 13 11 20 22 21 23 32 30 33 31", "Game result is a draw")]
    public void FullBoardDrawsUnlessLastMoveWins(int rows, string moves, string result) => AssertGameEnds(rows, moves, result);

    // The result shows once, on the last move, and then clicking any cell changes nothing.
    static void AssertGameEnds(int rows, string moves, string result)
    {
        var cells = string.Join(" ", Enumerable.Range(0, rows * rows).Select(k => $"{k / rows}{k % rows}"));
        var pages = Play(new App(), (rows == 3 ? "" : Size(rows)) + Clicks(moves) + Clicks(cells));
        // For 3 rows and five moves there are 1 + 5 + 9 = 15 pages, so end = 15 - 9 - 1 = 5, the
        // page of the fifth move; the nine clicks after it fill the remaining pages.
        int end = pages.Length - rows * rows - 1;
        Assert.Equal(end, Array.FindIndex(pages, page => !page.StartsWith("[Reset]")));
        // The result text heads that page, above a board identical to the final one, so no later
        // click changed anything.
        Assert.Equal(result + "\n" + pages[^1], pages[end]);
        Assert.Single(pages, page => !page.StartsWith("[Reset]"));
    }

    [Fact]
    public void ResetEmptiesFinishedGameAndXMovesFirst()
    {
        var pages = Play(new App(), Clicks("10 00 11 01 12") + "click btn_reset\n" + Clicks("11"));
        Assert.Equal(new[] { Empty3, MiddleX }, pages[^2..]);
    }

    [Fact]
    public void BoardSizeBuildsBoardAndKeepsItOnRejectedValues()
    {
        var app = new App();
        var pages = Play(app, Size(12) + Size(4) + Clicks("00") + Size("x") + "click btnCancel");
        // This is the page after btnAddButton: the form replaces the board, and Rows starts at 0.
        Assert.Equal("[Reset] [Board Size]\nRows: txtRows=\"0\"\nColumns: txtCols=\"\"\n[Set] [Cancel]", pages[1]);
        Assert.Contains("txtRows=\"12\" (Please enter a value between 1 - 9.)\n", pages[3]);
        Assert.Equal("[Reset] [Board Size]\n[X] [ ] [ ] [ ]\n[ ] [ ] [ ] [ ]\n[ ] [ ] [ ] [ ]\n[ ] [ ] [ ] [ ]", pages[7]);
        // Reopened after a valid size, the form still holds the last value, 4.
        Assert.Contains("txtRows=\"4\"\n", pages[8]);
        Assert.Contains("txtRows=\"x\" (The input string 'x' was not in a correct format.)", pages[10]);
        // Cancel brings back the 4 by 4 board with its X, as page 7 showed it.
        Assert.Equal(pages[7], pages[11]);
        Assert.Equal(Colors.Yellow, Rows(app).Background.Color);

        app = new App();
        // 0 lies outside 1 to 9; the following 1 builds a single cell, and the box loses its
        // yellow and its tooltip.
        Assert.Equal("[Reset] [Board Size]\n[ ]", Play(app, Size(0) + Size(1))[^1]);
        Assert.Equal(Colors.White, Rows(app).Background.Color);
        Assert.Null(Rows(app).GetValue(ToolTipService.ToolTipProperty));
    }

    [Fact]
    public void HandlerExceptionIsReportedAndGameGoesOn()
    {
        var app = new App();
        app.Startup += (s, e) => ((Button)((FrameworkElement)app.RootVisual).FindName("btn11")).Click += (b, a) => throw new InvalidOperationException("boom");
        var pages = Play(app, Clicks("11"));
        // The script printed for the thrown exception heads the page, and the board below it still
        // has X in the middle, so the host kept running.
        Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application boom   at ", pages[1]);
        Assert.EndsWith("\");\n" + MiddleX, pages[1]);
    }
}
