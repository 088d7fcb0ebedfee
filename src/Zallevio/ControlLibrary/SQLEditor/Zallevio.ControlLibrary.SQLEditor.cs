/*
 * Defines a plain-text exporter for SQL files that reuses the importer's SQL file filter. It
 * reports a document format whose identifier is read once from an embedded integer.
 */
using DevExpress.XtraRichEdit.Services;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit;
using System.Windows.Forms;
using DevExpress.XtraRichEdit.Export;
using DevExpress.Office.Internal;
using DevExpress.XtraRichEdit.Import;
using EmbeddedData;

namespace Zallevio.ControlLibrary.SQLEditor
{
    public class SQLTextDocumentExporter : PlainTextDocumentExporter
    {
        public SQLTextDocumentExporter()
        {
        }
        public override FileDialogFilter Filter { get { return SQLTextDocumentImporter.SqlFileFilter; } }

        public override DocumentFormat Format { get { return SQLTextDocumentFormat.Id; } }
    }
    public static class SQLTextDocumentFormat
    {
        /// <summary>
        /// Static readonly, so the stored integer is read once on first use and every exporter
        /// reports the same format instance.
        /// </summary>
        public readonly static DocumentFormat Id = new DocumentFormat(EmbeddedResourceReader.ReadInt32(2448));
    }
}
