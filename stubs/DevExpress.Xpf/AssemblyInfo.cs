// Stand-in for DevExpress WPF, written from the program's calls: the XAML schema URIs the views use,
// and the namespaces the parts import without taking a type from them.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/core", "DevExpress.Xpf.Core")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/core", "DevExpress.Xpf.Core.Serialization")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/bars", "DevExpress.Xpf.Bars")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/docking", "DevExpress.Xpf.Docking")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/layoutcontrol", "DevExpress.Xpf.LayoutControl")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors.RangeControl")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/charts", "DevExpress.Xpf.Charts")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/charts", "DevExpress.Xpf.Charts.RangeControlClient")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/richedit", "DevExpress.Xpf.RichEdit")]

// Imported by the parts (using directives) but no type of them is called: one empty marker each,
// so that the directives resolve.
namespace DevExpress.Mvvm.POCO { public static class NamespaceMarker { } }
namespace DevExpress.Mvvm.UI.Interactivity { public static class NamespaceMarker { } }
namespace DevExpress.Office { public static class NamespaceMarker { } }
namespace DevExpress.XtraRichEdit.Internal { public static class NamespaceMarker { } }
namespace DevExpress.XtraRichEdit.Forms { public static class NamespaceMarker { } }
namespace DevExpress.XtraRichEdit.Localization { public static class NamespaceMarker { } }
namespace DevExpress.XtraRichEdit.Model { public static class NamespaceMarker { } }
namespace DevExpress.Xpf.Docking.Serialization { public static class NamespaceMarker { } }
namespace DevExpress.Xpf.Docking.VisualElements { public static class NamespaceMarker { } }
