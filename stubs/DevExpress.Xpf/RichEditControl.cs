// Stand-in for DevExpress WPF, written from the program's calls: the rich-edit control, a plain-text editor
// (a WPF TextBox) kept in step with one Document and showing its highlight colours, with its options, views,
// services, commands and menu.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Office.Drawing;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Layout;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Commands;
using DevExpress.XtraRichEdit.Services;

namespace DevExpress.Office.Drawing
{
    /// <summary>Draws on an editor page; coordinates are in document units (1/300 inch).</summary>
    public class PageCanvas
    {
        readonly DrawingContext context;
        readonly double pixelsPerDip;

        public PageCanvas(DrawingContext context, double pixelsPerDip)
        {
            this.context = context;
            this.pixelsPerDip = pixelsPerDip;
        }

        public void DrawString(string text, System.Drawing.Font font, Xpf.RichEdit.RichEditBrush brush, System.Drawing.Point location)
        {
            var formatted = new FormattedText(text ?? string.Empty, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                new Typeface(font.Name), font.SizeInPoints * 96 / 72, brush.Brush, pixelsPerDip);
            context.DrawText(formatted, new Point(location.X * 96.0 / 300, location.Y * 96.0 / 300));
        }
    }
}

namespace DevExpress.Xpf.RichEdit.Menu
{
    /// <summary>A context-menu item; Content is its caption.</summary>
    public class RichEditMenuItem : MenuItem
    {
        public object Content
        {
            get { return Header; }
            set { Header = value; }
        }
    }
}

namespace DevExpress.Xpf.RichEdit
{
    public class RichEditBrush
    {
        public RichEditBrush(Color color) { Brush = new SolidColorBrush(color); }
        public Brush Brush { get; }
    }

    /// <summary>Content for an editor: the text and the format it is in.</summary>
    public class RichEditDocumentContent
    {
        public RichEditDocumentContent(DocumentFormat format, string content)
        {
            Format = format;
            Content = content;
        }
        public DocumentFormat Format { get; }
        public string Content { get; }
    }

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(Bars.PopupMenu menu) { Menu = menu; }
        public Bars.PopupMenu Menu { get; }
    }

    public class BeforePagePaintEventArgs : EventArgs
    {
        public BeforePagePaintEventArgs(PageCanvas canvas, LayoutPage page)
        {
            Canvas = canvas;
            Page = page;
        }
        public PageCanvas Canvas { get; }
        public LayoutPage Page { get; }
    }

    /// <summary>A command of the editor's menu; its parameter is the editor for the shared ones.</summary>
    public class RichEditUICommand : DevExpress.Mvvm.DelegateCommand<object>
    {
        public static readonly RichEditUICommand EditSelectAll = new RichEditUICommand(p => (p as RichEditControl)?.SelectAll(), p => p is RichEditControl);

        public RichEditUICommand(Action<object> execute, Func<object, bool> canExecute)
            : base(execute, canExecute)
        {
        }
    }

    /// <summary>The editor's own commands, allowed as its behavior options say.</summary>
    public class RichEditCommandProvider
    {
        internal RichEditCommandProvider(RichEditControl control)
        {
            var behavior = control.Options.Behavior;
            var editor = control.KeyCodeConverter;
            Cut = new RichEditUICommand(p => editor.Cut(), p => behavior.Cut == DocumentCapability.Enabled && !control.ReadOnly && editor.SelectionLength > 0);
            Copy = new RichEditUICommand(p => editor.Copy(), p => behavior.Copy == DocumentCapability.Enabled && editor.SelectionLength > 0);
            Paste = new RichEditUICommand(p => control.PasteSelection(), p => control.CanPaste());
            FileOpen = new RichEditUICommand(p => control.OpenFile(), p => behavior.Open == DocumentCapability.Enabled && !control.ReadOnly);
            FileSaveAs = new RichEditUICommand(p => control.SaveFileAs(), p => behavior.SaveAs == DocumentCapability.Enabled);
        }

        public ICommand Cut { get; }
        public ICommand Copy { get; }
        public ICommand Paste { get; }
        public ICommand FileOpen { get; }
        public ICommand FileSaveAs { get; }
    }

    public class SimpleView
    {
        readonly RichEditControl owner;
        System.Windows.Forms.Padding padding;
        bool allowDisplayLineNumbers;

        internal SimpleView(RichEditControl owner) { this.owner = owner; }

        public System.Windows.Forms.Padding Padding
        {
            get { return padding; }
            set
            {
                padding = value;
                owner.KeyCodeConverter.Padding = new Thickness(value.Left, value.Top, value.Right, value.Bottom);
            }
        }

        /// <summary>Shows line numbers (every Sections[0].LineNumbering.CountBy-th line) left of the text.</summary>
        public bool AllowDisplayLineNumbers
        {
            get { return allowDisplayLineNumbers; }
            set
            {
                allowDisplayLineNumbers = value;
                owner.UpdateGutter();
            }
        }

        public bool WordWrap
        {
            get { return owner.KeyCodeConverter.TextWrapping != TextWrapping.NoWrap; }
            set { owner.KeyCodeConverter.TextWrapping = value ? TextWrapping.Wrap : TextWrapping.NoWrap; }
        }
    }

    public class RichEditViews
    {
        internal RichEditViews(RichEditControl owner) { SimpleView = new SimpleView(owner); }
        public SimpleView SimpleView { get; }
    }

    /// <summary>
    /// A plain-text editor: a TextBox kept in step with Document. Services (command factory, syntax highlighter,
    /// importers, exporters) are looked up by type; the highlighter runs after each change of the text. The text box
    /// keeps the keys, caret, selection and undo, but its text is transparent: the control draws the visible text
    /// under it, each piece where the text box puts it, in the colour of its highlight token.
    /// </summary>
    public class RichEditControl : UserControl, IRichEditControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(RichEditControl),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((RichEditControl)d).ReplaceText((string)e.NewValue)));

        public static readonly DependencyProperty ReadOnlyProperty = DependencyProperty.Register(
            nameof(ReadOnly), typeof(bool), typeof(RichEditControl),
            new PropertyMetadata(false, (d, e) => ((RichEditControl)d).KeyCodeConverter.IsReadOnly = (bool)e.NewValue));

        const double GutterWidth = 40;
        readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
        readonly Bars.PopupMenu menu = new Bars.PopupMenu();
        bool syncing;
        bool loadedOnce;

        public RichEditControl()
        {
            Document = new Document();
            KeyCodeConverter = new TextBox
            {
                AcceptsReturn = true,
                AcceptsTab = true,
                Background = Brushes.Transparent,
                Foreground = Brushes.Transparent,
                BorderThickness = new Thickness(0),
                FontFamily = new FontFamily(RichEditControlCompatibility.DefaultFontName),
                FontSize = RichEditControlCompatibility.DefaultFontSize * 96 / 72,
                ContextMenu = menu,
            };
            KeyCodeConverter.SetBinding(TextBoxBase.CaretBrushProperty, new System.Windows.Data.Binding(nameof(Foreground)) { Source = this });
            Content = KeyCodeConverter;
            Options = new RichEditControlOptions();
            Views = new RichEditViews(this);
            CommandProvider = new RichEditCommandProvider(this);
            DocumentLayout = new DocumentLayout(() => new[] { new LayoutPage(new System.Drawing.Rectangle(0, 0,
                ToDocuments(KeyCodeConverter.ExtentWidth), ToDocuments(KeyCodeConverter.ExtentHeight))) });

            AddService(typeof(IRichEditCommandFactoryService), new RichEditCommandFactoryService(this));
            AddService(typeof(IDocumentImportManagerService), new DocumentImportManagerService());
            AddService(typeof(IDocumentExportManagerService), new DocumentExportManagerService());
            AddServices();

            KeyCodeConverter.TextChanged += (s, e) => Sync(() => Document.Text = KeyCodeConverter.Text);
            KeyCodeConverter.SelectionChanged += (s, e) => { if (!syncing) Document.CaretPosition = new DocumentPosition(KeyCodeConverter.CaretIndex); };
            KeyCodeConverter.ContextMenuOpening += (s, e) =>
            {
                PopupMenuShowing?.Invoke(this, new PopupMenuShowingEventArgs(menu));
                e.Handled = menu.Items.Count == 0;
            };
            Document.ContentChanged += (s, e) => OnDocumentChanged();
            AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler((s, e) => InvalidateVisual()));
            CommandBindings.Add(CommandBindingFor(ApplicationCommands.Paste, PasteSelection, CanPaste));
            CommandBindings.Add(CommandBindingFor(ApplicationCommands.Cut, null, () => Options.Behavior.Cut == DocumentCapability.Enabled));
            CommandBindings.Add(CommandBindingFor(ApplicationCommands.Copy, null, () => Options.Behavior.Copy == DocumentCapability.Enabled));
            Loaded += (s, e) =>
            {
                if (loadedOnce)
                    return;
                loadedOnce = true;
                DocumentLoaded?.Invoke(this, EventArgs.Empty);
            };
        }

        public Document Document { get; }
        public RichEditControlOptions Options { get; }
        public RichEditBehaviorOptions BehaviorOptions { get { return Options.Behavior; } }
        public RichEditViews Views { get; }
        public RichEditCommandProvider CommandProvider { get; }
        public DocumentLayout DocumentLayout { get; }
        /// <summary>The text box that takes the keys.</summary>
        public TextBox KeyCodeConverter { get; }
        public RichEditViewType ActiveViewType { get; set; }
        public bool ShowHoverMenu { get; set; }

        public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }
        public bool ReadOnly { get { return (bool)GetValue(ReadOnlyProperty); } set { SetValue(ReadOnlyProperty, value); } }

        public bool ShowBorder
        {
            get { return BorderThickness.Left > 0; }
            set
            {
                BorderThickness = new Thickness(value ? 1 : 0);
                BorderBrush = Brushes.Gray;
            }
        }

        public Visibility VerticalScrollBarVisibility
        {
            get { return KeyCodeConverter.VerticalScrollBarVisibility == ScrollBarVisibility.Visible ? Visibility.Visible : Visibility.Collapsed; }
            set { KeyCodeConverter.VerticalScrollBarVisibility = value == Visibility.Visible ? ScrollBarVisibility.Visible : ScrollBarVisibility.Hidden; }
        }

        public Visibility HorizontalScrollBarVisibility
        {
            get { return KeyCodeConverter.HorizontalScrollBarVisibility == ScrollBarVisibility.Visible ? Visibility.Visible : Visibility.Collapsed; }
            set { KeyCodeConverter.HorizontalScrollBarVisibility = value == Visibility.Visible ? ScrollBarVisibility.Visible : ScrollBarVisibility.Hidden; }
        }

        public double VerticalScrollValue
        {
            get { return KeyCodeConverter.VerticalOffset; }
            set { KeyCodeConverter.ScrollToVerticalOffset(value); }
        }

        public float DpiX { get { return (float)VisualTreeHelper.GetDpi(this).PixelsPerInchX; } }
        public float DpiY { get { return (float)VisualTreeHelper.GetDpi(this).PixelsPerInchY; } }

        public event EventHandler DocumentLoaded;
        public event EventHandler ContentChanged;
        public event EventHandler<PopupMenuShowingEventArgs> PopupMenuShowing;
        public event EventHandler<BeforePagePaintEventArgs> BeforePagePaint;

        protected virtual void AddServices() { }

        public T GetService<T>() where T : class
        {
            return services.TryGetValue(typeof(T), out var service) ? (T)service : null;
        }

        public void AddService(Type serviceType, object service) { services[serviceType] = service; }

        public void RemoveService(Type serviceType) { services.Remove(serviceType); }

        public void Refresh() { InvalidateVisual(); }

        public void BeginInvoke(Action action) { Dispatcher.BeginInvoke(action); }

        public void SelectAll()
        {
            KeyCodeConverter.Focus();
            KeyCodeConverter.SelectAll();
        }

        internal bool CanPaste() { return Options.Behavior.Paste == DocumentCapability.Enabled && !ReadOnly; }

        /// <summary>Pastes through the command factory service, so that a replaced paste command runs.</summary>
        internal void PasteSelection()
        {
            if (CanPaste())
                GetService<IRichEditCommandFactoryService>()?.CreateCommand(RichEditCommandId.PasteSelection)?.Execute();
        }

        internal void OpenFile()
        {
            var importers = GetService<IDocumentImportManagerService>()?.GetImporters();
            if (importers == null || importers.Count == 0)
                return;
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = string.Join("|", importers.Select(i => i.Filter)) };
            if (dialog.ShowDialog(Window.GetWindow(this)) != true)
                return;
            using (var stream = File.OpenRead(dialog.FileName))
                importers[dialog.FilterIndex - 1].LoadDocument(Document, stream);
            DocumentLoaded?.Invoke(this, EventArgs.Empty);
        }

        internal void SaveFileAs()
        {
            var exporters = GetService<IDocumentExportManagerService>()?.GetExporters();
            if (exporters == null || exporters.Count == 0)
                return;
            var dialog = new Microsoft.Win32.SaveFileDialog { Filter = string.Join("|", exporters.Select(i => i.Filter)) };
            if (dialog.ShowDialog(Window.GetWindow(this)) != true)
                return;
            using (var stream = File.Create(dialog.FileName))
                exporters[dialog.FilterIndex - 1].SaveDocument(Document, stream);
        }

        internal void UpdateGutter()
        {
            KeyCodeConverter.Margin = new Thickness(Views.SimpleView.AllowDisplayLineNumbers ? GutterWidth : 0, 0, 0, 0);
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            double pixelsPerDip = VisualTreeHelper.GetDpi(this).PixelsPerDip;
            DrawText(drawingContext, pixelsPerDip);
            if (BeforePagePaint != null)
            {
                var origin = KeyCodeConverter.TranslatePoint(new Point(KeyCodeConverter.Padding.Left, KeyCodeConverter.Padding.Top), this);
                var page = new LayoutPage(new System.Drawing.Rectangle(ToDocuments(origin.X), ToDocuments(origin.Y),
                    ToDocuments(KeyCodeConverter.ActualWidth), ToDocuments(KeyCodeConverter.ActualHeight)));
                BeforePagePaint(this, new BeforePagePaintEventArgs(new PageCanvas(drawingContext, pixelsPerDip), page));
            }
            int countBy = Document.Sections[0].LineNumbering.CountBy;
            if (!Views.SimpleView.AllowDisplayLineNumbers || countBy <= 0)
                return;
            int first = KeyCodeConverter.GetFirstVisibleLineIndex(), last = KeyCodeConverter.GetLastVisibleLineIndex();
            for (int line = Math.Max(first, 0); line <= last; line++)
            {
                if ((line + 1) % countBy != 0)
                    continue;
                var rect = KeyCodeConverter.GetRectFromCharacterIndex(KeyCodeConverter.GetCharacterIndexFromLineIndex(line));
                if (rect.IsEmpty)
                    continue;
                var number = new FormattedText((line + 1).ToString(CultureInfo.InvariantCulture), CultureInfo.CurrentUICulture,
                    FlowDirection.LeftToRight, new Typeface(KeyCodeConverter.FontFamily.Source), KeyCodeConverter.FontSize, Brushes.Gray, pixelsPerDip);
                var at = KeyCodeConverter.TranslatePoint(new Point(0, rect.Top), this);
                drawingContext.DrawText(number, new Point(GutterWidth - 4 - number.Width, at.Y));
            }
        }

        /// <summary>
        /// Draws the visible lines of the text box's text in the control's foreground, a highlighted piece in its
        /// token's colour; a piece ends at a token's edge, a tab or a line break, and starts where the text box shows it.
        /// </summary>
        void DrawText(DrawingContext drawingContext, double pixelsPerDip)
        {
            var box = KeyCodeConverter;
            string text = box.Text;
            if (text.Length == 0)
                return;
            var brushes = new Brush[text.Length];
            foreach (var token in Document.SyntaxHighlightTokens.Where(t => t.Properties?.ForeColor != null))
            {
                var color = token.Properties.ForeColor.Value;
                var brush = new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
                for (int i = Math.Max(token.Start, 0); i < Math.Min(token.End, text.Length); i++)
                    brushes[i] = brush;
            }
            var typeface = new Typeface(box.FontFamily, box.FontStyle, box.FontWeight, box.FontStretch);
            drawingContext.PushClip(new RectangleGeometry(new Rect(box.TranslatePoint(new Point(), this), box.RenderSize)));
            int first = box.GetFirstVisibleLineIndex(), last = box.GetLastVisibleLineIndex();
            for (int line = Math.Max(first, 0); line <= last; line++)
            {
                int at = box.GetCharacterIndexFromLineIndex(line);
                if (at < 0)
                    continue;
                int end = Math.Min(at + box.GetLineLength(line), text.Length);
                while (at < end)
                {
                    int to = at;
                    while (to < end && "\t\r\n".IndexOf(text[to]) < 0 && brushes[to] == brushes[at])
                        to++;
                    var rect = to > at ? box.GetRectFromCharacterIndex(at) : Rect.Empty;
                    if (!rect.IsEmpty)
                    {
                        var piece = new FormattedText(text.Substring(at, to - at), CultureInfo.CurrentUICulture, box.FlowDirection,
                            typeface, box.FontSize, brushes[at] ?? Foreground, pixelsPerDip);
                        drawingContext.DrawText(piece, box.TranslatePoint(rect.TopLeft, this));
                    }
                    at = Math.Max(to, at + 1);
                }
            }
            drawingContext.Pop();
        }

        static int ToDocuments(double dips) { return (int)Math.Round(dips * 300 / 96); }

        void ReplaceText(string text)
        {
            Document.Text = text;
        }

        void Sync(Action action)
        {
            if (syncing)
                return;
            syncing = true;
            try { action(); }
            finally { syncing = false; }
        }

        void OnDocumentChanged()
        {
            Sync(() =>
            {
                KeyCodeConverter.Text = Document.Text;
                KeyCodeConverter.CaretIndex = Math.Min(Document.CaretPosition.ToInt(), Document.Text.Length);
            });
            SetCurrentValue(TextProperty, Document.Text);
            GetService<ISyntaxHighlightService>()?.Execute();
            ContentChanged?.Invoke(this, EventArgs.Empty);
            InvalidateVisual();
        }

        static CommandBinding CommandBindingFor(ICommand command, Action execute, Func<bool> canExecute)
        {
            var binding = new CommandBinding(command);
            binding.PreviewCanExecute += (s, e) =>
            {
                if (canExecute())
                    return;
                e.CanExecute = false;
                e.Handled = true;
            };
            // a disallowed command is stopped; an allowed one runs execute, or else the text box's own handler
            binding.PreviewExecuted += (s, e) =>
            {
                if (canExecute() && execute == null)
                    return;
                e.Handled = true;
                if (canExecute())
                    execute();
            };
            return binding;
        }
    }
}
