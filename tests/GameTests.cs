/*
 * Tests the game from start to end on one shared running instance. The RunningGame fixture serves
 * every test in GameTests, so the tests read and move shapes on the window's own thread through
 * On, and send real key presses and a click through xdotool. Shape names come by reflection from
 * the program's private static fields. The tests count each printed line as one timer tick. Shapes
 * stay where an earlier test left them, so most tests first put the shapes they check at known
 * places, and some call the tick handler tiktok directly to step the game exactly once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.SmallBasic.Library;
using Xunit;

/// <summary>
/// Starts the program once, as Program does, on a thread of its own under the X display, notes
/// where everything stands as soon as the window shows, and closes the window at the end so that
/// EndProgram returns.
/// </summary>
public sealed class RunningGame : IDisposable
{
    public readonly StringWriter Output = new StringWriter();
    public readonly Form Window;
    public readonly Dictionary<string, double[]> Start;
    public readonly int StartTicks;
    private readonly Thread thread;
    public RunningGame()
    {
        // The output is redirected before the program starts, so no printed line is lost, and the
        // tests count those lines as ticks.
        Console.SetOut(Output);
        thread = new Thread(_SmallBasicProgram._Main);
        // The thread is made STA to match Program's [STAThread] run, because the window is made
        // and run on this thread.
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        // Waits up to 30 s for the first form to become visible, which happens when EndProgram
        // runs it.
        SpinWait.SpinUntil(() => Application.OpenForms.Count > 0 && Application.OpenForms[0].Visible, 30000);
        Window = Application.OpenForms[0];
        // Reads the left and top of each named shape in one call on the window's thread, so no
        // tick can land between two of the reads.
        Start = On(() => new[] { "asfaltyol", "çizgi1", "çizgi2", "çizgi3", "çizgi4", "araba", "taş" }.ToDictionary(field => field, field => new[] { GameTests.Number(Shapes.GetLeft(GameTests.Shape(field))), GameTests.Number(Shapes.GetTop(GameTests.Shape(field))) }));
        StartTicks = Output.ToString().Count(character => character == '\n');
        var middle = On(() => Window.PointToScreen(new Point(300, 200)));
        // The click gives the window keyboard focus, so the key presses that later tests send with
        // xdotool reach its KeyDown and KeyUp handlers.
        Press("mousemove " + middle.X + " " + middle.Y + " click 1");
    }
    /// <summary>
    /// Runs read on the window's thread through Control.Invoke and returns its result. Ticks also
    /// run on that thread, so none can run part-way through a call.
    /// </summary>
    public T On<T>(Func<T> read)
    {
        return (T)Window.Invoke(read);
    }
    /// <summary>Acts on the X display as a user does, through xdotool.</summary>
    public void Press(string arguments)
    {
        Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false }).WaitForExit();
    }
    public void Dispose()
    {
        // Closing the window ends Application.Run, which lets EndProgram and then _Main return, so
        // Join can finish.
        Window.Invoke((Action)Window.Close);
        thread.Join();
    }
}

public class GameTests : IClassFixture<RunningGame>
{
    private readonly RunningGame game;
    public GameTests(RunningGame game)
    {
        this.game = game;
    }

    internal static Primitive Shape(string field)
    {
        // Reads the private static field of _SmallBasicProgram that has this name; it holds the
        // name that Shapes gave the shape.
        return (Primitive)typeof(_SmallBasicProgram).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    }
    internal static double Number(Primitive value)
    {
        return double.Parse(value.ToString(), CultureInfo.InvariantCulture);
    }
    private double Left(string field)
    {
        return game.On(() => Number(Shapes.GetLeft(Shape(field))));
    }
    private double Top(string field)
    {
        return game.On(() => Number(Shapes.GetTop(Shape(field))));
    }
    private void Place(string field, double left, double top)
    {
        game.On(() => { Shapes.Move(Shape(field), left, top); return 0; });
    }
    private string[] Lines()
    {
        return game.Output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
    }
    /// <summary>
    /// The car's tilt as drawn: -25 or 25 where only the point 45 px left or right of its centre
    /// and 30 px above it is purple, as it is when the car leans that way, else 0.
    /// </summary>
    private int Tilt()
    {
        return game.On(() =>
        {
            var bitmap = new Bitmap(600, 400);
            game.Window.DrawToBitmap(bitmap, new Rectangle(0, 0, 600, 400));
            // With the car at its start place (-75, -320), this samples x = 300 ± 45 at y = 300.
            int x = (int)Number(Shapes.GetLeft(Shape("araba"))) + 375, y = (int)Number(Shapes.GetTop(Shape("araba"))) + 620;
            bool leftPurple = bitmap.GetPixel(x - 45, y).ToArgb() == Color.Purple.ToArgb();
            bool rightPurple = bitmap.GetPixel(x + 45, y).ToArgb() == Color.Purple.ToArgb();
            // If both points are purple or neither is, the car counts as level; if only one is
            // purple, that side gives the tilt.
            return leftPurple == rightPurple ? 0 : leftPurple ? -25 : 25;
        });
    }

    [Fact]
    public void StartShowsTheRoadStripesCarAndStone()
    {
        Assert.Equal(new Size(600, 400), game.On(() => game.Window.ClientSize));
        Assert.Equal(Color.Green.ToArgb(), game.On(() => game.Window.BackColor.ToArgb()));
        // Each tick moves the stripes and the stone 5 px down. For example, with 3 ticks before
        // the reading, the stripes start at -60, 90, 240 and 390.
        double moved = 5 * game.StartTicks;
        Assert.Equal(new double[] { 150, 0 }, game.Start["asfaltyol"]);
        Assert.Equal(new double[] { 290, -75 + moved }, game.Start["çizgi1"]);
        Assert.Equal(new double[] { 290, 75 + moved }, game.Start["çizgi2"]);
        Assert.Equal(new double[] { 290, 225 + moved }, game.Start["çizgi3"]);
        Assert.Equal(new double[] { 290, 375 + moved }, game.Start["çizgi4"]);
        Assert.Equal(new double[] { -75, -320 }, game.Start["araba"]);
        // The stone's left is random, anywhere from -249 to 0.
        Assert.InRange(game.Start["taş"][0], -249, 0);
        Assert.Equal(-350 + moved, game.Start["taş"][1]);
    }

    [Fact]
    public void EachTickMovesTheStripesAndTheStoneDown()
    {
        var fields = new[] { "çizgi1", "çizgi2", "çizgi3", "çizgi4", "taş" };
        // The shapes are placed and the line count is read in one call, so the count matches those
        // places exactly.
        var before = game.On(() =>
        {
            for (int stripe = 0; stripe < 4; stripe++)
            {
                Shapes.Move(Shape(fields[stripe]), 290, stripe * 100);
            }
            Shapes.Move(Shape("taş"), -100, -300);
            return Lines().Length;
        });
        Thread.Sleep(1000);
        var after = game.On(() => fields.Select(field => Number(Shapes.GetTop(Shape(field)))).Concat(new double[] { Lines().Length }).ToArray());
        // The printed lines since the placement, one per tick, must number between 2 and 6 over
        // the 1 s sleep.
        double ticks = after[5] - before;
        Assert.InRange(ticks, 2, 6);
        // For example, 3 ticks move every top down by 15, giving 15, 115, 215, 315 and -285.
        Assert.Equal(new[] { 5 * ticks, 100 + 5 * ticks, 200 + 5 * ticks, 300 + 5 * ticks, -300 + 5 * ticks }, after.Take(5));
    }

    [Fact]
    public void EachTickPrintsTheStoneAndCarReadout()
    {
        int printed = game.On(() => Lines().Length);
        Assert.True(SpinWait.SpinUntil(() => game.On(() => Lines().Length) > printed, 5000));
        // The expected text is built in the same call as the read. A stone top of -350 and a car
        // top of -320 give "-300 - -20".
        var shown = game.On(() => new[] { Lines().Last(), (Number(Shapes.GetTop(Shape("taş"))) - 150 + 200) + " - " + (Number(Shapes.GetTop(Shape("araba"))) + 300) });
        Assert.Equal(shown[1], shown[0]);
    }

    [Fact]
    public void StripeWhoseTopReaches400JumpsBackTo195Above()
    {
        var stripes = new[] { "çizgi1", "çizgi2", "çizgi3", "çizgi4" };
        var places = game.On(() =>
        {
            foreach (var stripe in stripes)
            {
                Shapes.Move(Shape(stripe), 290, 395);
            }
            // One direct tick moves each top from 395 to 400, which reaches the limit, so every
            // stripe jumps back to -195.
            _SmallBasicProgram.tiktok();
            return stripes.Select(stripe => Shapes.GetLeft(Shape(stripe)).ToString() + "," + Shapes.GetTop(Shape(stripe)).ToString()).ToArray();
        });
        Assert.Equal(new[] { "290,-195", "290,-195", "290,-195", "290,-195" }, places);
    }

    [Fact]
    public void StoneDropsAgainOnceItsTopPasses150()
    {
        var places = game.On(() =>
        {
            Shapes.Move(Shape("taş"), -100, 150);
            // The first tick finds the stone at 150, which is not yet past the limit, so it moves
            // to 155. The second tick finds 155 past 150, so the stone drops again from the top:
            // -345, with a new random left.
            _SmallBasicProgram.tiktok();
            double topAt150 = Number(Shapes.GetTop(Shape("taş")));
            _SmallBasicProgram.tiktok();
            return new[] { topAt150, Number(Shapes.GetTop(Shape("taş"))), Number(Shapes.GetLeft(Shape("taş"))) };
        });
        Assert.Equal(155, places[0]);
        Assert.Equal(-345, places[1]);
        Assert.InRange(places[2], -249, 0);
    }

    [Theory]
    [InlineData("Left", -25)]
    [InlineData("Right", 25)]
    public void SteeringTiltsAndSlidesTheCarAndAnyReleaseStraightensIt(string key, int tiltAndSlide)
    {
        // The shared fixture keeps the places that earlier tests left, so the stone and the car
        // are first put at known spots.
        Place("taş", -250, -350);
        Place("araba", 0, -320);
        var slide = Stopwatch.StartNew();
        game.Press("keydown " + key);
        // Waits for the slide to start before checking the tilt that is drawn on the window.
        Assert.True(SpinWait.SpinUntil(() => Left("araba") != 0, 5000));
        Assert.Equal(tiltAndSlide, Tilt());
        game.Press("keyup " + key);
        // After the key is released, the car becomes level while the slide goes on, and it stops
        // 25 px to that side. The whole slide, timed from the key press, must take 0.9 to 3 s.
        Assert.True(SpinWait.SpinUntil(() => Tilt() == 0, 5000));
        Assert.True(SpinWait.SpinUntil(() => Left("araba") == tiltAndSlide, 5000));
        Assert.InRange(slide.ElapsedMilliseconds, 900, 3000);
    }

    [Theory]
    [InlineData("Left", -125)]
    [InlineData("Right", 125)]
    public void SteeringStopsAtTheRoadSide(string key, double side)
    {
        Place("araba", side, -320);
        // xdotool presses and releases Left or Right, then Up. The car rising to -325 shows both
        // keys were handled, and the 100 ms wait leaves time for any slide to start.
        game.Press("key " + key + " Up");
        Assert.True(SpinWait.SpinUntil(() => Top("araba") == -325, 5000));
        Thread.Sleep(100);
        Assert.Equal(side, Left("araba"));
    }

    [Theory]
    [InlineData("Up", -560, "Down", -555)]
    [InlineData("Down", -300, "Up", -305)]
    public void UpAndDownMoveTheCarOneStepWithinTheirBounds(string blocked, double bound, string other, double top)
    {
        Place("araba", 0, bound);
        // The blocked key must do nothing, so the first change comes from the other key: from
        // -560, Down gives -555, and from -300, Up gives -305.
        game.Press("key " + blocked + " " + other);
        Assert.True(SpinWait.SpinUntil(() => Top("araba") != bound, 5000));
        Assert.Equal(top, Top("araba"));
    }
}
