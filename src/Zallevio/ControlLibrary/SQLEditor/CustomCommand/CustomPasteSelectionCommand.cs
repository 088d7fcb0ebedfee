/*
 * Swaps the insert step of the standard paste-selection command so that pasting runs through the
 * custom core command, while the base command's execution flow stays unchanged.
 */
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.Commands;
using Zallevio.ControlLibrary.SQLEditor.CustomCommand;
using DevExpress.XtraRichEdit.Commands.Internal;

namespace Zallevio.ControlLibrary.SQLEditor.CustomCommand
{
    public class CustomPasteSelectionCommand : PasteSelectionCommand
    {
        public CustomPasteSelectionCommand(IRichEditControl control) : base(control)
        {
        }

        protected override void ExecuteCore()
        {
            base.ExecuteCore();
        }

        protected override RichEditCommand CreateInsertObjectCommand()
        {
            // Each call builds a new core command over a clipboard paste source.
            return new CustomPasteSelectionCoreCommand(Control, new ClipboardPasteSource());
        }
    }
}
