/*
 * A WPF user control that shows a caption which the user can switch into an edit box, then confirm
 * or cancel. The State property holds the current mode, and three commands move between the modes.
 * Entering edit mode saves the caption to `_oldCaptionText` and copies it into `EditText`.
 * Confirming trims the draft and writes it to `Text`, then passes the new text to an outside
 * command. If confirming throws, the saved caption is restored. Keys in the edit box route to
 * these commands, and mouse hover switches between JustMouseIn and None.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Waf.Applications;
using System.Windows.Input;
using EmbeddedResources;
using Zallevio.Common.Presentation.Converters;
using Zallevio.Common.Presentation.Properties;


namespace Zallevio.Common.Presentation.Control
{
    /// <summary>
    /// Interaction logic for EditableTextBlock.xaml
    /// </summary>
    public partial class EditableTextBlock : UserControl
    {
        /// <summary>
        /// Optional outside command that receives the confirmed caption; when it is null, nothing
        /// is notified.
        /// </summary>
        public static readonly DependencyProperty CaptionUpdatedCommandProperty = DependencyProperty.Register(nameof(CaptionUpdatedCommand), typeof(ICommand), typeof(EditableTextBlock), new PropertyMetadata(default(ICommand)));

        public EditableTextBlock()
        {
            InitializeComponent();
            this.Focusable = true;
            this.FocusVisualStyle = null;
            UpdateCaptionCommand = new DelegateCommand(CommandUpdateCaption);
            CancelCommand = new DelegateCommand(CommandCancel);
            SwitchToEditModelCommand = new DelegateCommand(CommandSwitchToEditMode);
            // The control is its own DataContext, so its markup binds to these commands and
            // properties rather than to an inherited context.
            this.DataContext = this;
        }

        public ICommand CaptionUpdatedCommand
        {
            get => (ICommand)GetValue(CaptionUpdatedCommandProperty);
            set => SetValue(CaptionUpdatedCommandProperty, value);
        }

        /// <summary>
        /// Caption saved when edit mode starts; cancel and failed updates put it back into `Text`.
        /// </summary>
        private string _oldCaptionText;

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(EditableTextBlock), new PropertyMetadata(""));
        /// <summary>
        /// Draft caption while editing; `Text` is untouched until the edit is confirmed.
        /// </summary>
        internal static readonly DependencyProperty EditTextProperty = DependencyProperty.Register(nameof(EditText), typeof(string), typeof(EditableTextBlock), new PropertyMetadata(""));
        public static readonly DependencyProperty EditButtonTooltipProperty = DependencyProperty.Register(nameof(EditButtonTooltip), typeof(Object), typeof(EditableTextBlock), new PropertyMetadata("EditableTextBlock_EditTooltip_Default"));
        public static readonly DependencyProperty OKButtonTooltipProperty = DependencyProperty.Register(nameof(OKButtonTooltip), typeof(object), typeof(EditableTextBlock), new PropertyMetadata(default(object)));
        public static readonly DependencyProperty CancelButtonTooltipProperty = DependencyProperty.Register(nameof(CancelButtonTooltip), typeof(Object), typeof(EditableTextBlock), new PropertyMetadata("EditableTextBlock_CancelTooltip_Default"));
        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register(nameof(IsEditable), typeof(bool), typeof(EditableTextBlock), new PropertyMetadata(true));
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register(nameof(State), typeof(DisplayMode), typeof(EditableTextBlock), new PropertyMetadata(DisplayMode.JustMouseIn));
        public static readonly DependencyProperty StringFormatProperty = DependencyProperty.Register(nameof(StringFormat), typeof(string), typeof(EditableTextBlock), new PropertyMetadata("{0}"));

        public ICommand UpdateCaptionCommand { get; }
        private void CommandUpdateCaption()
        {
            if (State != DisplayMode.Edit) { throw new ArgumentException("UpdateTextBlockCaptionCommand allowed only on Edit mode."); }
            // Surrounding whitespace is dropped, e.g. "  Report " becomes "Report".
            string newCaptionText = EditText.Trim();
            try
            {
                // Whitespace-only input trims to empty: a warning is shown and the return skips
                // the State reset, so the control stays in Edit mode with the draft kept.
                if (string.IsNullOrEmpty(newCaptionText))
                {
                    MessageBoxResult result = MessageBox.Show(Properties.Resources.EditableTextBlock_Empty_Warnig);
                    return;
                }

                // An unchanged caption sends no notification, but edit mode still ends below.
                if (Text != newCaptionText)
                {
                    // `Text` is set before the outside command runs, so if that command throws,
                    // the catch block restores the saved caption.
                    Text = newCaptionText;

                    if (CaptionUpdatedCommand != null)
                    {
                        // If CanExecute returns false, `Text` keeps the new value but nothing is
                        // notified.
                        if (CaptionUpdatedCommand.CanExecute(Text)) { CaptionUpdatedCommand.Execute(Text); }
                    }

                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Instance.LogError(ex, ErrorCategory.Error, string.Empty);
                MessageBoxResult result = MessageBox.Show(ex.Message);
                Text = _oldCaptionText;
            }
            // Reached after success, after an unchanged caption and after a failure; only the
            // empty-input return skips it.
            State = DisplayMode.JustMouseIn;
        }

        public ICommand CancelCommand { get; }
        private void CommandCancel()
        {
            // Returns to the saved caption and leaves the draft in `EditText` unused.
            Text = _oldCaptionText;
            State = DisplayMode.JustMouseIn;
        }

        public ICommand SwitchToEditModelCommand { get; }
        private void CommandSwitchToEditMode()
        {
            // The current caption is saved before the mode changes, so cancel has a value to
            // restore.
            _oldCaptionText = Text;
            EditText = Text;
            State = DisplayMode.Edit;
        }

        #region Public properties

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string EditText
        {
            get { return (string)GetValue(EditTextProperty); }
            set { SetValue(EditTextProperty, value); }
        }

        public Object EditButtonTooltip
        {
            get { return (Object)GetValue(EditButtonTooltipProperty); }
            set { SetValue(EditButtonTooltipProperty, value); }
        }

        public Object OKButtonTooltip
        {
            get { return (Object)GetValue(OKButtonTooltipProperty); }
            set { SetValue(OKButtonTooltipProperty, value); }
        }

        public Object CancelButtonTooltip
        {
            get { return (Object)GetValue(CancelButtonTooltipProperty); }
            set { SetValue(CancelButtonTooltipProperty, value); }
        }

        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        public DisplayMode State
        {
            get { return (DisplayMode)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        public string StringFormat
        {
            get { return (string)GetValue(StringFormatProperty); }
            set
            {
                // An empty format becomes "{0}", so `FormattedText` shows `Text` as is. This
                // applies only when the value is set through this property setter.
                if (value == "") { value = "{0}"; }
                SetValue(StringFormatProperty, value);
            }
        }

        /// <summary>
        /// Recomputed on each read, e.g. "Name: {0}" with `Text` "Alpha" gives "Name: Alpha".
        /// </summary>
        public string FormattedText { get { return string.Format(StringFormat, Text); } }

        #endregion Public properties

        #region Events

        /// <summary>
        /// Focuses the edit box and selects all its text when it loads, so typing replaces the
        /// whole caption.
        /// </summary>
        private void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            bool result = (sender as TextBox).Focus();
            tb.SelectAll();
        }

        /// <summary>
        /// Enter confirms and Escape cancels; setting Handled stops further routing of the key.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                UpdateCaptionCommand.Execute(null);
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                CancelCommand.Execute(null);
                e.Handled = true;
            }
        }

        private void TextBlock_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover switches to JustMouseIn only when `IsEditable` is true.
            if (IsEditable) { State = DisplayMode.JustMouseIn; }
        }

        private void Control_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving during Edit keeps edit mode; only the hover state falls back to None.
            if (State == DisplayMode.JustMouseIn) { State = DisplayMode.None; }
        }

        #endregion Events

    }
    #region Enums

    /// <summary>
    /// Modes for `State`: hovered, editing, or idle.
    /// </summary>
    public enum DisplayMode
    {
        JustMouseIn,
        Edit,
        None
    };

    #endregion Enums
}
