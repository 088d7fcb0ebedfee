// Stand-in for DevExpress WPF, written from the program's calls: theme manager, loading decorator,
// grid threading switch and the layout serializer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace DevExpress.Xpf.Core
{
    /// <summary>Keeps the theme name; the stand-in draws every control with the plain WPF look.</summary>
    public static class ThemeManager
    {
        public static string ApplicationThemeName { get; set; }
    }

    public static class DXGridDataController
    {
        public static bool DisableThreadingProblemsDetection { get; set; }
    }

    /// <summary>A decorator around content that is being loaded; LoadingChild is kept as set.</summary>
    public class LoadingDecorator : Decorator
    {
        public static readonly DependencyProperty LoadingChildProperty = DependencyProperty.Register(
            nameof(LoadingChild), typeof(FrameworkElement), typeof(LoadingDecorator), new PropertyMetadata(null));

        public FrameworkElement LoadingChild
        {
            get { return (FrameworkElement)GetValue(LoadingChildProperty); }
            set { SetValue(LoadingChildProperty, value); }
        }
    }
}

namespace DevExpress.Xpf.Core.Serialization
{
    public enum StoreLayoutMode { None, All }

    public enum AcceptNestedObjects { Nothing, AggregateResults }

    public class DXOptionsLayout
    {
        public AcceptNestedObjects AcceptNestedObjects { get; set; }
    }

    /// <summary>
    /// Saves and restores the layout (size and visibility) of an element and of every element under it
    /// that has a SerializationID, as XML tagged with the application name.
    /// </summary>
    public static class DXSerializer
    {
        public static readonly DependencyProperty StoreLayoutModeProperty = DependencyProperty.RegisterAttached(
            "StoreLayoutMode", typeof(StoreLayoutMode), typeof(DXSerializer), new PropertyMetadata(StoreLayoutMode.None));

        public static readonly DependencyProperty SerializationIDProperty = DependencyProperty.RegisterAttached(
            "SerializationID", typeof(string), typeof(DXSerializer), new PropertyMetadata(null));

        public static StoreLayoutMode GetStoreLayoutMode(DependencyObject d) { return (StoreLayoutMode)d.GetValue(StoreLayoutModeProperty); }
        public static void SetStoreLayoutMode(DependencyObject d, StoreLayoutMode value) { d.SetValue(StoreLayoutModeProperty, value); }
        public static string GetSerializationID(DependencyObject d) { return (string)d.GetValue(SerializationIDProperty); }
        public static void SetSerializationID(DependencyObject d, string value) { d.SetValue(SerializationIDProperty, value); }

        public static void Serialize(DependencyObject root, Stream stream, string applicationName, DXOptionsLayout options)
        {
            var elements = Elements(root, options == null || options.AcceptNestedObjects == AcceptNestedObjects.AggregateResults);
            var xml = new XElement("Layout", new XAttribute("Application", applicationName ?? ""),
                elements.Select(e => new XElement("Item",
                    new XAttribute("Id", e.Key),
                    new XAttribute("Width", e.Value.Width),
                    new XAttribute("Height", e.Value.Height),
                    new XAttribute("Visibility", e.Value.Visibility))));
            xml.Save(stream);
        }

        public static void Deserialize(DependencyObject root, string path, string applicationName, DXOptionsLayout options)
        {
            var xml = XElement.Load(path);
            if ((string)xml.Attribute("Application") != (applicationName ?? ""))
                throw new InvalidDataException("The layout file was saved by another application: " + path);
            var elements = Elements(root, true);
            foreach (var item in xml.Elements("Item"))
            {
                if (!elements.TryGetValue((string)item.Attribute("Id"), out var element))
                    continue;
                element.Width = (double)item.Attribute("Width");
                element.Height = (double)item.Attribute("Height");
                element.Visibility = (Visibility)Enum.Parse(typeof(Visibility), (string)item.Attribute("Visibility"));
            }
        }

        static Dictionary<string, FrameworkElement> Elements(DependencyObject root, bool nested)
        {
            var found = new Dictionary<string, FrameworkElement>();
            Collect(root, found, nested, true);
            return found;
        }

        static void Collect(DependencyObject d, Dictionary<string, FrameworkElement> found, bool nested, bool isRoot)
        {
            var id = GetSerializationID(d);
            if (d is FrameworkElement element && !string.IsNullOrEmpty(id) && !found.ContainsKey(id))
                found.Add(id, element);
            if (!isRoot && !nested)
                return;
            foreach (var child in LogicalTreeHelper.GetChildren(d).OfType<DependencyObject>())
                Collect(child, found, nested, false);
        }
    }
}
