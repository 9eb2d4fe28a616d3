// Stand-in for the Silverlight browser plug-in that hosts the app: it starts the entry App,
// runs frames (the dispatcher's queue, then CompositionTarget.Rendering), and takes its input as
// typed commands, one a line: wait N, down KEY, up KEY, move X Y, click X Y, type TEXT, show.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Stubs.Silverlight
{
    public static class Host
    {
        static readonly TimeSpan FrameTime = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);

        static readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();
        static Application app;
        static TextBox focused;
        // Frames run at FrameTime apart until pacedUntil; a test's frames run back to back but for
        // those just after a click. The frame after a click runs at once and the next not before
        // holdUntil, so that the click falls in one frame, as it mostly does at 60 a second.
        static DateTime pacedUntil;
        static DateTime nextFrame;
        static DateTime holdUntil;

        class FrameContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback callback, object state)
            {
                Host.Post(() => callback(state));
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }

        /// <summary>
        /// The program's entry point: runs the app at about 60 frames a second on the commands
        /// read from input, and ends with it.
        /// </summary>
        public static void Run(Application application, TextReader input)
        {
            pacedUntil = DateTime.MaxValue;
            Start(application);
            string line;
            while ((line = input.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', 2);
                try
                {
                    switch (words[0])
                    {
                        case "":
                            break;
                        case "wait":
                            Wait(int.Parse(words[1]));
                            break;
                        case "down":
                            Down(Enum.Parse<Key>(words[1]));
                            break;
                        case "up":
                            Up(Enum.Parse<Key>(words[1]));
                            break;
                        case "move":
                        case "click":
                            string[] xy = words[1].Split(' ');
                            double x = double.Parse(xy[0], CultureInfo.InvariantCulture);
                            double y = double.Parse(xy[1], CultureInfo.InvariantCulture);
                            if (words[0] == "move")
                                Move(x, y);
                            else
                                Click(x, y);
                            break;
                        case "type":
                            Type(words.Length > 1 ? words[1] : "");
                            break;
                        case "show":
                            Console.Out.Write(Show());
                            break;
                        default:
                            throw new FormatException();
                    }
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
                {
                    Console.Error.WriteLine("not a command: " + line);
                }
            }
            app.RaiseExit();
        }

        /// <summary>
        /// Starts the app as the plug-in does: the working folder is the program's, frames post to
        /// this thread, and Startup is raised.
        /// </summary>
        public static void Start(Application application)
        {
            CompositionTarget.Clear();
            queue.Clear();
            focused = null;
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            SynchronizationContext.SetSynchronizationContext(new FrameContext());
            app = application;
            Guard(app.RaiseStartup);
        }

        internal static void Post(Action action)
        {
            queue.Enqueue(action);
        }

        public static void Wait(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                DateTime now = DateTime.UtcNow;
                if (now < pacedUntil && nextFrame > now)
                {
                    Thread.Sleep(nextFrame - now);
                    now = nextFrame;
                }
                nextFrame = now + FrameTime;
                if (nextFrame < holdUntil)
                    nextFrame = holdUntil;

                int posted = queue.Count;
                Action action;
                for (int j = 0; j < posted && queue.TryDequeue(out action); j++)
                    Guard(action);
                Guard(CompositionTarget.RaiseRendering);
            }
        }

        public static void Down(Key key)
        {
            Guard(() => app.RootVisual.RaiseKeyDown(new KeyEventArgs(key)));
        }

        public static void Up(Key key)
        {
            Guard(() => app.RootVisual.RaiseKeyUp(new KeyEventArgs(key)));
        }

        public static void Move(double x, double y)
        {
            Point at = new Point(x, y);
            Route(HitTest(at), e => e.RaiseMouseMove(new MouseEventArgs(at)));
        }

        /// <summary>
        /// The button goes down and up on the element under the pointer and on up to the root; a
        /// TextBox there takes the focus.
        /// </summary>
        public static void Click(double x, double y)
        {
            Move(x, y);
            Point at = new Point(x, y);
            UIElement target = HitTest(at);
            if (target is TextBox)
                focused = (TextBox)target;
            Route(target, e => e.RaiseMouseLeftButtonDown(new MouseButtonEventArgs(at)));
            Route(target, e => e.RaiseMouseLeftButtonUp(new MouseButtonEventArgs(at)));
            DateTime now = DateTime.UtcNow;
            nextFrame = now;
            holdUntil = now + TimeSpan.FromMilliseconds(25);
            if (pacedUntil < now + 4 * FrameTime)
                pacedUntil = now + 4 * FrameTime;
        }

        public static void Type(string text)
        {
            if (focused != null)
                focused.Text = text;
        }

        /// <summary>
        /// The tree as drawn, one element a line: type, name, absolute left,top, opacity, and its
        /// text or source. What is Collapsed or at Opacity 0 is left out with all it holds.
        /// </summary>
        public static string Show()
        {
            var text = new StringBuilder();
            Show(app.RootVisual, 0, text);
            return text.ToString();
        }

        static void Show(UIElement element, int depth, StringBuilder text)
        {
            if (element.Visibility == Visibility.Collapsed || element.Opacity <= 0)
                return;
            Point at = GetAbsolute(element);
            text.Append(' ', depth * 2).Append(element.GetType().Name);
            if (element is FrameworkElement && ((FrameworkElement)element).Name != null)
                text.Append(' ').Append(((FrameworkElement)element).Name);
            text.Append(' ').Append(Number(at.X)).Append(',').Append(Number(at.Y)).Append(' ').Append(Number(element.Opacity));
            if (element is TextBlock)
                text.Append(" \"").Append(((TextBlock)element).Text).Append('"');
            if (element is TextBox)
                text.Append(" \"").Append(((TextBox)element).Text).Append('"');
            if (element is Image && ((Image)element).Source is BitmapImage)
                text.Append(' ').Append(((BitmapImage)((Image)element).Source).UriSource);
            if (element is MediaElement)
                text.Append(' ').Append(((MediaElement)element).Source);
            text.AppendLine();
            foreach (UIElement child in element.VisualChildren)
                Show(child, depth + 1, text);
        }

        static string Number(double value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Canvas.Left and Top of the element and all that hold it, with any plane projection's
        /// offset.
        /// </summary>
        public static Point GetAbsolute(UIElement element)
        {
            Point at = new Point(0, 0);
            for (; element != null; element = element.Parent)
            {
                at.X += (double)element.GetValue(Canvas.LeftProperty);
                at.Y += (double)element.GetValue(Canvas.TopProperty);
                PlaneProjection plane = element.Projection as PlaneProjection;
                if (plane != null)
                    at.X += plane.GlobalOffsetX;
            }
            return at;
        }

        /// <summary>
        /// The last element drawn at the point that is not Collapsed; a panel counts only with a
        /// background, a UserControl only through what it holds.
        /// </summary>
        static UIElement HitTest(Point at)
        {
            UIElement found = null;
            HitTest(app.RootVisual, at, ref found);
            return found;
        }

        static void HitTest(UIElement element, Point at, ref UIElement found)
        {
            if (element.Visibility == Visibility.Collapsed)
                return;
            FrameworkElement framed = element as FrameworkElement;
            if (framed != null && !(element is UserControl) && !(element is Panel && ((Panel)element).Background == null))
            {
                Point origin = GetAbsolute(element);
                if (at.X >= origin.X && at.X < origin.X + framed.ActualWidth && at.Y >= origin.Y && at.Y < origin.Y + framed.ActualHeight)
                    found = element;
            }
            foreach (UIElement child in element.VisualChildren)
                HitTest(child, at, ref found);
        }

        static void Route(UIElement from, Action<UIElement> raise)
        {
            Guard(() =>
            {
                for (UIElement element = from ?? app.RootVisual; element != null; element = element.Parent)
                    raise(element);
            });
        }

        /// <summary>
        /// An exception goes to Application.UnhandledException; left unhandled, it ends the
        /// program.
        /// </summary>
        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (!app.RaiseUnhandledException(e))
                    throw;
            }
        }
    }
}
