/*
 * SQLEdit turns the DevExpress WPF rich edit control into a plain SQL text editor with a
 * placeholder, optional line numbers, word wrap, Tab handling and a custom context menu. Each
 * dependency property has a static callback that forwards to an instance method, and that method
 * applies the new value to the underlying control. AddServices installs a wrapping command factory
 * and a SQL syntax highlighter, and it limits import and export to plain-text and SQL-text
 * formats. After Loaded, content and size changes queue a layout measurement that shows or
 * collapses the vertical scroll bar. The Format menu item rewrites the whole text with the
 * Oracle-dialect SQL parser's pretty printer.
 */
using DevExpress.Mvvm;
using DevExpress.Office.Drawing;
using DevExpress.Office.Utils;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.RichEdit;
using DevExpress.Xpf.RichEdit.Menu;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Commands;
using DevExpress.XtraRichEdit.Export;
using DevExpress.XtraRichEdit.Internal;
using DevExpress.XtraRichEdit.Services;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using gudusoft.gsqlparser;
using Zallevio.ControlLibrary.SQLEditor.CustomCommand;
using DevExpress.Mvvm.POCO;
using DevExpress.XtraRichEdit.Import;
using EmbeddedData;

namespace Zallevio.ControlLibrary.SQLEditor
{
    public class SQLEdit : RichEditControl
    {
        /// <summary>
        /// Hides the base ReadOnly with its own dependency property (default false) so it can be
        /// bound; OnReadOnlyChange copies it into the base control.
        /// </summary>
        public static readonly DependencyProperty ReadOnlyProperty
             = DependencyProperty.Register(nameof(ReadOnly), typeof(bool), typeof(SQLEdit), new PropertyMetadata(false, new PropertyChangedCallback(OnReadOnlyChange)));

        /// <summary>
        /// Defaults to null, so no placeholder painting or focus handlers are hooked until a
        /// non-empty value is set.
        /// </summary>
        public static readonly DependencyProperty NullTextProperty
             = DependencyProperty.Register(nameof(NullText), typeof(string), typeof(SQLEdit), new PropertyMetadata(null, new PropertyChangedCallback(OnNullTextChange)));

        /// <summary>
        /// WPF does not raise the change callback for a default value, so richEdit_Loaded calls
        /// OnIsLineNumberVisibleChange to apply the default true.
        /// </summary>
        public static readonly DependencyProperty IsLineNumberVisibleDependency
            = DependencyProperty.Register(nameof(IsLineNumberVisible), typeof(bool), typeof(SQLEdit), new PropertyMetadata(true, new PropertyChangedCallback(OnIsLineNumberVisibleChange)));

        public static readonly DependencyProperty AllowWordWrapProperty
            = DependencyProperty.Register(nameof(AllowWordWrap), typeof(bool), typeof(SQLEdit), new PropertyMetadata(true, new PropertyChangedCallback(OnAllowWordWrapChange)));

        /// <summary>
        /// Defaults to true, which leaves Tab to the editor; the TabFouceMove hook is added only
        /// when this turns false.
        /// </summary>
        public static readonly DependencyProperty AcceptsTabProperty
            = DependencyProperty.Register(nameof(AcceptsTab), typeof(bool), typeof(SQLEdit), new PropertyMetadata(true, new PropertyChangedCallback(OnAcceptsTabChange)));

        /// <summary>
        /// Registered without metadata and set once in the constructor through the private setter,
        /// so bindings can read it but cannot replace it.
        /// </summary>
        public static readonly DependencyProperty CopyAllCommandProperty
            = DependencyProperty.Register(nameof(CopyAllCommand), typeof(ICommand), typeof(SQLEdit));

        /// <summary>
        /// Backs the Format menu item; its can-execute predicate returns false whenever ReadOnly is
        /// true.
        /// </summary>
        ICommand FFormatCommand;

        public SQLEdit()
        {
            Loaded += richEdit_Loaded;
            DocumentLoaded += LineNumber_DocumentLoaded;
            PopupMenuShowing += SQLEdit_PopupMenuShowing;
            ActiveViewType = RichEditViewType.Simple;
            // Both bars start collapsed, and SizeChange later shows the vertical bar only when the
            // content overflows.
            VerticalScrollBarVisibility = Visibility.Collapsed;
            HorizontalScrollBarVisibility = Visibility.Collapsed;
            ShowHoverMenu = false;
            ShowBorder = false;
            CopyAllCommand = new DelegateCommand(copyAll);
            FFormatCommand = new DelegateCommand(Format, () => !ReadOnly);
        }

        public bool ReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set { SetValue(ReadOnlyProperty, value); }
        }

        private static void OnReadOnlyChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SQLEdit)d).OnReadOnlyChange();
        }

        private void OnReadOnlyChange()
        {
            // Returns early when the base control already matches, so the behavior options are not
            // reapplied without a change.
            if (ReadOnly == base.ReadOnly)
                return;

            base.ReadOnly = ReadOnly;

            // Besides base ReadOnly, read-only mode blocks cut, paste and opening files, but copy
            // is not affected.
            if (base.ReadOnly)
            {
                Options.Behavior.Cut = DocumentCapability.Disabled;
                Options.Behavior.Paste = DocumentCapability.Disabled;
                Options.Behavior.Open = DocumentCapability.Disabled;
            }
            else
            {
                Options.Behavior.Cut = DocumentCapability.Enabled;
                Options.Behavior.Paste = DocumentCapability.Enabled;
                Options.Behavior.Open = DocumentCapability.Enabled;
            }

        }

        public string NullText
        {
            get { return (string)GetValue(NullTextProperty); }
            set { SetValue(NullTextProperty, value); }
        }

        private static void OnNullTextChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SQLEdit)d).OnNullTextChange();
        }

        private void OnNullTextChange()
        {
            // Removing a handler that was never added has no effect, so clearing the text before
            // it was ever set does nothing.
            if (String.IsNullOrEmpty(NullText))
            {
                BeforePagePaint -= DrawNullText;
                GotFocus -= SQLEdit_Refresh;
                LostFocus -= SQLEdit_Refresh;
            }
            else
            {
                // Refreshing on focus changes repaints the page, so the placeholder can appear or
                // disappear as DrawNullText re-checks focus.
                GotFocus += SQLEdit_Refresh;
                LostFocus += SQLEdit_Refresh;
                BeforePagePaint += DrawNullText;
            }
        }
        private void SQLEdit_Refresh(object sender, RoutedEventArgs e)
        {
            Refresh();
        }

        private void DrawNullText(object sender, BeforePagePaintEventArgs e)
        {
            if (Document.IsEmpty)
            {
                // The placeholder appears only when the document is empty and KeyCodeConverter is
                // null or unfocused, and it is drawn in light gray at the page's top-left corner.
                if ((KeyCodeConverter == null || !KeyCodeConverter.IsFocused))
                {
                    e.Canvas.DrawString(NullText,
                                        new System.Drawing.Font(RichEditControlCompatibility.DefaultFontName, RichEditControlCompatibility.DefaultFontSize),
                                        new DevExpress.Xpf.RichEdit.RichEditBrush(System.Windows.Media.Color.FromRgb(238, 238, 238)),
                                        e.Page.Bounds.Location);
                }
            }
        }

        public bool IsLineNumberVisible
        {
            get { return (bool)GetValue(IsLineNumberVisibleDependency); }
            set { SetValue(IsLineNumberVisibleDependency, value); }
        }

        private static void OnIsLineNumberVisibleChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SQLEdit)d).OnIsLineNumberVisibleChange();
        }

        private void OnIsLineNumberVisibleChange()
        {
            // Views can be null before the control is loaded; richEdit_Loaded calls this method
            // again once it exists.
            if (Views == null)
                return;

            if (IsLineNumberVisible)
            {
                // Padding arguments are left, top, right, bottom: 5/4/5/4 with line numbers shown
                // and 10/5/10/7 without them.
                Views.SimpleView.Padding = new System.Windows.Forms.Padding(
                    5,
                    4,
                    5,
                    4);
                Views.SimpleView.AllowDisplayLineNumbers = true;
            }
            else
            {
                Views.SimpleView.Padding = new System.Windows.Forms.Padding(
                    10,
                    5,
                    10,
                    7);
                Views.SimpleView.AllowDisplayLineNumbers = false;
            }
        }

        public bool AllowWordWrap
        {
            get { return (bool)GetValue(AllowWordWrapProperty); }
            set { SetValue(AllowWordWrapProperty, value); }
        }

        private static void OnAllowWordWrapChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SQLEdit)d).OnAllowWordWrapChange();
        }

        private void OnAllowWordWrapChange()
        {
            // Same null guard as the line-number handler; richEdit_Loaded reapplies the value
            // later.
            if (Views == null)
                return;

            Views.SimpleView.WordWrap = AllowWordWrap;
        }

        public bool AcceptsTab
        {
            get { return (bool)GetValue(AcceptsTabProperty); }
            set { SetValue(AcceptsTabProperty, value); }
        }

        private static void OnAcceptsTabChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SQLEdit)d).OnAcceptsTabChange();
        }

        private void OnAcceptsTabChange()
        {
            // Unsubscribing first when true means a repeated true value leaves no hook attached.
            if (AcceptsTab)
                PreviewKeyDown -= TabFouceMove;
            else
                PreviewKeyDown += TabFouceMove;
        }

        private void TabFouceMove(object sender, KeyEventArgs e)
        {
            // Only an unmodified Tab moves focus to the next element, so Shift+Tab and Ctrl+Tab
            // still reach the editor. Handled stops the editor from inserting a tab character.
            if (Keyboard.Modifiers == ModifierKeys.None)
            {
                if (e.Key == Key.Tab)
                {
                    TraversalRequest tUP = new TraversalRequest(FocusNavigationDirection.Next);
                    UIElement current = Keyboard.FocusedElement as UIElement;
                    tUP.Wrapped = true;
                    e.Handled = true;
                    bool canD = current.MoveFocus(tUP);

                }
            }

            // Escape moves focus to the previous element whatever modifiers are held, and Wrapped
            // lets traversal loop past the ends.
            if (e.Key == Key.Escape)
            {
                TraversalRequest tUP = new TraversalRequest(FocusNavigationDirection.Previous);
                UIElement current = Keyboard.FocusedElement as UIElement;
                tUP.Wrapped = true;
                e.Handled = true;
                current.MoveFocus(tUP);
            }
        }

        private void LineNumber_DocumentLoaded(object sender, EventArgs e)
        {
            // CountBy 1 numbers every line; this runs on each document load and touches only the
            // first section.
            Document.Sections[0].LineNumbering.CountBy = 1;
        }

        private void VisibilityAuto_VerticalScrollBar_ContentChanged(object sender, EventArgs e)
        {
            OnSizeChange();
        }

        private void VisibilityAuto_VerticalScrollBar_SizeChanged(object sender, EventArgs e)
        {
            OnSizeChange();
        }

        private void OnSizeChange()
        {
            // Queues the measurement instead of running it now, so it does not happen in the
            // middle of the content or size change.
            var result = Dispatcher.BeginInvoke(new Action(ControlSizeChange),
                                  System.Windows.Threading.DispatcherPriority.Normal, new object[0]);
        }

        private void SQLEdit_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            PopupMenu menu = e.Menu;
            // Clears the default items each time the menu opens and fills the same menu instance
            // with this control's own entries.
            menu.Items.Clear();
            menu = this.CreateContextMenu(menu);

        }

        private PopupMenu CreateContextMenu(PopupMenu menu)
        {
            menu.Items.Add(new RichEditMenuItem()
            {
                Content = SQLEditResources.SQLEdit_Cut,
                Command = CommandProvider.Cut
            });

            menu.Items.Add(new RichEditMenuItem()
            {
                Content = SQLEditResources.SQLEdit_Copy,
                Command = CommandProvider.Copy
            });

            menu.Items.Add(new RichEditMenuItem()
            {
                Content = SQLEditResources.SQLEdit_Paste,
                Command = CommandProvider.Paste
            });

            // Select All uses the static RichEditUICommand with this control as its parameter,
            // unlike the other entries, which come from CommandProvider.
            menu.Items.Add(new RichEditMenuItem()
            {
                Content = SQLEditResources.SQLEdit_SelectAll,
                Command = RichEditUICommand.EditSelectAll,
                CommandParameter = this
            });

            menu.Items.Add(new BarItemLinkSeparator());

            menu.Items.Add(new RichEditMenuItem()
            {
                Content = SQLEditResources.SQLEdit_Open,
                Command = CommandProvider.FileOpen
            });

            menu.Items.Add(new RichEditMenuItem()
            {
                Content = SQLEditResources.SQLEdit_SaveAs,
                Command = CommandProvider.FileSaveAs
            });

            menu.Items.Add(new BarItemLinkSeparator());

            // Uses FFormatCommand, so the item is disabled while ReadOnly is true.
            menu.Items.Add(new RichEditMenuItem()
            {
                Content = SQLEditResources.SQLEdit_Format,
                Command = FFormatCommand
            });

            return menu;
        }

        private void richEdit_Loaded(object sender, RoutedEventArgs e)
        {
            OnIsLineNumberVisibleChange();
            OnAllowWordWrapChange();
            OnAcceptsTabChange();

            Options.CopyPaste.MaintainDocumentSectionSettings = true;
            Options.AutoCorrect.DetectUrls = false;
            Options.AutoCorrect.ReplaceTextAsYouType = false;
            // Line breaks in pasted content are replaced by a space character.
            Options.Behavior.PasteLineBreakSubstitution = LineBreakSubstitute.SpaceCharacter;

            // Of the listed capabilities, only bulleted numbering and paragraph formatting stay
            // enabled; floating objects are hidden and the rest are disabled.
            DocumentCapabilitiesOptions documentCapabilities = Options.DocumentCapabilities;
            documentCapabilities.Bookmarks = DocumentCapability.Disabled;
            documentCapabilities.CharacterStyle = DocumentCapability.Disabled;
            documentCapabilities.HeadersFooters = DocumentCapability.Disabled;
            documentCapabilities.Hyperlinks = DocumentCapability.Disabled;
            documentCapabilities.InlinePictures = DocumentCapability.Disabled;
            documentCapabilities.Numbering.Bulleted = DocumentCapability.Enabled;
            documentCapabilities.Numbering.MultiLevel = DocumentCapability.Disabled;
            documentCapabilities.Numbering.Simple = DocumentCapability.Disabled;
            documentCapabilities.ParagraphFormatting = DocumentCapability.Enabled;
            documentCapabilities.ParagraphStyle = DocumentCapability.Disabled;
            documentCapabilities.Sections = DocumentCapability.Disabled;
            documentCapabilities.Tables = DocumentCapability.Disabled;
            documentCapabilities.TableStyle = DocumentCapability.Disabled;
            documentCapabilities.FloatingObjects = DocumentCapability.Hidden;

            // Attached here rather than in the constructor, so scroll-bar checks start only once
            // the control has been loaded.
            ContentChanged += VisibilityAuto_VerticalScrollBar_ContentChanged;
            SizeChanged += VisibilityAuto_VerticalScrollBar_SizeChanged;
        }

        protected override void AddServices()
        {
            // The base services are added first, so the existing command factory can be fetched,
            // wrapped and then re-registered in its place.
            base.AddServices();
            CustomRichEditCommandFactoryService commandFactory = new CustomRichEditCommandFactoryService(this, GetService<IRichEditCommandFactoryService>());
            RemoveService(typeof(IRichEditCommandFactoryService));
            AddService(typeof(IRichEditCommandFactoryService), commandFactory);
            AddService(typeof(ISyntaxHighlightService), new SqlSyntaxHighlighter(Document));

            var importSettingsService = GetService<IDocumentImportManagerService>();
            // Clearing all importers leaves plain text and SQL text as the only formats that Open
            // accepts; the exporters below are limited the same way for Save As.
            importSettingsService.UnregisterAllImporters();
            importSettingsService.RegisterImporter(new PlainTextDocumentImporter());
            importSettingsService.RegisterImporter(new SQLTextDocumentImporter());

            var exportManager = GetService<IDocumentExportManagerService>();
            exportManager.UnregisterAllExporters();
            exportManager.RegisterExporter(new PlainTextDocumentExporter());
            exportManager.RegisterExporter(new SQLTextDocumentExporter());
        }

        public ICommand CopyAllCommand
        {
            get { return (ICommand)GetValue(CopyAllCommandProperty); }
            private set { SetValue(CopyAllCommandProperty, value); }
        }

        private void copyAll()
        {
            // Copies the whole document, not the selection, to the clipboard.
            Document.Copy(Document.Range);
        }

        private void Format()
        {
            // The parser reads the entire Text and the formatted result replaces it all, so the
            // selection and caret position are not kept.
            TGSqlParser parser = new TGSqlParser(TDbVendor.DbVOracle);
            parser.SqlText.Text = Text;
            parser.PrettyPrint();
            Text = parser.FormattedSqlText.Text;
        }

        private void ControlSizeChange()
        {
            // A second deferral through the control's own BeginInvoke, so the layout is measured
            // after the queued work has run.
            BeginInvoke(new Action(SizeChange));
        }

        private void SizeChange()
        {
            // Converts the whole-document layout size from document units to pixels at the
            // control's DPI.
            var actualSize = PageLayoutHelper.CalculateWholeDocumentSize(DocumentLayout);
            var size = Units.DocumentsToPixels(actualSize, DpiX, DpiY);

            // For example, content 300 px tall with padding 4 and 4 gives 308, which is more than
            // an ActualHeight of 250, so the bar is shown.
            if ((size.Height + Views.SimpleView.Padding.Top + Views.SimpleView.Padding.Bottom) > ActualHeight)
            {
                VerticalScrollBarVisibility = Visibility.Visible;
            }
            else
            {
                // Resets the scroll offset before hiding the bar, so content that now fits is not
                // left scrolled out of view.
                VerticalScrollValue = 0;
                VerticalScrollBarVisibility = Visibility.Collapsed;
            }
        }
    }
}
