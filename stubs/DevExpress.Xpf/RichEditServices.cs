// Stand-in for DevExpress WPF, written from the program's calls: the rich-edit services and commands,
// plain classes that work on an IRichEditControl's Document.
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Utils.Commands;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Commands;
using DevExpress.XtraRichEdit.Commands.Internal;
using DevExpress.XtraRichEdit.Export;
using DevExpress.XtraRichEdit.Import;

namespace DevExpress.Utils
{
    public static class Guard
    {
        public static void ArgumentNotNull(object value, string name)
        {
            if (value == null)
                throw new ArgumentNullException(name);
        }
    }
}

namespace DevExpress.Utils.Commands
{
    /// <summary>The state of the UI element a command runs from (none here).</summary>
    public interface ICommandUIState { }
}

namespace DevExpress.XtraRichEdit.Services
{
    /// <summary>Colours the document: the editor calls Execute after each change of the text.</summary>
    public interface ISyntaxHighlightService
    {
        void Execute();
        void ForceExecute();
    }

    public interface IRichEditCommandFactoryService
    {
        RichEditCommand CreateCommand(RichEditCommandId id);
    }

    public interface IDocumentImportManagerService
    {
        void RegisterImporter(PlainTextDocumentImporter importer);
        void UnregisterAllImporters();
        IList<PlainTextDocumentImporter> GetImporters();
    }

    public interface IDocumentExportManagerService
    {
        void RegisterExporter(PlainTextDocumentExporter exporter);
        void UnregisterAllExporters();
        IList<PlainTextDocumentExporter> GetExporters();
    }

    /// <summary>Creates the commands the editor runs by id.</summary>
    public class RichEditCommandFactoryService : IRichEditCommandFactoryService
    {
        readonly IRichEditControl control;
        public RichEditCommandFactoryService(IRichEditControl control) { this.control = control; }

        public RichEditCommand CreateCommand(RichEditCommandId id)
        {
            return id == RichEditCommandId.PasteSelection ? new PasteSelectionCommand(control) : null;
        }
    }

    /// <summary>The importers the editor can open files with, plain text first.</summary>
    public class DocumentImportManagerService : IDocumentImportManagerService
    {
        readonly List<PlainTextDocumentImporter> importers = new List<PlainTextDocumentImporter> { new PlainTextDocumentImporter() };
        public void RegisterImporter(PlainTextDocumentImporter importer) { importers.Add(importer); }
        public void UnregisterAllImporters() { importers.Clear(); }
        public IList<PlainTextDocumentImporter> GetImporters() { return importers.AsReadOnly(); }
    }

    /// <summary>The exporters the editor can save files with, plain text first.</summary>
    public class DocumentExportManagerService : IDocumentExportManagerService
    {
        readonly List<PlainTextDocumentExporter> exporters = new List<PlainTextDocumentExporter> { new PlainTextDocumentExporter() };
        public void RegisterExporter(PlainTextDocumentExporter exporter) { exporters.Add(exporter); }
        public void UnregisterAllExporters() { exporters.Clear(); }
        public IList<PlainTextDocumentExporter> GetExporters() { return exporters.AsReadOnly(); }
    }
}

namespace DevExpress.XtraRichEdit.Commands
{
    public enum RichEditCommandId { PasteSelection }

    public abstract class RichEditCommand
    {
        protected RichEditCommand(IRichEditControl control) { Control = control; }

        public IRichEditControl Control { get; }

        public virtual void Execute() { ForceExecute(null); }

        public virtual void ForceExecute(ICommandUIState state) { ExecuteCore(); }

        protected virtual void ExecuteCore() { }
    }

    /// <summary>Pastes: runs the insert command that CreateInsertObjectCommand makes.</summary>
    public class PasteSelectionCommand : RichEditCommand
    {
        public PasteSelectionCommand(IRichEditControl control) : base(control) { }

        protected override void ExecuteCore()
        {
            CreateInsertObjectCommand().ForceExecute(null);
        }

        protected virtual RichEditCommand CreateInsertObjectCommand()
        {
            return new PasteSelectionCoreCommand(Control, new ClipboardPasteSource());
        }
    }
}

namespace DevExpress.XtraRichEdit.Commands.Internal
{
    /// <summary>Where pasted text comes from.</summary>
    public abstract class PasteSource
    {
        public abstract string GetText();
    }

    public class ClipboardPasteSource : PasteSource
    {
        public override string GetText() { return System.Windows.Clipboard.GetText(); }
    }

    /// <summary>Inserts the paste source's text at the caret.</summary>
    public class PasteSelectionCoreCommand : RichEditCommand
    {
        public PasteSelectionCoreCommand(IRichEditControl control, PasteSource pasteSource) : base(control)
        {
            PasteSource = pasteSource;
        }

        public PasteSource PasteSource { get; }

        public override void ForceExecute(ICommandUIState state)
        {
            Control.Document.InsertText(Control.Document.CaretPosition, PasteSource.GetText());
        }
    }
}

namespace DevExpress.Office.Utils
{
    /// <summary>Document units are 1/300 inch.</summary>
    public static class Units
    {
        public static System.Drawing.Size DocumentsToPixels(System.Drawing.Size size, float dpiX, float dpiY)
        {
            return new System.Drawing.Size((int)Math.Round(size.Width * dpiX / 300f), (int)Math.Round(size.Height * dpiY / 300f));
        }
    }
}

namespace DevExpress.XtraRichEdit.API.Layout
{
    public class LayoutPage
    {
        public LayoutPage(System.Drawing.Rectangle bounds) { Bounds = bounds; }
        /// <summary>In document units (1/300 inch).</summary>
        public System.Drawing.Rectangle Bounds { get; }
    }

    /// <summary>The formatted pages of a document, as the editor lays them out.</summary>
    public class DocumentLayout
    {
        readonly Func<IList<LayoutPage>> pages;
        public DocumentLayout(Func<IList<LayoutPage>> pages) { this.pages = pages; }
        public int GetFormattedPageCount() { return pages().Count; }
        public LayoutPage GetPage(int index) { return pages()[index]; }
    }
}
