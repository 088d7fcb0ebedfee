/*
 * Implements a WPF user control that exposes a plan Source, display options and a
 * PlanViewerSettings object to its XAML. Settings are loaded when the control loads. Every later
 * change on an attached settings object bumps FitTreeListViewTrigger, which raises PropertyChanged
 * so bound views can refit. ShowOptionWindowCommand opens an OptionWindow on the same settings
 * instance. Confirming raises SettingsChanged, while cancelling reloads to discard the edits.
 * DisplayMode and EnableTextDisplayMode keep each other consistent, so Text mode only holds while
 * text display is enabled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;

using AntiDebug;
using Zallevio.ControlLibrary.Common;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model.Settings;


namespace Zallevio.ControlLibrary.ExecutionPlanViewer
{
    #region Assembly Zallevio.ControlLibrary.ExecutionPlanViewer.v1.0.cs

	/// <summary>
	/// Template of Execution Plan.
	/// </summary>
	public partial class PlanViewer : UserControl, INotifyPropertyChanged
    {
        public event EventHandler SettingsChanged;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, e.g. "Settings" when raised from
        /// the Settings setter.
        /// </summary>
        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] String propertyName = "")
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region Init
        /// <summary>
        /// The initializer writes the field directly, so this first instance gets no
        /// PropertyChanged handler; only instances assigned through Settings trigger
        /// FitTreeListView.
        /// </summary>
        PlanViewerSettings settings = new PlanViewerSettings(new DefaultSettingsManager());

        public PlanViewer()
        {
            InitializeComponent();

            this.Init();

            this.Loaded += new RoutedEventHandler(PlanViewer_Loaded);
        }

        static PlanViewer() 
        {
        }

        public PlanViewerSettings Settings
        {
            get { return this.settings; }
            set 
            {
                // Detaching from the old object first means its later changes no longer refit this
                // control.
                if (this.settings != null)
                {
                    this.settings.PropertyChanged -= Settings_PropertyChanged;
                }
                this.settings = value; 
                
                if (this.settings != null)
                {
                    this.settings.PropertyChanged += Settings_PropertyChanged;
                }

                this.NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Loaded can fire again when the control re-enters the visual tree, and each time reloads
        /// the stored settings over any in-memory values.
        /// </summary>
        void PlanViewer_Loaded(object sender, RoutedEventArgs e)
        {
            this.Settings.Load();
        }

        void Init()
        {
            this.ShowOptionWindowCommand = new CommandHandler(() => ShowOptionWindow(), true);
        }

        #endregion Init

        private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.FitTreeListView();
        }

        private void ShowOptionWindow()
        {
            // ShowDialog returns bool?, so false and null both take the reload branch; FindWindow
            // may return null, leaving the dialog without an owner.
            if (new OptionWindow(this.Settings, this.FindWindow(this)).ShowDialog() == true)
            {
                this.SettingsChanged?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                // The dialog edited this same instance, so reloading restores the persisted
                // values, including after an unsaved Reset.
                this.Settings.Load();
            }
        }

        /// <summary>
        /// Walks visual parents recursively, e.g. control, Grid, Border, Window returns the Window;
        /// reaching a root that is not a Window yields null.
        /// </summary>
        private Window FindWindow(DependencyObject aChild)
        {
            DependencyObject parent = VisualTreeHelper.GetParent(aChild);

            if (parent == null)
            {
                return null;
            }

            if (parent is Window)
            {
                return (Window)parent;
            }

            return FindWindow(parent);
        }

        #region Property

        public static readonly DependencyProperty ShowOptionWindowCommandProperty =
        DependencyProperty.Register(
        "ShowOptionWindowCommand",
        typeof(ICommand),
        typeof(PlanViewer),
        new PropertyMetadata(null));

        public ICommand ShowOptionWindowCommand
        {
            get { return (ICommand)this.GetValue(ShowOptionWindowCommandProperty); }
            set { this.SetValue(ShowOptionWindowCommandProperty, value); }
        }

        /// <summary>
        /// The default manager in the metadata is one instance shared by all PlanViewers, and the
        /// changed callback does not run for it.
        /// </summary>
        public static readonly DependencyProperty SettingsManagerProperty =
            DependencyProperty.Register(
            "SettingsManager",
            typeof(IPlanViewerSettingsManager),
            typeof(PlanViewer),
            new PropertyMetadata(new DefaultSettingsManager(), OnSettingsManager_Changed));

        public IPlanViewerSettingsManager SettingsManager
        {
            get { return (IPlanViewerSettingsManager)this.GetValue(SettingsManagerProperty); }
            set { this.SetValue(SettingsManagerProperty, value); }
        }

        /// <summary>
        /// The default display mode is the integer returned by EmbeddedBlob.ReadInt32(260), cast to
        /// PlanDisplayMode.
        /// </summary>
        public static readonly DependencyProperty DisplayModeProperty =
        DependencyProperty.Register(
        "DisplayMode",
        typeof(PlanDisplayMode),
        typeof(PlanViewer),
        new FrameworkPropertyMetadata(
                    (PlanDisplayMode)EmbeddedBlob.ReadInt32(260),
                    FrameworkPropertyMetadataOptions.None,
                    new PropertyChangedCallback(OnDisplayMode_Changed)));

        /// <summary>
        /// A null manager is ignored and the current settings stay. Otherwise a fresh settings
        /// object goes through the Settings setter so its change handler is attached.
        /// </summary>
        private static void OnSettingsManager_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
            {
                return;
            }

            ((PlanViewer)d).Settings = new PlanViewerSettings((IPlanViewerSettingsManager)e.NewValue);
        }

        public PlanDisplayMode DisplayMode
        {
            get { return (PlanDisplayMode)this.GetValue(DisplayModeProperty); }
            set { this.SetValue(DisplayModeProperty, value); }
        }

        /// <summary>
        /// With text display disabled, a request for Text is replaced by Graphic. The nested set
        /// re-enters this callback with Graphic, which passes through unchanged.
        /// </summary>
        private static void OnDisplayMode_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PlanViewer instance = (PlanViewer)d;
            if (!instance.EnableTextDisplayMode)
            {
                if ((PlanDisplayMode)e.NewValue == PlanDisplayMode.Text)
                {
                    instance.DisplayMode = PlanDisplayMode.Graphic;
                }
            }
        }

        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register(
            "Source",
            typeof(PlanViewerSource),
            typeof(PlanViewer),
            new PropertyMetadata(null));

        public PlanViewerSource Source
        {
            get { return (PlanViewerSource)this.GetValue(SourceProperty); }
            set { this.SetValue(SourceProperty, value); }
        }

        public static readonly DependencyProperty SupportHighlightProperty =
            DependencyProperty.Register(
			"SupportHighlight",
			typeof(bool),
			typeof(PlanViewer),
			new PropertyMetadata(false));

		public bool SupportHighlight
		{
			get { return (bool)this.GetValue(SupportHighlightProperty); }
			set { this.SetValue(SupportHighlightProperty, value); }
		}

		public static readonly DependencyProperty EnableTextDisplayModeProperty =
		DependencyProperty.Register(
		"EnableTextDisplayMode",
		typeof(bool),
		typeof(PlanViewer),
		new PropertyMetadata(false, new PropertyChangedCallback(OnEnableTextDisplayMode_Changed)));

		public bool EnableTextDisplayMode
        {
            get { return (bool)this.GetValue(EnableTextDisplayModeProperty); }
            set { this.SetValue(EnableTextDisplayModeProperty, value); }
        }

        /// <summary>
        /// Turning text display off while Text is showing forces Graphic, matching the rule in
        /// OnDisplayMode_Changed.
        /// </summary>
        private static void OnEnableTextDisplayMode_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PlanViewer instance = (PlanViewer)d;
            if (!(bool)e.NewValue)
            {
                if (instance.DisplayMode == PlanDisplayMode.Text)
                {
                    instance.DisplayMode = PlanDisplayMode.Graphic;
                }
            }
        }

        /// <summary>
        /// Holds no meaning beyond change detection; listeners bound to it treat any new value as a
        /// signal to refit.
        /// </summary>
        private long fitTreeListViewTrigger;
        public long FitTreeListViewTrigger
        {
            get { return this.fitTreeListViewTrigger; }
            set
            {
                // The setter notifies even if the value is unchanged, so every assignment is a
                // signal.
                this.fitTreeListViewTrigger = value;

                this.NotifyPropertyChanged("FitTreeListViewTrigger");
            }
        }

        private void FitTreeListView()
        {
            // Ticks are 100-nanosecond units, so successive calls normally produce distinct
            // values, e.g. two calls one millisecond apart differ by 10000.
            this.FitTreeListViewTrigger = DateTime.Now.Ticks;
        }

        #endregion
    }
    #endregion
}
