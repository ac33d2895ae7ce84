// Stand-in for Microsoft's Small Basic runtime library (assembly SmallBasicLibrary), which no
// registry serves. It holds only the members that src/_SmallBasicProgram.cs calls, written from
// those calls, and draws the graphics window with Windows Forms.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.SmallBasic.Library
{
    public delegate void SmallBasicCallback();

    /// <summary>
    /// A value that is text or a number; numbers are kept as their invariant text.
    /// </summary>
    public struct Primitive
    {
        private readonly string text;
        private Primitive(string text)
        {
            this.text = text;
        }
        internal double Number
        {
            get
            {
                double number;
                double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
                return number;
            }
        }
        public override string ToString()
        {
            return text ?? "";
        }
        public static implicit operator Primitive(double number)
        {
            return new Primitive(number.ToString(CultureInfo.InvariantCulture));
        }
        public static implicit operator Primitive(string text)
        {
            return new Primitive(text);
        }
        /// <summary>
        /// This stub always adds as numbers, so text that is not a number counts as 0, while Small
        /// Basic joins the two as text when either one is not a number.
        /// </summary>
        public static Primitive operator +(Primitive left, Primitive right)
        {
            return left.Number + right.Number;
        }
        public static Primitive operator -(Primitive left, Primitive right)
        {
            return left.Number - right.Number;
        }
        public static Primitive operator *(Primitive left, Primitive right)
        {
            return left.Number * right.Number;
        }
        public static Primitive operator -(Primitive value)
        {
            return -value.Number;
        }
        public static Primitive operator ==(Primitive left, Primitive right)
        {
            return Truth(string.Equals(left.ToString(), right.ToString(), StringComparison.OrdinalIgnoreCase));
        }
        public static Primitive operator !=(Primitive left, Primitive right)
        {
            return Truth(!ConvertToBoolean(left == right));
        }
        public static Primitive operator >(Primitive left, Primitive right)
        {
            return Truth(left.Number > right.Number);
        }
        public static Primitive operator <(Primitive left, Primitive right)
        {
            return Truth(left.Number < right.Number);
        }
        public static Primitive operator >=(Primitive left, Primitive right)
        {
            return Truth(left.Number >= right.Number);
        }
        public static Primitive operator <=(Primitive left, Primitive right)
        {
            return Truth(left.Number <= right.Number);
        }
        public static Primitive op_And(Primitive left, Primitive right)
        {
            return Truth(ConvertToBoolean(left) && ConvertToBoolean(right));
        }
        public static bool ConvertToBoolean(Primitive value)
        {
            return string.Equals(value.ToString(), "True", StringComparison.OrdinalIgnoreCase);
        }
        private static Primitive Truth(bool value)
        {
            return value ? "True" : "False";
        }
    }

    public static class GraphicsWindow
    {
        private static Window window;
        internal static Window Window
        {
            get
            {
                if (window == null)
                {
                    window = new Window();
                    window.KeyDown += (sender, e) =>
                    {
                        LastKey = e.KeyCode.ToString();
                        if (KeyDown != null) KeyDown();
                    };
                    window.KeyUp += (sender, e) =>
                    {
                        if (KeyUp != null) KeyUp();
                    };
                }
                return window;
            }
        }
        internal static bool Used
        {
            get { return window != null; }
        }
        public static Primitive Width
        {
            set { Window.ClientSize = new Size((int)value.Number, Window.ClientSize.Height); }
        }
        public static Primitive Height
        {
            set { Window.ClientSize = new Size(Window.ClientSize.Width, (int)value.Number); }
        }
        public static Primitive BackgroundColor
        {
            // Only colour names are read here, through Color.FromName, while Small Basic also
            // takes hex values such as #00FF00.
            set { Window.BackColor = Color.FromName(value.ToString()); }
        }
        public static Primitive BrushColor { internal get; set; }
        public static Primitive LastKey { get; private set; }
        public static event SmallBasicCallback KeyDown;
        public static event SmallBasicCallback KeyUp;
    }

    /// <summary>
    /// The graphics window: it draws the shapes in the order they were added, each turned and
    /// scaled about its centre, and redraws itself every 20 ms so that slides show as they go.
    /// </summary>
    internal sealed class Window : Form
    {
        internal readonly List<Shape> Shapes = new List<Shape>();
        internal Window()
        {
            DoubleBuffered = true;
            var frames = new System.Windows.Forms.Timer { Interval = 20, Enabled = true };
            frames.Tick += (sender, e) => Invalidate();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            foreach (var shape in Shapes)
            {
                var state = e.Graphics.Save();
                e.Graphics.TranslateTransform((float)(shape.Left + shape.Width / 2), (float)(shape.Top + shape.Height / 2));
                e.Graphics.RotateTransform((float)shape.Angle);
                e.Graphics.ScaleTransform((float)shape.ZoomX, (float)shape.ZoomY);
                var bounds = new RectangleF((float)-shape.Width / 2, (float)-shape.Height / 2, (float)shape.Width, (float)shape.Height);
                if (shape.Image != null)
                {
                    e.Graphics.DrawImage(shape.Image, bounds);
                }
                else
                {
                    using (var brush = new SolidBrush(shape.Color))
                    {
                        e.Graphics.FillRectangle(brush, bounds);
                    }
                }
                e.Graphics.Restore(state);
            }
        }
    }

    internal sealed class Shape
    {
        internal string Name;
        internal Image Image;
        internal Color Color;
        internal double Width, Height, ZoomX = 1, ZoomY = 1, Angle;
        private double fromLeft, fromTop, toLeft, toTop, milliseconds;
        private DateTime start;
        internal double Left
        {
            get { return toLeft - (toLeft - fromLeft) * (1 - Progress); }
        }
        internal double Top
        {
            get { return toTop - (toTop - fromTop) * (1 - Progress); }
        }
        private double Progress
        {
            get { return milliseconds > 0 ? System.Math.Min(1, (DateTime.Now - start).TotalMilliseconds / milliseconds) : 1; }
        }
        internal void Animate(double left, double top, double duration)
        {
            fromLeft = Left;
            fromTop = Top;
            toLeft = left;
            toTop = top;
            milliseconds = duration;
            start = DateTime.Now;
        }
    }

    public static class Shapes
    {
        public static Primitive AddRectangle(Primitive width, Primitive height)
        {
            return Add(new Shape { Name = "Rectangle", Color = Color.FromName(GraphicsWindow.BrushColor.ToString()), Width = width.Number, Height = height.Number });
        }
        public static Primitive AddImage(Primitive imageName)
        {
            // This stub loads only a file path relative to the program's folder, while Small
            // Basic's AddImage also takes a URL or a name from ImageList.LoadImage.
            var image = Image.FromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, imageName.ToString()));
            return Add(new Shape { Name = "Image", Image = image, Width = image.Width, Height = image.Height });
        }
        public static void Move(Primitive shapeName, Primitive x, Primitive y)
        {
            Animate(shapeName, x, y, 0);
        }
        public static void Animate(Primitive shapeName, Primitive x, Primitive y, Primitive duration)
        {
            Find(shapeName).Animate(x.Number, y.Number, duration.Number);
        }
        public static Primitive GetLeft(Primitive shapeName)
        {
            return Find(shapeName).Left;
        }
        public static Primitive GetTop(Primitive shapeName)
        {
            return Find(shapeName).Top;
        }
        public static void Zoom(Primitive shapeName, Primitive scaleX, Primitive scaleY)
        {
            var shape = Find(shapeName);
            shape.ZoomX = scaleX.Number;
            shape.ZoomY = scaleY.Number;
        }
        public static void Rotate(Primitive shapeName, Primitive angle)
        {
            Find(shapeName).Angle = angle.Number;
        }
        private static Primitive Add(Shape shape)
        {
            shape.Name += GraphicsWindow.Window.Shapes.Count + 1;
            GraphicsWindow.Window.Shapes.Add(shape);
            return shape.Name;
        }
        private static Shape Find(Primitive shapeName)
        {
            return GraphicsWindow.Window.Shapes.Find(shape => shape.Name == shapeName.ToString());
        }
    }

    /// <summary>
    /// Ticks come through the window's message loop, so none comes before the program has
    /// reached EndProgram.
    /// </summary>
    public static class Timer
    {
        private static readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        static Timer()
        {
            timer.Tick += (sender, e) =>
            {
                if (Tick != null) Tick();
            };
            timer.Start();
        }
        public static Primitive Interval
        {
            get { return timer.Interval; }
            set { timer.Interval = (int)value.Number; }
        }
        public static event SmallBasicCallback Tick;
    }

    public static class Math
    {
        private static readonly Random random = new Random();
        public static Primitive GetRandomNumber(Primitive maxNumber)
        {
            return random.Next(1, (int)maxNumber.Number + 1);
        }
    }

    public static class TextWindow
    {
        private static bool written;
        public static void Write(Primitive data)
        {
            written = true;
            Console.Write(data);
        }
        public static void WriteLine(Primitive data)
        {
            written = true;
            Console.WriteLine(data);
        }
        public static void PauseIfVisible()
        {
            if (written)
            {
                Console.WriteLine("Press any key to continue...");
                Console.ReadKey(true);
            }
        }
    }
}

namespace Microsoft.SmallBasic.Library.Internal
{
    public static class SmallBasicApplication
    {
        /// <summary>
        /// Nothing needs preparing in this stand-in: the window is made when the program first
        /// uses it.
        /// </summary>
        public static void BeginProgram()
        {
        }
        public static void EndProgram()
        {
            if (GraphicsWindow.Used)
            {
                Application.Run(GraphicsWindow.Window);
            }
        }
    }
}
