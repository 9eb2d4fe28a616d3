// Stand-in for Silverlight's XAML parser behind Application.LoadComponent: reads a page's XAML,
// embedded by Silverlight.targets, into the given root object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace Stubs.Silverlight
{
    public static class XamlLoader
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly string[] Namespaces = { "System.Windows.Controls", "System.Windows.Shapes", "System.Windows.Media", "System.Windows.Media.Imaging", "System.Windows" };
        static readonly Dictionary<string, Color> NamedColors = new Dictionary<string, Color>
        {
            { "Black", Color.FromArgb(255, 0, 0, 0) },
            { "White", Color.FromArgb(255, 255, 255, 255) },
            { "Red", Color.FromArgb(255, 255, 0, 0) },
        };

        /// <summary>
        /// resourceLocator is "/Assembly;component/path of the xaml".
        /// </summary>
        public static void Load(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(new[] { ";component/" }, StringSplitOptions.None);
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == parts[0]);
            XElement root;
            using (Stream stream = assembly.GetManifestResourceStream(parts[1]))
                root = XElement.Load(stream);
            var names = new Dictionary<string, object>();
            Fill(component, root, component, names);
            if (component is FrameworkElement)
                ((FrameworkElement)component).Names = names;
        }

        static Type FindType(string name)
        {
            // Only the listed namespaces in the stub's own assembly are searched, so an element
            // under the app's own xmlns prefix throws InvalidOperationException, while Silverlight
            // maps prefixes to namespaces in any loaded assembly.
            return Namespaces.Select(n => typeof(UIElement).Assembly.GetType(n + "." + name)).First(t => t != null);
        }

        static void Fill(object target, XElement element, object root, Dictionary<string, object> names)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                string name = attribute.Name.LocalName;
                if (attribute.Name.Namespace == X)
                {
                    if (name == "Name")
                    {
                        names[attribute.Value] = target;
                        if (target is FrameworkElement)
                            ((FrameworkElement)target).Name = attribute.Value;
                    }
                }
                else if (name.Contains('.'))
                {
                    // An attached property such as Canvas.Left.
                    string[] owner = name.Split('.');
                    var property = (DependencyProperty)FindType(owner[0]).GetField(owner[1] + "Property").GetValue(null);
                    ((DependencyObject)target).SetValue(property, Convert(attribute.Value, property.DefaultValue.GetType()));
                }
                else if (type.GetEvent(name) != null)
                {
                    EventInfo handler = type.GetEvent(name);
                    MethodInfo method = root.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, root, method));
                }
                else
                {
                    PropertyInfo property = type.GetProperty(name);
                    property.SetValue(target, Convert(attribute.Value, property.PropertyType));
                }
            }
            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                if (name.Contains('.'))
                {
                    // A property element such as Polygon.Fill; an empty one leaves the value.
                    XElement value = child.Elements().FirstOrDefault();
                    if (value != null)
                        type.GetProperty(name.Split('.')[1]).SetValue(target, Create(value, root, names));
                }
                else
                {
                    object content = Create(child, root, names);
                    // Content under any other element type is created and then dropped, while
                    // Silverlight sets that type's content property or reports an error.
                    if (target is Panel)
                        ((Panel)target).Children.Add((UIElement)content);
                    else if (target is UserControl)
                        ((UserControl)target).Content = (UIElement)content;
                    else if (target is LinearGradientBrush)
                        ((LinearGradientBrush)target).GradientStops.Add((GradientStop)content);
                }
            }
        }

        static object Create(XElement element, object root, Dictionary<string, object> names)
        {
            object created = Activator.CreateInstance(FindType(element.Name.LocalName));
            Fill(created, element, root, names);
            return created;
        }

        static object Convert(string text, Type type)
        {
            if (type == typeof(string))
                return text;
            if (type == typeof(double))
                return double.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(int))
                return int.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(bool))
                return bool.Parse(text);
            if (type.IsEnum)
                return Enum.Parse(type, text);
            if (type == typeof(Point))
                return ParsePoint(text);
            if (type == typeof(PointCollection))
            {
                var points = new PointCollection();
                foreach (string point in text.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                    points.Add(ParsePoint(point));
                return points;
            }
            if (type == typeof(Color))
                return ParseColor(text);
            if (type == typeof(Brush))
                return new SolidColorBrush(ParseColor(text));
            if (type == typeof(ImageSource))
                return new BitmapImage(new Uri(text, UriKind.Relative));
            if (type == typeof(Uri))
                return new Uri(text, UriKind.Relative);
            throw new NotSupportedException("XAML value for " + type);
        }

        static Point ParsePoint(string text)
        {
            string[] xy = text.Split(',');
            return new Point(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// "#AARRGGBB" or a named colour.
        /// </summary>
        static Color ParseColor(string text)
        {
            // Only three colour names are known here and any other throws KeyNotFoundException,
            // while Silverlight knows all the named colours.
            if (!text.StartsWith("#"))
                return NamedColors[text];
            // A six-digit value such as #FF0000 parses to 0x00FF0000, which gives alpha 0 and red
            // 255, so the colour is transparent, while Silverlight reads #RRGGBB as opaque.
            uint argb = uint.Parse(text.Substring(1), NumberStyles.HexNumber);
            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }
    }
}
