/*
 * A WPF user control that puts two plan viewers, FirstPlanViewer and SecondPlanViewer, into one
 * view and exposes dependency properties for the compared source, the item list, the selected
 * item, the group icon, the layout orientation, the SQL editor size and the plan viewer settings.
 * Settings changes from either child viewer are raised again as one PlanViewerSettingsChanged
 * event, and LoadSettings reloads both viewers' settings together. Changing Orientation resets the
 * SQL editor size and drops any local size set on SqlEditorLayoutItem.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using Zallevio.ControlLibrary.ExecutionPlanCompareViewer.Model;
using Zallevio.ControlLibrary.ExecutionPlanViewer;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model.Settings;

namespace Zallevio.ControlLibrary.ExecutionPlanCompareViewer
{
  /// <summary>
  /// Interaction logic for CPlanCompareViewer.xaml
  /// </summary>
  public partial class PlanCompareViewer : UserControl
  {
    /// <summary>
    /// Raised whenever either child viewer raises SettingsChanged. The sender is the child viewer,
    /// not this control.
    /// </summary>
    public event EventHandler PlanViewerSettingsChanged;
    public PlanCompareViewer()
    {
      InitializeComponent();
      // This runs after InitializeComponent because the named child viewers are created only by
      // that call. Before it, these fields are null.
      FirstPlanViewer.SettingsChanged += new EventHandler(PlanViewer_SettingsChanged);
      SecondPlanViewer.SettingsChanged += new EventHandler(PlanViewer_SettingsChanged);
    }

    private void PlanViewer_SettingsChanged(object sender, EventArgs e)
    {
      // If nothing has subscribed, the child viewer's change is dropped here and nothing is
      // raised.
      if (PlanViewerSettingsChanged != null)
      {
        // The child's sender is passed through unchanged, so a handler can tell which of the two
        // viewers changed its settings.
        PlanViewerSettingsChanged(sender, e);
      }
    }

    /// <summary>
    /// Loads the first viewer's settings, then the second's. A caller that needs both viewers
    /// restored calls this one method instead of each viewer's Settings.
    /// </summary>
    public void LoadSettings()
    {
      FirstPlanViewer.Settings.Load();
      SecondPlanViewer.Settings.Load();
    }

    #region CompareSource

    /// <summary>
    /// Identifies the <see cref="CompareSource"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CompareSourceProperty = DependencyProperty.Register("CompareSource", typeof(PlanCompareSource), typeof(PlanCompareViewer), new PropertyMetadata(null));

    /// <summary>
    /// Gets or set the left and right <see cref="PlanCompareItem"/>s that are compared.
    /// </summary>
    public PlanCompareSource CompareSource
    {
      // Unset, this returns null, the registered default.
      get { return (PlanCompareSource)GetValue(CompareSourceProperty); }
      set { SetValue(CompareSourceProperty, value); }
    }

    #endregion

    #region CompareItemsSource

    /// <summary>
    /// Identifies the <see cref="CompareItemsSource"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("CompareItemsSource", typeof(ObservableCollection<PlanCompareItem>), typeof(PlanCompareViewer), new PropertyMetadata(null));
    
    /// <summary>
    /// Gets or set a value that indicates the source of <see cref="PlanCompareItem"/>.
    /// </summary>
    public ObservableCollection<PlanCompareItem> CompareItemsSource
    {
      // The field is named SourceProperty, but it is registered as "CompareItemsSource", which is
      // the name XAML bindings and styles resolve.
      get { return (ObservableCollection<PlanCompareItem>)GetValue(SourceProperty); }
      set { SetValue(SourceProperty, value); }
    }

    #endregion

    #region SelectedCompareItem

    /// <summary>
    /// Identifies the <see cref="SelectedCompareItem"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectedCompareItemProperty = DependencyProperty.Register("SelectedCompareItem", typeof(PlanCompareItem), typeof(PlanCompareViewer), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None));

    /// <summary>
    /// Gets or set a value that indicates the selected <see cref="PlanCompareItem"/>.
    /// </summary>
    public PlanCompareItem SelectedCompareItem
    {
      // With FrameworkPropertyMetadataOptions.None, a binding on this property is not two-way by
      // default. A binding that must receive the selection back needs Mode=TwoWay set explicitly.
      get { return (PlanCompareItem)GetValue(SelectedCompareItemProperty); }
      set { SetValue(SelectedCompareItemProperty, value); }
    }
    #endregion

    #region GroupIcon

    /// <summary>
    /// Identifies the <see cref="GroupIcon"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty GroupIconProperty = DependencyProperty.Register("GroupIcon", typeof(Image), typeof(PlanCompareViewer), new PropertyMetadata(null));

    /// <summary>
    /// Gets or set a value that indicates the image for the grouping.
    /// </summary>
    public Image GroupIcon
    {
      get { return (Image)GetValue(GroupIconProperty); }
      set { SetValue(GroupIconProperty, value); }
    }
    #endregion

    #region Orientation

    /// <summary>
    /// Identifies the <see cref="Orientation"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(PlanCompareViewer), new PropertyMetadata(Orientation.Horizontal, OnOrientation_Changed));

    /// <summary>
    /// Defaults to Horizontal. Each change runs OnOrientation_Changed, which resets the SQL editor
    /// size.
    /// </summary>
    public Orientation Orientation
    {
      get { return (Orientation)GetValue(OrientationProperty); }
      set { SetValue(OrientationProperty, value); }
    }

    private static void OnOrientation_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      PlanCompareViewer cpc = (PlanCompareViewer)d;
      // These values equal the registered defaults of SQLEditorWidth and SQLEditorHeight. For
      // example, if the editor was widened to 400, switching orientation sets it back to 250 wide
      // and 500 high.
      cpc.SQLEditorWidth = 250;
      cpc.SQLEditorHeight = 500;

      // ClearValue removes only the local Width and Height on the layout item. Its effective size
      // then falls back to whatever style, binding or default still applies, rather than a size
      // left over from the previous orientation.
      cpc.SqlEditorLayoutItem.ClearValue(FrameworkElement.WidthProperty);
      cpc.SqlEditorLayoutItem.ClearValue(FrameworkElement.HeightProperty);
    }

    #endregion

    #region SQLEditorWidth

    /// <summary>
    /// Identifies the <see cref="SQLEditorWidth"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SQLEditorWidthProperty = DependencyProperty.Register("SQLEditorWidth", typeof(double), typeof(PlanCompareViewer), new PropertyMetadata(250.0));

    /// <summary>
    /// Registered default is 250.0. OnOrientation_Changed sets it back to that on every orientation
    /// change.
    /// </summary>
    public double SQLEditorWidth
    {
      get { return (double)GetValue(SQLEditorWidthProperty); }
      set { SetValue(SQLEditorWidthProperty, value); }
    }
    #endregion

    #region SQLEditorHeight

    /// <summary>
    /// Identifies the <see cref="SQLEditorHeight"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SQLEditorHeightProperty = DependencyProperty.Register("SQLEditorHeight", typeof(double), typeof(PlanCompareViewer), new PropertyMetadata(500.0));

    /// <summary>
    /// Registered default is 500.0, and it is also reset on each orientation change.
    /// </summary>
    public double SQLEditorHeight
    {
      get { return (double)GetValue(SQLEditorHeightProperty); }
      set { SetValue(SQLEditorHeightProperty, value); }
    }
    #endregion

    #region PlanViewerSettings        
    /// <summary>
    /// Defaults to null. Nothing in this class reads it; it is only stored for bindings.
    /// </summary>
    public static readonly DependencyProperty PlanViewerSettingsManagerProperty = DependencyProperty.Register("PlanViewerSettingsManager", typeof(IPlanViewerSettingsManager), typeof(PlanCompareViewer), new PropertyMetadata(null));

    public IPlanViewerSettingsManager PlanViewerSettingsManager
    {
      get { return (IPlanViewerSettingsManager)GetValue(PlanViewerSettingsManagerProperty); }
      set { SetValue(PlanViewerSettingsManagerProperty, value); }
    }

    /// <summary>
    /// Defaults to PlanDisplayMode.Default. It is only stored here, with no change callback.
    /// </summary>
    public static readonly DependencyProperty PlanViewerDisplayModeProperty = DependencyProperty.Register("PlanViewerDisplayMode", typeof(PlanDisplayMode), typeof(PlanCompareViewer), new PropertyMetadata(PlanDisplayMode.Default));

    public PlanDisplayMode PlanViewerDisplayMode
    {
      get { return (PlanDisplayMode)GetValue(PlanViewerDisplayModeProperty); }
      set { SetValue(PlanViewerDisplayModeProperty, value); }
    }
    #endregion
  }
}
