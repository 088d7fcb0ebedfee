// Stand-in for DevExpress WPF, written from the program's calls: docking layout, layout control, editors,
// chart range client and bar menus, as thin WPF controls.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DevExpress.Xpf.Core
{
    /// <summary>Lays its children side by side along Orientation: sized ones get their size, the others share the rest.</summary>
    internal class SplitPanel : Panel
    {
        public static readonly DependencyProperty OrientationProperty = StackPanel.OrientationProperty.AddOwner(
            typeof(SplitPanel), new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public Orientation Orientation { get { return (Orientation)GetValue(OrientationProperty); } set { SetValue(OrientationProperty, value); } }

        /// <summary>Items panel of an items control whose Orientation property it follows.</summary>
        internal static ItemsPanelTemplate Template()
        {
            var panel = new FrameworkElementFactory(typeof(SplitPanel));
            panel.SetBinding(OrientationProperty, new Binding("Orientation") { RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(ItemsControl), 1) });
            return new ItemsPanelTemplate(panel);
        }

        bool Horizontal { get { return Orientation == Orientation.Horizontal; } }
        double Along(Size s) { return Horizontal ? s.Width : s.Height; }
        double Across(Size s) { return Horizontal ? s.Height : s.Width; }
        Size Make(double along, double across) { return Horizontal ? new Size(along, across) : new Size(across, along); }
        bool Sized(UIElement c) { return c is FrameworkElement f && !double.IsNaN(Horizontal ? f.Width : f.Height); }
        UIElement[] Shown() { return InternalChildren.Cast<UIElement>().Where(c => c.Visibility != Visibility.Collapsed).ToArray(); }

        protected override Size MeasureOverride(Size available)
        {
            var children = Shown();
            double used = 0, across = 0;
            foreach (var c in children.Where(Sized))
            {
                c.Measure(Make(double.PositiveInfinity, Across(available)));
                used += Along(c.DesiredSize);
            }
            var rest = children.Where(c => !Sized(c)).ToArray();
            double share = rest.Length == 0 ? 0 : Math.Max(0, Along(available) - used) / rest.Length;
            foreach (var c in rest)
            {
                c.Measure(Make(share, Across(available)));
                used += Along(c.DesiredSize);
            }
            foreach (var c in children)
                across = Math.Max(across, Across(c.DesiredSize));
            return Make(used, across);
        }

        protected override Size ArrangeOverride(Size final)
        {
            var children = Shown();
            double sized = children.Where(Sized).Sum(c => Along(c.DesiredSize));
            int rest = children.Count(c => !Sized(c));
            double share = rest == 0 ? 0 : Math.Max(0, Along(final) - sized) / rest;
            double at = 0;
            foreach (var c in children)
            {
                double length = Sized(c) ? Along(c.DesiredSize) : share;
                c.Arrange(Horizontal ? new Rect(at, 0, length, final.Height) : new Rect(0, at, final.Width, length));
                at += length;
            }
            return final;
        }
    }
}

namespace DevExpress.Xpf.Docking
{
    /// <summary>Hosts the root layout group.</summary>
    public class DockLayoutManager : ContentControl { }

    /// <summary>A captioned pane: the caption above the content.</summary>
    public abstract class BaseLayoutItem : ContentControl
    {
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(
            nameof(Caption), typeof(object), typeof(BaseLayoutItem), new PropertyMetadata(null));
        public static readonly DependencyProperty ShowCaptionProperty = DependencyProperty.Register(
            nameof(ShowCaption), typeof(bool), typeof(BaseLayoutItem), new PropertyMetadata(true));
        public static readonly DependencyProperty AllowCloseProperty = DependencyProperty.Register(
            nameof(AllowClose), typeof(bool), typeof(BaseLayoutItem), new PropertyMetadata(true));

        static readonly ControlTemplate template = CreateTemplate();

        protected BaseLayoutItem()
        {
            Template = template;
        }

        public object Caption { get { return GetValue(CaptionProperty); } set { SetValue(CaptionProperty, value); } }
        public bool ShowCaption { get { return (bool)GetValue(ShowCaptionProperty); } set { SetValue(ShowCaptionProperty, value); } }
        public bool AllowClose { get { return (bool)GetValue(AllowCloseProperty); } set { SetValue(AllowCloseProperty, value); } }

        static ControlTemplate CreateTemplate()
        {
            var dock = new FrameworkElementFactory(typeof(DockPanel));
            var caption = new FrameworkElementFactory(typeof(ContentPresenter));
            caption.SetValue(DockPanel.DockProperty, Dock.Top);
            caption.SetValue(ContentPresenter.ContentSourceProperty, "Caption");
            caption.SetBinding(VisibilityProperty, new Binding("ShowCaption")
            {
                RelativeSource = RelativeSource.TemplatedParent,
                Converter = new BooleanToVisibilityConverter(),
            });
            dock.AppendChild(caption);
            dock.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            return new ControlTemplate(typeof(BaseLayoutItem)) { VisualTree = dock };
        }
    }

    public class LayoutPanel : BaseLayoutItem { }

    public class LayoutControlItem : BaseLayoutItem { }

    /// <summary>Its items side by side along Orientation, as the layout control's group.</summary>
    public class LayoutGroup : DevExpress.Xpf.LayoutControl.LayoutGroup { }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object item, object oldItem)
        {
            Item = item;
            OldItem = oldItem;
        }
        public object Item { get; }
        public object OldItem { get; }
    }

    /// <summary>Its items as tabs, captioned by the items' captions; VisiblePages are the items not collapsed.</summary>
    public class TabbedGroup : TabControl
    {
        public ObservableCollection<BaseLayoutItem> VisiblePages { get; } = new ObservableCollection<BaseLayoutItem>();

        public int VisiblePagesCount { get { return VisiblePages.Count; } }

        public int SelectedTabIndex
        {
            get { return SelectedIndex; }
            set { SelectedIndex = value; }
        }

        public event EventHandler<SelectedItemChangedEventArgs> SelectedItemChanged;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (e.Source == this)
                SelectedItemChanged?.Invoke(this, new SelectedItemChangedEventArgs(SelectedItem, e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null));
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (item is BaseLayoutItem page && element is TabItem tab)
            {
                tab.SetBinding(HeaderedContentControl.HeaderProperty, new Binding("Caption") { Source = page });
                page.SetCurrentValue(BaseLayoutItem.ShowCaptionProperty, false);
            }
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            var visibility = DependencyPropertyDescriptor.FromProperty(VisibilityProperty, typeof(UIElement));
            foreach (var page in Items.OfType<BaseLayoutItem>())
            {
                visibility.RemoveValueChanged(page, OnPageVisibilityChanged);
                visibility.AddValueChanged(page, OnPageVisibilityChanged);
            }
            UpdateVisiblePages();
        }

        void OnPageVisibilityChanged(object sender, EventArgs e) { UpdateVisiblePages(); }

        void UpdateVisiblePages()
        {
            var visible = Items.OfType<BaseLayoutItem>().Where(p => p.Visibility == Visibility.Visible).ToList();
            foreach (var page in VisiblePages.Except(visible).ToList())
                VisiblePages.Remove(page);
            for (int i = 0; i < visible.Count; i++)
                if (!VisiblePages.Contains(visible[i]))
                    VisiblePages.Insert(i, visible[i]);
        }
    }

    public class DocumentGroup : TabbedGroup { }
}

namespace DevExpress.Xpf.LayoutControl
{
    public enum Dock { Left, Top, Right, Bottom }

    /// <summary>Its items side by side along Orientation.</summary>
    public class LayoutGroup : ItemsControl
    {
        public static readonly DependencyProperty OrientationProperty = StackPanel.OrientationProperty.AddOwner(
            typeof(LayoutGroup), new FrameworkPropertyMetadata(Orientation.Horizontal));

        public LayoutGroup()
        {
            ItemsPanel = Core.SplitPanel.Template();
        }

        public Orientation Orientation { get { return (Orientation)GetValue(OrientationProperty); } set { SetValue(OrientationProperty, value); } }
    }

    public class LayoutControl : LayoutGroup
    {
        public static readonly DependencyProperty AllowHorizontalSizingProperty = DependencyProperty.RegisterAttached(
            "AllowHorizontalSizing", typeof(bool), typeof(LayoutControl), new PropertyMetadata(false));
        public static readonly DependencyProperty AllowVerticalSizingProperty = DependencyProperty.RegisterAttached(
            "AllowVerticalSizing", typeof(bool), typeof(LayoutControl), new PropertyMetadata(false));

        public static bool GetAllowHorizontalSizing(DependencyObject d) { return (bool)d.GetValue(AllowHorizontalSizingProperty); }
        public static void SetAllowHorizontalSizing(DependencyObject d, bool value) { d.SetValue(AllowHorizontalSizingProperty, value); }
        public static bool GetAllowVerticalSizing(DependencyObject d) { return (bool)d.GetValue(AllowVerticalSizingProperty); }
        public static void SetAllowVerticalSizing(DependencyObject d, bool value) { d.SetValue(AllowVerticalSizingProperty, value); }
    }

    public class LayoutItem : ContentControl { }
}

namespace DevExpress.Xpf.Editors
{
    /// <summary>A combo box whose EditValue is the selected item, shown by its DisplayMember.</summary>
    public class ComboBoxEdit : ComboBox
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
            nameof(EditValue), typeof(object), typeof(ComboBoxEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ComboBoxEdit)d).SelectedItem = e.NewValue));

        public object EditValue { get { return GetValue(EditValueProperty); } set { SetValue(EditValueProperty, value); } }

        public string DisplayMember
        {
            get { return DisplayMemberPath; }
            set { DisplayMemberPath = value; }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            SetCurrentValue(EditValueProperty, SelectedItem);
        }
    }
}

namespace DevExpress.Xpf.Editors.RangeControl
{
    /// <summary>Holds the visible range of its client; the range is a DateTime for a date-time client.</summary>
    public class RangeControl : Control
    {
        public static readonly DependencyProperty VisibleRangeStartProperty = DependencyProperty.Register(
            nameof(VisibleRangeStart), typeof(object), typeof(RangeControl), new PropertyMetadata(null));
        public static readonly DependencyProperty VisibleRangeEndProperty = DependencyProperty.Register(
            nameof(VisibleRangeEnd), typeof(object), typeof(RangeControl), new PropertyMetadata(null));
        public static readonly DependencyProperty ClientProperty = DependencyProperty.Register(
            nameof(Client), typeof(object), typeof(RangeControl), new PropertyMetadata(null));

        public object VisibleRangeStart { get { return GetValue(VisibleRangeStartProperty); } set { SetValue(VisibleRangeStartProperty, value); } }
        public object VisibleRangeEnd { get { return GetValue(VisibleRangeEndProperty); } set { SetValue(VisibleRangeEndProperty, value); } }
        public object Client { get { return GetValue(ClientProperty); } set { SetValue(ClientProperty, value); } }
    }
}

namespace DevExpress.Xpf.Charts
{
    public enum DateTimeGridAlignment { Minute, Hour }
}

namespace DevExpress.Xpf.Charts.RangeControlClient
{
    /// <summary>The date-time axis settings of a range control's client.</summary>
    public class DateTimeChartRangeControlClient : Control
    {
        public object MinRange { get; set; }
        public double GridSpacing { get; set; }
        public DevExpress.Xpf.Charts.DateTimeGridAlignment GridAlignment { get; set; }
        public string ArgumentLabelFormatString { get; set; }
    }
}

namespace DevExpress.Xpf.Bars
{
    public class PopupMenu : ContextMenu { }

    public class BarItemLinkSeparator : Separator { }
}
