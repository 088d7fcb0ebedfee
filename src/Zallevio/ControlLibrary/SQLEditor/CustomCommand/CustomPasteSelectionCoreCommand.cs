/*
 * Replaces the rich-edit paste core with a plain-text insert of the clipboard's text at the caret.
 */
using System.Windows;
using DevExpress.Utils.Commands;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Commands.Internal;

namespace Zallevio.ControlLibrary.SQLEditor.CustomCommand
{
    public class CustomPasteSelectionCoreCommand : PasteSelectionCoreCommand
    {
        public CustomPasteSelectionCoreCommand(IRichEditControl control, PasteSource pasteSource) : base(control, pasteSource)
        {
        }

        public override void ForceExecute(ICommandUIState state)
        {
            // Only the clipboard's text format is read, so any formatting the clipboard holds is
            // not carried into the document.
            DocumentRange range = ((SubDocument)Control.Document).InsertText(Control.Document.CaretPosition, Clipboard.GetText());
        }
    }
}
