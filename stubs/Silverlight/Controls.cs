// Stand-in for Silverlight's controls, shapes and media types, which do not exist on these
// machines: values are stored, nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace System.Windows.Controls
{
    /// <summary>
    /// Keeps each child's parent.
    /// </summary>
    public class UIElementCollection : Collection<UIElement>
    {
        private UIElement owner;

        internal UIElementCollection(UIElement owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, UIElement item)
        {
            // A child that already has a parent is moved here without a check, while Silverlight
            // throws when an element is added to a second parent.
            item.Parent = owner;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (UIElement item in this)
                item.Parent = null;
            base.ClearItems();
        }
    }

    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new UIElementCollection(this);
        }

        public UIElementCollection Children { get; private set; }
        public Brush Background { get; set; }

        /// <summary>
        /// Drawn in ZIndex order, the same ZIndex in the order added.
        /// </summary>
        internal override IEnumerable<UIElement> VisualChildren
        {
            get { return Children.OrderBy(c => (int)c.GetValue(Canvas.ZIndexProperty)).ToList(); }
        }
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty(0.0);
        public static readonly DependencyProperty TopProperty = new DependencyProperty(0.0);
        public static readonly DependencyProperty ZIndexProperty = new DependencyProperty(0);
    }

    public class UserControl : FrameworkElement
    {
        private UIElement content;

        public UIElement Content
        {
            get { return content; }
            set
            {
                if (content != null)
                    content.Parent = null;
                content = value;
                if (content != null)
                    content.Parent = this;
            }
        }

        internal override IEnumerable<UIElement> VisualChildren
        {
            get { return content == null ? Enumerable.Empty<UIElement>() : new[] { content }; }
        }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }

        internal override Point Measure()
        {
            BitmapImage bitmap = Source as BitmapImage;
            return bitmap == null ? new Point(0, 0) : new Point(bitmap.PixelWidth, bitmap.PixelHeight);
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
        public Brush Foreground { get; set; }
        public double FontSize { get; set; } = 11;
        public TextWrapping TextWrapping { get; set; }
    }

    public class TextBox : FrameworkElement
    {
        public string Text { get; set; } = "";
        public int MaxLength { get; set; }

        /// <summary>
        /// One line of text at the default font size, with its border.
        /// </summary>
        internal override Point Measure()
        {
            // This stub gives a fixed size that is 0 wide whatever the text, while Silverlight
            // measures a TextBox from its text, font and template during layout.
            return new Point(0, 22);
        }
    }

    public class MediaElement : FrameworkElement
    {
        public Uri Source { get; set; }
        public bool AutoPlay { get; set; } = true;

        /// <summary>
        /// Nothing is played: the sound is named on standard output.
        /// </summary>
        public void Play()
        {
            Console.Out.WriteLine("sound: " + Source);
        }

        /// <summary>
        /// This stub does nothing here, while Silverlight stops playback and sets the position back
        /// to the start.
        /// </summary>
        public void Stop()
        {
        }
    }
}

namespace System.Windows.Shapes
{
    public class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }
        public Brush Stroke { get; set; }
    }

    public class Polygon : Shape
    {
        public PointCollection Points { get; set; } = new PointCollection();
    }

    public class Rectangle : Shape
    {
    }
}

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    public class Brush : DependencyObject
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush()
        {
        }

        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public class GradientStop : DependencyObject
    {
        public Color Color { get; set; }
        public double Offset { get; set; }
    }

    public class LinearGradientBrush : Brush
    {
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; } = new Point(1, 1);
        public List<GradientStop> GradientStops { get; private set; } = new List<GradientStop>();
    }

    public class PointCollection : Collection<Point>
    {
    }

    public class Projection : DependencyObject
    {
    }

    public class PlaneProjection : Projection
    {
        public double GlobalOffsetX { get; set; }
        public double RotationY { get; set; }
    }

    public class ImageSource : DependencyObject
    {
    }

    public static class CompositionTarget
    {
        /// <summary>
        /// Raised by the host once a frame.
        /// </summary>
        public static event EventHandler Rendering;

        internal static void RaiseRendering()
        {
            Rendering?.Invoke(null, EventArgs.Empty);
        }

        internal static void Clear()
        {
            Rendering = null;
        }
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        /// <summary>
        /// Reads the picture's size from the PNG beside the program, as the XAP would carry it; a
        /// missing file measures 0.
        /// </summary>
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
            string path = uriSource.OriginalString.TrimStart('/');
            if (File.Exists(path))
            {
                byte[] header = new byte[24];
                using (FileStream png = File.OpenRead(path))
                    png.ReadExactly(header, 0, 24);
                // Bytes 16 to 23 of a PNG hold the IHDR chunk's big-endian width and height, so in
                // this stub a file that is not a PNG gives meaningless sizes, while Silverlight
                // also decodes JPEG.
                PixelWidth = (header[16] << 24) | (header[17] << 16) | (header[18] << 8) | header[19];
                PixelHeight = (header[20] << 24) | (header[21] << 16) | (header[22] << 8) | header[23];
            }
        }

        public Uri UriSource { get; private set; }
        public int PixelWidth { get; private set; }
        public int PixelHeight { get; private set; }
    }
}
