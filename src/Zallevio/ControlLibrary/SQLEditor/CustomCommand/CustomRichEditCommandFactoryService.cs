/*
 * Wraps an existing command factory, handing back the custom paste command for paste-selection
 * requests and leaving every other command ID to the wrapped factory.
 */
using DevExpress.Utils;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.Commands;
using DevExpress.XtraRichEdit.Services;

namespace Zallevio.ControlLibrary.SQLEditor.CustomCommand
{
    public class CustomRichEditCommandFactoryService : IRichEditCommandFactoryService
    {
        private readonly IRichEditCommandFactoryService fService;
        private readonly IRichEditControl fControl;

        public CustomRichEditCommandFactoryService(IRichEditControl aControl, IRichEditCommandFactoryService aService)
        {
            // Both arguments must be non-null, and the guards throw before any field is set.
            Guard.ArgumentNotNull(aControl, nameof(aControl));
            Guard.ArgumentNotNull(aService, nameof(aService));

            fService = aService;
            fControl = aControl;
        }

        public RichEditCommand CreateCommand(RichEditCommandId id)
        {
            // Only PasteSelection is intercepted, and the control given to the constructor becomes
            // the new command's target.
            if (id == RichEditCommandId.PasteSelection)
                return new CustomPasteSelectionCommand(fControl);

            return fService.CreateCommand(id);
        }
    }
}
