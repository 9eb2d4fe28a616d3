// Stand-in for Silverlight's System.Windows runtime, which does not exist on these machines: the
// types and members that Bricked and LanneRio use. Values are stored, nothing is drawn; the host
// in Host.cs runs the frames and the input.
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows
{
    public struct Point
    {
        public double X { get; set; }
        public double Y { get; set; }

        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    public struct Rect
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        public Rect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double Left { get { return X; } }
        public double Top { get { return Y; } }
        public double Right { get { return X + Width; } }
        public double Bottom { get { return Y + Height; } }
    }

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public enum TextWrapping
    {
        NoWrap,
        Wrap
    }

    public class DependencyProperty
    {
        internal readonly object DefaultValue;

        internal DependencyProperty(object defaultValue)
        {
            DefaultValue = defaultValue;
        }
    }

    public class DependencyObject
    {
        private Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public void SetValue(DependencyProperty property, object value)
        {
            values[property] = value;
        }

        public object GetValue(DependencyProperty property)
        {
            object value;
            return values.TryGetValue(property, out value) ? value : property.DefaultValue;
        }
    }

    public class UIElement : DependencyObject
    {
        internal UIElement Parent;

        public double Opacity { get; set; } = 1;
        public Visibility Visibility { get; set; }
        public Projection Projection { get; set; }

        public event MouseEventHandler MouseMove;
        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event MouseButtonEventHandler MouseLeftButtonUp;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;

        internal void RaiseMouseMove(MouseEventArgs e) { MouseMove?.Invoke(this, e); }
        internal void RaiseMouseLeftButtonDown(MouseButtonEventArgs e) { MouseLeftButtonDown?.Invoke(this, e); }
        internal void RaiseMouseLeftButtonUp(MouseButtonEventArgs e) { MouseLeftButtonUp?.Invoke(this, e); }
        internal void RaiseKeyDown(KeyEventArgs e) { KeyDown?.Invoke(this, e); }
        internal void RaiseKeyUp(KeyEventArgs e) { KeyUp?.Invoke(this, e); }

        internal virtual IEnumerable<UIElement> VisualChildren
        {
            get { yield break; }
        }
    }

    public class FrameworkElement : UIElement
    {
        internal Dictionary<string, object> Names;
        internal string Name;

        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;

        /// <summary>
        /// The set size, else what the element measures (nothing but for an Image's picture and a
        /// TextBox's line).
        /// </summary>
        public double ActualWidth
        {
            // This stub takes the size from Width or Measure at once, while Silverlight reports
            // ActualWidth and ActualHeight from its last layout pass, and 0 before one.
            get { return double.IsNaN(Width) ? Measure().X : Width; }
        }

        public double ActualHeight
        {
            get { return double.IsNaN(Height) ? Measure().Y : Height; }
        }

        internal virtual Point Measure()
        {
            return new Point(0, 0);
        }

        public object FindName(string name)
        {
            for (UIElement element = this; element != null; element = element.Parent)
            {
                FrameworkElement scope = element as FrameworkElement;
                object found;
                if (scope != null && scope.Names != null && scope.Names.TryGetValue(name, out found))
                    return found;
            }
            return null;
        }
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception exception)
        {
            ExceptionObject = exception;
        }

        public Exception ExceptionObject { get; private set; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        public static Application Current { get; private set; }

        public Application()
        {
            Current = this;
        }

        public UIElement RootVisual { get; set; }
        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();

        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        internal void RaiseStartup() { Startup?.Invoke(this, new StartupEventArgs()); }
        internal void RaiseExit() { Exit?.Invoke(this, EventArgs.Empty); }

        internal bool RaiseUnhandledException(Exception exception)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(exception);
            UnhandledException?.Invoke(this, args);
            return args.Handled;
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Stubs.Silverlight.XamlLoader.Load(component, resourceLocator);
        }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();

        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public class Dispatcher
    {
        public void BeginInvoke(Action action)
        {
            // Silverlight's BeginInvoke returns a DispatcherOperation, while this one returns
            // nothing and the action waits in the host's queue for a later frame.
            Stubs.Silverlight.Host.Post(action);
        }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public class HtmlWindow
    {
        /// <summary>
        /// The page's console is standard error.
        /// </summary>
        public object Eval(string code)
        {
            // This stub only writes the script out and never runs it, and it returns null whatever
            // the script would give, while Silverlight runs the script in the page and returns its
            // result.
            Console.Error.WriteLine(code);
            return null;
        }
    }
}

namespace System.Windows.Input
{
    public enum Key
    {
        /// <summary>
        /// Only these eight keys exist, numbered from 0, while in Silverlight Key.None is 0 and
        /// Escape has another value.
        /// </summary>
        Escape,
        Space,
        Left,
        Right,
        A,
        K,
        P,
        T
    }

    public class KeyEventArgs : EventArgs
    {
        public KeyEventArgs(Key key)
        {
            Key = key;
        }

        public Key Key { get; private set; }
    }

    public class MouseEventArgs : EventArgs
    {
        private Point position;

        public MouseEventArgs(Point position)
        {
            this.position = position;
        }

        /// <summary>
        /// With null, the position in the root's coordinates.
        /// </summary>
        public Point GetPosition(UIElement relativeTo)
        {
            if (relativeTo == null)
                return position;
            // Only Canvas offsets and a PlaneProjection's GlobalOffsetX are undone here, while
            // Silverlight applies every transform between the element and the root.
            Point origin = Stubs.Silverlight.Host.GetAbsolute(relativeTo);
            return new Point(position.X - origin.X, position.Y - origin.Y);
        }
    }

    public class MouseButtonEventArgs : MouseEventArgs
    {
        public MouseButtonEventArgs(Point position) : base(position)
        {
        }
    }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}

// Namespaces that the files name only in using directives.
namespace System.Windows.Ink { }
namespace System.Windows.Media.Animation { }
namespace System.Windows.Documents { }
namespace System.Windows.Resources { }
