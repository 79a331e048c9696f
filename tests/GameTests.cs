using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The editor's and game's keyboard and mouse actions through the scene that player/ builds, driven by typed lines.
/// </summary>
public class GameTests : IDisposable
{
    private Player player = new Player();
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    // Runs the typed lines and returns what they print.
    private string Play(params string[] lines)
    {
        return Capture(() =>
        {
            foreach (string line in lines)
            {
                player.Run(line);
            }
        });
    }

    private static string Capture(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    private static string[] Lines(string output)
    {
        return output.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(line => line.TrimEnd('\r')).ToArray();
    }

    // Writes a course file; types and costs hold one line for each x.
    private string Write(string size, string[] types, string[] costs)
    {
        string file = Path.Combine(folder, "course");
        File.WriteAllLines(file + ".txt", new[] { size }.Concat(types).Concat(costs));
        return file;
    }

    // Loads a course and computes its flow.
    private string Load(string size, string[] types, string[] costs)
    {
        return Play("name " + Write(size, types, costs), "return", "f");
    }

    // A course one cell high: the tee at x = 0, then the given types and costs.
    private void Strip(string types, string costs)
    {
        string[] typeList = ("3 " + types).Split(' ');
        Load(typeList.Length + " 1", typeList, ("1 " + costs).Split(' '));
    }

    // Puts a ball on the tee and putts it at the velocity (vx, 0) by a drag from it.
    private string Putt(float vx)
    {
        return Play("b", "mouse 0.5 0.5", "press", "mouse " + (0.5f - vx / 3) + " 0.5 release");
    }

    private static Particle Ball()
    {
        return Scene.Objects.Select(obj => obj.GetComponent<Particle>()).FirstOrDefault(ball => ball != null);
    }

    private static Cell CellAt(int x, int y)
    {
        return Scene.Objects.Select(obj => obj.GetComponent<Cell>())
            .First(cell => cell != null && cell.transform.position.x == x + 0.5f && cell.transform.position.y == y + 0.5f);
    }

    [Fact]
    public void StartShowsGridSizeAndShots()
    {
        string[] shown = Lines(Play("show"));

        Assert.Equal(new[] { "Camera 0.00 0.00 -10.00", "Grid Size: 10", "Shots: 0" }, shown);
    }

    [Fact]
    public void ArrowKeysPanTheCamera()
    {
        string[] shown = Lines(Play("up right", "up", "left down", "left show"));

        Assert.Equal("Camera -0.05 0.05 -10.00", shown[0]);
    }

    [Fact]
    public void SizeKeysChangeTheGridSizeAndLabel()
    {
        string[] shown = Lines(Play(",", ",", ".", "g", "show"));

        Assert.Equal("Grid Size: 9", shown[1]);
        Assert.Equal(81, shown.Count(line => line.StartsWith("Cell ")));
    }

    [Fact]
    public void GMakesOneGridOfFairwaysTheFrameAfter()
    {
        Assert.DoesNotContain(Lines(Play("g show")), line => line.StartsWith("Cell "));

        string[] cells = Lines(Play("show")).Where(line => line.StartsWith("Cell ")).ToArray();
        Play("g", "wait 2");

        Assert.Equal(100, cells.Length);
        Assert.Equal("Cell 0.50 0.50 0.00 0.92 0.00 1.00 0.00", cells[0]);
        Assert.Equal("Cell 9.50 9.50 0.00 0.92 0.00 1.00 0.00", cells[99]);
        Assert.Equal(100, Scene.Objects.Count(obj => obj.GetComponent<Cell>() != null));
        Cell cell = CellAt(3, 7);
        Assert.Equal((0, 2), (cell.type, cell.baseCost));
        Assert.Equal(Color.clear, cell.triangle.GetComponent<Renderer>().material.color);
    }

    [Fact]
    public void FWithNoGridWarns()
    {
        Assert.Equal("Warning: Create a grid first.", Lines(Play("f"))[0]);
    }

    [Theory]
    [InlineData("3 0 0", "Error: Cannot Calculate Flow. No Hole!")]
    [InlineData("2 2 3", "Error: Cannot Calculate Flow. Multiple Holes!")]
    [InlineData("2 0 0", "Error: Cannot Calculate Flow. No Tee!")]
    [InlineData("2 3 3", "Error: Cannot Calculate Flow. Multiple Tees!")]
    public void FlowLogsACourseWithoutOneHoleAndOneTee(string types, string error)
    {
        Assert.Equal(new[] { error }, Lines(Load("3 1", types.Split(' '), new[] { "1", "1", "1" })));
    }

    [Fact]
    public void FlowSumsTheNeighboursDirections()
    {
        // x = 0: hole, fairway 3, tee; x = 1: rough 1, fairway 5, fairway 7; x = 2: fairway 5,
        // sand 5, water 9.
        Load("3 3", new[] { "2 0 3", "1 0 0", "0 4 5" }, new[] { "1 3 1", "1 5 7", "5 5 9" });

        // The lower cost on the left adds left, the higher ones above and up-right subtract up and
        // up-right; equal costs and the hole, tee and rough count nothing.
        Assert.Equal(new Vector2(-2, -2), CellAt(1, 1).flowVector);
        // At the edges only the neighbours inside the grid count.
        Assert.Equal(new Vector2(-2, -1), CellAt(0, 1).flowVector);
        Assert.Equal(new Vector2(1, -2), CellAt(2, 1).flowVector);
        Assert.Equal(new Vector2(-2, -2), CellAt(2, 2).flowVector);
        Assert.Equal(Vector2.zero, CellAt(1, 0).flowVector);
    }

    [Fact]
    public void VTogglesArrowsAlongTheFlow()
    {
        // Fairway costs 1 at (0, 1) and 5 at (1, 1): both flow left.
        Load("2 2", new[] { "3 0", "2 0" }, new[] { "1 1", "1 5" });

        string[] arrows = Lines(Play("v show")).Where(line => line.StartsWith("Triangle ")).ToArray();
        string[] hidden = Lines(Play("v show")).Where(line => line.StartsWith("Triangle ")).ToArray();

        Assert.Equal(new[] { "Triangle 0.50 1.50 0.00 0.00 0.00 1.00 90.00", "Triangle 1.50 1.50 0.00 0.00 0.00 1.00 90.00" }, arrows);
        Assert.Empty(hidden);
    }

    [Fact]
    public void ReturnSavesTheCourseAndLoadsItIntoANewGame()
    {
        string file = Path.Combine(folder, "saved");
        // Cost 3 at (1, 2), rough at (3, 4).
        string saved = Play("g", "mouse 1.5 2.5", "w", "mouse 3.5 4.5", "a", "name " + file, "return");

        string[] lines = File.ReadAllLines(file + ".txt");
        Assert.Equal("Save Successful!", Lines(saved)[0]);
        Assert.Equal(21, lines.Length);
        Assert.Equal("10 10", lines[0]);
        Assert.Equal("0 0 0 0 1 0 0 0 0 0 ", lines[4]);
        Assert.Equal("2 2 3 2 2 2 2 2 2 2 ", lines[12]);

        player = new Player();
        string[] shown = Lines(Play("name " + file, "return", "show"));
        Assert.Equal(100, shown.Count(line => line.StartsWith("Cell ")));
        Assert.Contains("Cell 1.50 2.50 0.00 0.84 0.00 1.00 0.00", shown);
        Assert.Contains("Cell 3.50 4.50 0.50 0.50 0.50 1.00 0.00", shown);
        Assert.Equal((1, 2), (CellAt(3, 4).type, CellAt(3, 4).baseCost));
    }

    [Fact]
    public void ReturnClosesTheCourseFileWhenSavingOrLoadingFails()
    {
        // Saving in the frame the grid is made, before its cells are built.
        string saved = Path.Combine(folder, "saved");
        Play("name " + saved, "g return");
        // Loading a course whose lines stop after the first row of types.
        player = new Player();
        string course = Write("2 2", new[] { "0 0" }, new string[0]);
        Play("name " + course, "return");

        // A file that is still held open can't be opened for sole use.
        new FileStream(saved + ".txt", FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        new FileStream(course + ".txt", FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
    }

    [Fact]
    public void EscapeQuits()
    {
        Console.SetIn(new StringReader("escape\nshow\n"));

        Assert.Equal("", Capture(Player.Main));
    }

    [Fact]
    public void IntegratorCapsTheSpeed()
    {
        Particle ball = new GameObject("Ball").AddComponent<Particle>();
        ball.MaxSpeed = 5;
        ball.Velocity = new Vector2(2, 0);
        ball.Acceleration = new Vector2(50, 0);
        Integrator.Integrate(ball);
        Assert.Equal(3, ball.Velocity.x, 4);

        ball.Velocity = new Vector2(8, 6);
        ball.Acceleration = Vector2.zero;
        Integrator.Integrate(ball);
        Assert.Equal(4, ball.Velocity.x, 4);
        Assert.Equal(3, ball.Velocity.y, 4);
        Assert.Equal(0.14f, ball.transform.position.x, 4);
    }

    [Fact]
    public void HoverKeysStepTheCellUnderThePointerAndWrap()
    {
        Play("g", "mouse 4.5 6.5");
        string[] colours = new[] { "s", "s", "w", "d", "a" }
            .Select(key => Lines(Play(key, "show")).Single(line => line.StartsWith("Cell 4.50 6.50 "))).ToArray();

        // Cost 1, 10 (dark green), 1, then type water and back to fairway.
        Assert.Equal(new[] { "0.00 1.00 0.00", "0.00 0.29 0.00", "0.00 1.00 0.00", "0.00 0.00 1.00", "0.00 1.00 0.00" },
            colours.Select(line => line.Substring(15, 14)));
        Assert.Equal((0, 2), (CellAt(4, 5).type, CellAt(4, 5).baseCost));
    }

    [Fact]
    public void BPutsABallOnTheTeeOnceTheFlowIsComputed()
    {
        // Sloped, so that the arrows show beneath the ball.
        Play("name " + Write("2 2", new[] { "0 0", "2 3" }, new[] { "1 2", "1 1" }), "return", "b", "wait 2");
        Assert.Null(Ball());

        player.game.shotCount = 4;
        string[] shown = Lines(Play("f", "v b", "show"));

        Assert.Equal("Shots: 0", shown[2]);
        Assert.Equal("Ball 1.50 1.50 1.00 1.00 1.00 1.00 0.00", shown.Last());
    }

    [Fact]
    public void PuttingLaunchesTheBallOppositeTheDragAndCountsOneShot()
    {
        Strip(string.Join(" ", Enumerable.Repeat("0", 39)), string.Join(" ", Enumerable.Repeat("1", 39)));

        // A drag of 4 units left: 12 units a second right, capped at 10.
        string launched = Putt(12);
        string[] first = Lines(Play("show"));
        Play("wait 500");
        float rest = Ball().transform.position.x;
        string[] stopped = Lines(Play("wait 10 show"));

        Assert.Equal("12", Lines(launched).Last());
        // One frame on the tee: 12 slowed a little, capped at 10, moves 0.2.
        Assert.Equal("Shots: 1", first[2]);
        Assert.StartsWith("Ball 0.70 0.50 ", first.Last());
        Assert.True(Ball().Stopped);
        Assert.Equal(rest, Ball().transform.position.x);
        Assert.InRange(rest, 25, 35);
        Assert.Equal("Shots: 1", stopped[2]);
    }

    // The ball's x where it comes to rest after a putt at 3 units a second along the strip.
    private float RestAfterPutt(string types, string costs)
    {
        Strip(types, costs);
        Putt(3);
        Play("wait 400");
        Assert.True(Ball().Stopped);
        return Ball().transform.position.x;
    }

    [Fact]
    public void FairwayAndSandSlowTheBallAndTheirSlopePushesIt()
    {
        float fairway = RestAfterPutt("0 0 0 0 0 0 0 0 2", "1 1 1 1 1 1 1 1 1");
        player = new Player();
        float sand = RestAfterPutt("4 4 4 4 4 4 4 4 2", "1 1 1 1 1 1 1 1 1");
        player = new Player();
        float uphill = RestAfterPutt("0 0 0 0 0 0 0 0 2", "1 2 3 4 5 6 7 8 9");

        Assert.InRange(fairway, 7, 8);
        Assert.InRange(sand, 1.5f, fairway - 2);
        Assert.InRange(uphill, 1.5f, fairway - 2);
    }

    [Fact]
    public void RoughTurnsTheBallBack()
    {
        float rest = RestAfterPutt("0 0 0 0 1 0 0 0 2", "1 1 1 1 1 1 1 1 1");

        Assert.InRange(rest, 1, 5);
    }

    [Fact]
    public void TheHoleTakesTheBallOutOfTheGame()
    {
        Strip("0 0 2 0", "1 1 1 1");
        Putt(3);
        string[] shown = Lines(Play("wait 100 show"));

        Assert.Null(Ball());
        Assert.Equal("Shots: 1", shown[2]);
    }

    [Fact]
    public void TheTeeSlowsTheBall()
    {
        Strip("0 2", "1 1");
        Putt(3);
        Play("wait 5");

        // Five frames on the tee, each taking 0.3 of the speed for 0.02 s.
        Assert.Equal(3 * MathF.Pow(0.994f, 5), Ball().Velocity.x, 4);
    }

    [Fact]
    public void WaterPutsTheBallBackInItsCellWithAPenalty()
    {
        Strip("0 0 5 0 2", "1 1 1 1 1");
        Putt(3);
        string[] shown = Lines(Play("wait 100 show"));

        Assert.Equal("Ball 2.50 0.50 1.00 1.00 1.00 1.00 0.00", shown.Last());
        Assert.True(Ball().Stopped);
        Assert.Equal("Shots: 2", shown[2]);
    }

    [Fact]
    public void OffTheGridTheBallIsRemoved()
    {
        Strip("0 2", "1 1");
        Putt(-3);
        Play("wait 30");

        Assert.Null(Ball());
    }

    [Fact]
    public void ZSetsTheShotsBackToZero()
    {
        Strip("0 0 0 2", "1 1 1 1");
        Putt(3);

        Assert.Equal("Shots: 1", Lines(Play("wait 100 show"))[2]);
        Assert.Equal("Shots: 0", Lines(Play("z show"))[2]);
    }
}
