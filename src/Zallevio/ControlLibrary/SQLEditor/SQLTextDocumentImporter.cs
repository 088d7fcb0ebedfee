/*
 * Reuses the plain-text importer for SQL scripts, changing only the file dialog filter and the
 * document format it reports.
 */
using DevExpress.Office.Internal;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.Commands;
using DevExpress.XtraRichEdit.Forms;
using DevExpress.XtraRichEdit.Import;
using DevExpress.XtraRichEdit.Localization;
using DevExpress.XtraRichEdit.Model;

namespace Zallevio.ControlLibrary.SQLEditor
{
    public class SQLTextDocumentImporter : PlainTextDocumentImporter
    {
        /// <summary>
        /// One shared filter instance, matching the .sql extension, is returned for every importer.
        /// </summary>
        internal static readonly FileDialogFilter SqlFileFilter = new FileDialogFilter("SQL Files", "*.sql");

        public override FileDialogFilter Filter
        {
            get { return SqlFileFilter; }
        }

        public override DocumentFormat Format
        {
            get { return SQLTextDocumentFormat.Id; }
        }
    }
}
