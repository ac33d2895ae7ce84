/// <summary>
/// Runs a small driving scene in the Small Basic graphics window. A black road with four white
/// markings and a stone image scroll down on a 200 ms timer, while the arrow keys steer and tilt a
/// car image. _Main creates every shape, stores the handles in the static fields that all handlers
/// share, and subscribes tiktok to the timer and the two key handlers to the window. ilerleme is
/// the single step size for scrolling on each tick and for car movement on each key press. Each
/// tick also logs offset positions of the stone and the car to the text window.
/// </summary>
internal sealed class _SmallBasicProgram
{
    /// <summary>
    /// Handle of the 300x400 black rectangle. It is moved to x=150, which centres it in the
    /// 600-pixel window, and it is never moved again.
    /// </summary>
    private static Microsoft.SmallBasic.Library.Primitive asfaltyol;
    /// <summary>
    /// Handles of the four 20x100 white markings at x=290, the road's centre of 300 minus half
    /// their width. They start 150 pixels apart, and only tiktok moves them.
    /// </summary>
    private static Microsoft.SmallBasic.Library.Primitive çizgi1;
    private static Microsoft.SmallBasic.Library.Primitive çizgi2;
    private static Microsoft.SmallBasic.Library.Primitive çizgi3;
    private static Microsoft.SmallBasic.Library.Primitive çizgi4;
    private static Microsoft.SmallBasic.Library.Primitive adres;
    private static Microsoft.SmallBasic.Library.Primitive araba;
    /// <summary>
    /// Pixel step shared by all motion. Markings and the stone fall this far each tick, Up and Down
    /// move the car this far, and Left and Right animate over five times this distance.
    /// </summary>
    private static Microsoft.SmallBasic.Library.Primitive ilerleme;
    private static Microsoft.SmallBasic.Library.Primitive taş_adres;
    /// <summary>
    /// Handle of the stone image. tiktok moves it down and sends it back above the window at a
    /// random horizontal offset.
    /// </summary>
    private static Microsoft.SmallBasic.Library.Primitive taş;
    internal static void _Main()
    {
        Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.BeginProgram();
        Microsoft.SmallBasic.Library.GraphicsWindow.Width = (Microsoft.SmallBasic.Library.Primitive)600d;
        Microsoft.SmallBasic.Library.GraphicsWindow.Height = (Microsoft.SmallBasic.Library.Primitive)400d;
        Microsoft.SmallBasic.Library.GraphicsWindow.BackgroundColor = (Microsoft.SmallBasic.Library.Primitive)"Green";
        Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = (Microsoft.SmallBasic.Library.Primitive)"Black";
        asfaltyol = Microsoft.SmallBasic.Library.Shapes.AddRectangle((Microsoft.SmallBasic.Library.Primitive)300d, (Microsoft.SmallBasic.Library.Primitive)400d);
        Microsoft.SmallBasic.Library.Shapes.Move(asfaltyol, (Microsoft.SmallBasic.Library.Primitive)150d, (Microsoft.SmallBasic.Library.Primitive)0d);
        Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = (Microsoft.SmallBasic.Library.Primitive)"White";
        çizgi1 = Microsoft.SmallBasic.Library.Shapes.AddRectangle((Microsoft.SmallBasic.Library.Primitive)20d, (Microsoft.SmallBasic.Library.Primitive)100d);
        // A top of -75 starts this marking partly above the window. With the others at 75, 225 and
        // 375, the markings cover the whole 400-pixel height from the first frame.
        Microsoft.SmallBasic.Library.Shapes.Move(çizgi1, (Microsoft.SmallBasic.Library.Primitive)290d, -(Microsoft.SmallBasic.Library.Primitive)75d);
        çizgi2 = Microsoft.SmallBasic.Library.Shapes.AddRectangle((Microsoft.SmallBasic.Library.Primitive)20d, (Microsoft.SmallBasic.Library.Primitive)100d);
        Microsoft.SmallBasic.Library.Shapes.Move(çizgi2, (Microsoft.SmallBasic.Library.Primitive)290d, (Microsoft.SmallBasic.Library.Primitive)75d);
        çizgi3 = Microsoft.SmallBasic.Library.Shapes.AddRectangle((Microsoft.SmallBasic.Library.Primitive)20d, (Microsoft.SmallBasic.Library.Primitive)100d);
        Microsoft.SmallBasic.Library.Shapes.Move(çizgi3, (Microsoft.SmallBasic.Library.Primitive)290d, (Microsoft.SmallBasic.Library.Primitive)225d);
        çizgi4 = Microsoft.SmallBasic.Library.Shapes.AddRectangle((Microsoft.SmallBasic.Library.Primitive)20d, (Microsoft.SmallBasic.Library.Primitive)100d);
        Microsoft.SmallBasic.Library.Shapes.Move(çizgi4, (Microsoft.SmallBasic.Library.Primitive)290d, (Microsoft.SmallBasic.Library.Primitive)375d);
        adres = (Microsoft.SmallBasic.Library.Primitive)"mor-araba.png";
        araba = Microsoft.SmallBasic.Library.Shapes.AddImage(adres);
        Microsoft.SmallBasic.Library.Shapes.Zoom(araba, (Microsoft.SmallBasic.Library.Primitive)0.1, (Microsoft.SmallBasic.Library.Primitive)0.1);
        // The move is relative: it shifts the car 75 left and 320 up from where AddImage placed
        // it. The bounds in tuşabasıldı are tested against these same GetLeft and GetTop values.
        Microsoft.SmallBasic.Library.Shapes.Move(araba, Microsoft.SmallBasic.Library.Shapes.GetLeft(araba) - (Microsoft.SmallBasic.Library.Primitive)75d, Microsoft.SmallBasic.Library.Shapes.GetTop(araba) - (Microsoft.SmallBasic.Library.Primitive)320d);
        // At 5 pixels per 200 ms tick, scrolling runs at 25 pixels per second. This interval also
        // sets how long the car's sideways animation takes.
        Microsoft.SmallBasic.Library.Timer.Interval = (Microsoft.SmallBasic.Library.Primitive)200d;
        Microsoft.SmallBasic.Library.Timer.Tick += new Microsoft.SmallBasic.Library.SmallBasicCallback(tiktok);
        ilerleme = (Microsoft.SmallBasic.Library.Primitive)5d;
        taş_adres = (Microsoft.SmallBasic.Library.Primitive)"taş.png";
        taş = Microsoft.SmallBasic.Library.Shapes.AddImage(taş_adres);
        Microsoft.SmallBasic.Library.Shapes.Zoom(taş, (Microsoft.SmallBasic.Library.Primitive)0.1, (Microsoft.SmallBasic.Library.Primitive)0.1);
        // GetRandomNumber(250) returns a whole number from 1 to 250, so x falls between -249 and
        // 0. A y of -350 starts the stone well below its respawn trigger of 150.
        Microsoft.SmallBasic.Library.Shapes.Move(taş, -(Microsoft.SmallBasic.Library.Primitive)250d + Microsoft.SmallBasic.Library.Math.GetRandomNumber((Microsoft.SmallBasic.Library.Primitive)250d), -(Microsoft.SmallBasic.Library.Primitive)350d);
        // KeyDown tilts and moves the car, and KeyUp straightens it again.
        Microsoft.SmallBasic.Library.GraphicsWindow.KeyDown += new Microsoft.SmallBasic.Library.SmallBasicCallback(tuşabasıldı);
        Microsoft.SmallBasic.Library.GraphicsWindow.KeyUp += new Microsoft.SmallBasic.Library.SmallBasicCallback(tuşbırakıldı);
        Microsoft.SmallBasic.Library.TextWindow.PauseIfVisible();
        Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.EndProgram();
    }
    /// <summary>
    /// Timer callback. It steps the four markings and the stone down by ilerleme, wraps any that
    /// have passed their limit, then writes one log line.
    /// </summary>
    internal static void tiktok()
    {
        Microsoft.SmallBasic.Library.Shapes.Move(çizgi1, Microsoft.SmallBasic.Library.Shapes.GetLeft(çizgi1), Microsoft.SmallBasic.Library.Shapes.GetTop(çizgi1) + ilerleme);
        Microsoft.SmallBasic.Library.Shapes.Move(çizgi2, Microsoft.SmallBasic.Library.Shapes.GetLeft(çizgi2), Microsoft.SmallBasic.Library.Shapes.GetTop(çizgi2) + ilerleme);
        Microsoft.SmallBasic.Library.Shapes.Move(çizgi3, Microsoft.SmallBasic.Library.Shapes.GetLeft(çizgi3), Microsoft.SmallBasic.Library.Shapes.GetTop(çizgi3) + ilerleme);
        Microsoft.SmallBasic.Library.Shapes.Move(çizgi4, Microsoft.SmallBasic.Library.Shapes.GetLeft(çizgi4), Microsoft.SmallBasic.Library.Shapes.GetTop(çizgi4) + ilerleme);
        // A marking whose top reaches 400 has left the window and goes back to -195. For example,
        // çizgi4 starts at 375, reaches 400 on the fifth tick, and is reset in that same tick, so
        // it misses that tick's step. The four checks are independent, so their order does not
        // matter.
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((Microsoft.SmallBasic.Library.Shapes.GetTop(çizgi4) >= (Microsoft.SmallBasic.Library.Primitive)400d)))
        {
            Microsoft.SmallBasic.Library.Shapes.Move(çizgi4, (Microsoft.SmallBasic.Library.Primitive)290d, -(Microsoft.SmallBasic.Library.Primitive)195d);
        }
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((Microsoft.SmallBasic.Library.Shapes.GetTop(çizgi3) >= (Microsoft.SmallBasic.Library.Primitive)400d)))
        {
            Microsoft.SmallBasic.Library.Shapes.Move(çizgi3, (Microsoft.SmallBasic.Library.Primitive)290d, -(Microsoft.SmallBasic.Library.Primitive)195d);
        }
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((Microsoft.SmallBasic.Library.Shapes.GetTop(çizgi2) >= (Microsoft.SmallBasic.Library.Primitive)400d)))
        {
            Microsoft.SmallBasic.Library.Shapes.Move(çizgi2, (Microsoft.SmallBasic.Library.Primitive)290d, -(Microsoft.SmallBasic.Library.Primitive)195d);
        }
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((Microsoft.SmallBasic.Library.Shapes.GetTop(çizgi1) >= (Microsoft.SmallBasic.Library.Primitive)400d)))
        {
            Microsoft.SmallBasic.Library.Shapes.Move(çizgi1, (Microsoft.SmallBasic.Library.Primitive)290d, -(Microsoft.SmallBasic.Library.Primitive)195d);
        }
        // The respawn check runs before this tick's step, so a respawned stone ends the tick at
        // -345. From -350 the stone reaches 155 after 101 ticks, because -350 + 5 * 101 = 155, and
        // it is respawned on the next tick.
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((Microsoft.SmallBasic.Library.Shapes.GetTop(taş) > (Microsoft.SmallBasic.Library.Primitive)150d)))
        {
            Microsoft.SmallBasic.Library.Shapes.Move(taş, -(Microsoft.SmallBasic.Library.Primitive)250d + Microsoft.SmallBasic.Library.Math.GetRandomNumber((Microsoft.SmallBasic.Library.Primitive)250d), -(Microsoft.SmallBasic.Library.Primitive)350d);
        }
        Microsoft.SmallBasic.Library.Shapes.Move(taş, Microsoft.SmallBasic.Library.Shapes.GetLeft(taş), Microsoft.SmallBasic.Library.Shapes.GetTop(taş) + ilerleme);
        // Each tick writes the stone's top minus 150 plus 200 (net plus 50), then " - ", then the
        // car's top plus 300.
        Microsoft.SmallBasic.Library.TextWindow.Write(Microsoft.SmallBasic.Library.Shapes.GetTop(taş) - (Microsoft.SmallBasic.Library.Primitive)150d + (Microsoft.SmallBasic.Library.Primitive)200d);
        Microsoft.SmallBasic.Library.TextWindow.Write((Microsoft.SmallBasic.Library.Primitive)" - ");
        Microsoft.SmallBasic.Library.TextWindow.Write(Microsoft.SmallBasic.Library.Shapes.GetTop(araba) + (Microsoft.SmallBasic.Library.Primitive)300d);
        // WriteLine of an empty string ends the line begun by the Write calls above.
        Microsoft.SmallBasic.Library.TextWindow.WriteLine((Microsoft.SmallBasic.Library.Primitive)"");
    }
    /// <summary>
    /// KeyDown handler. LastKey names the pressed key, and each arrow branch also requires a bound
    /// on the car's position before it acts. Because the test uses the position before the step,
    /// the car stops exactly at each limit when it moves in whole steps from its start.
    /// </summary>
    internal static void tuşabasıldı()
    {
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_And(Microsoft.SmallBasic.Library.GraphicsWindow.LastKey == (Microsoft.SmallBasic.Library.Primitive)"Left", (Microsoft.SmallBasic.Library.Shapes.GetLeft(araba) > -(Microsoft.SmallBasic.Library.Primitive)125d))))
        {
            // Left tilts the car by -25 degrees and animates it 5 * 5 = 25 pixels left over 5 *
            // 200 = 1000 ms. From a left of -75, one press targets -100 and a second targets -125,
            // after which the -125 bound blocks further presses.
            Microsoft.SmallBasic.Library.Shapes.Rotate(araba, -(Microsoft.SmallBasic.Library.Primitive)25d);
            Microsoft.SmallBasic.Library.Shapes.Animate(araba, Microsoft.SmallBasic.Library.Shapes.GetLeft(araba) - (Microsoft.SmallBasic.Library.Primitive)5d * ilerleme, Microsoft.SmallBasic.Library.Shapes.GetTop(araba), (Microsoft.SmallBasic.Library.Primitive)5d * Microsoft.SmallBasic.Library.Timer.Interval);
        }
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_And(Microsoft.SmallBasic.Library.GraphicsWindow.LastKey == (Microsoft.SmallBasic.Library.Primitive)"Right", (Microsoft.SmallBasic.Library.Shapes.GetLeft(araba) < (Microsoft.SmallBasic.Library.Primitive)125d))))
        {
            // Mirror of the Left branch, with a +25 degree tilt, a 25-pixel move to the right, and
            // the bound left < 125.
            Microsoft.SmallBasic.Library.Shapes.Rotate(araba, (Microsoft.SmallBasic.Library.Primitive)25d);
            Microsoft.SmallBasic.Library.Shapes.Animate(araba, Microsoft.SmallBasic.Library.Shapes.GetLeft(araba) + (Microsoft.SmallBasic.Library.Primitive)5d * ilerleme, Microsoft.SmallBasic.Library.Shapes.GetTop(araba), (Microsoft.SmallBasic.Library.Primitive)5d * Microsoft.SmallBasic.Library.Timer.Interval);
        }
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_And(Microsoft.SmallBasic.Library.GraphicsWindow.LastKey == (Microsoft.SmallBasic.Library.Primitive)"Up", (Microsoft.SmallBasic.Library.Shapes.GetTop(araba) > -(Microsoft.SmallBasic.Library.Primitive)560d))))
        {
            // Up moves the car at once with no animation and no tilt, and stops once its top is no
            // longer above -560.
            Microsoft.SmallBasic.Library.Shapes.Move(araba, Microsoft.SmallBasic.Library.Shapes.GetLeft(araba), Microsoft.SmallBasic.Library.Shapes.GetTop(araba) - ilerleme);
        }
        if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_And(Microsoft.SmallBasic.Library.GraphicsWindow.LastKey == (Microsoft.SmallBasic.Library.Primitive)"Down", (Microsoft.SmallBasic.Library.Shapes.GetTop(araba) < -(Microsoft.SmallBasic.Library.Primitive)300d))))
        {
            // Down is allowed only while the top is below -300. From the starting top of -320 that
            // permits four presses, giving -315, -310, -305 and -300.
            Microsoft.SmallBasic.Library.Shapes.Move(araba, Microsoft.SmallBasic.Library.Shapes.GetLeft(araba), Microsoft.SmallBasic.Library.Shapes.GetTop(araba) + ilerleme);
        }
    }
    internal static void tuşbırakıldı()
    {
        // Rotate sets an absolute angle, so 0 undoes the ±25 tilt from KeyDown when any key is
        // released.
        Microsoft.SmallBasic.Library.Shapes.Rotate(araba, (Microsoft.SmallBasic.Library.Primitive)0d);
    }
}
