/*
 * Extends the options tab with a command that restores window layouts once the user confirms
 * through a yes/no prompt. The command, its confirmation and the restore all go through the
 * services passed to the constructor.
 */
using System.Waf.Applications;
using System.Waf.Applications.Services;
using Zallevio.Infrastructure.Interface;
using App;

namespace GARREVIA.Infrastructure.Applications.DataModels.OptionTabs
{
    public class GeneralOptionTab : BaseOptionTab
    {
        private readonly ILayoutRestorer mLayoutRestorer;
        private readonly IMessageService mMsgSvr;

        private DelegateCommand mRestoreLayoutsCommand;

        public GeneralOptionTab(IBaseOption aOption, string aTabTitle, ILayoutRestorer aLayoutRestorer, IMessageService aMsgSvr)
            : base(aOption, aTabTitle)
        {
            mLayoutRestorer = aLayoutRestorer;
            mMsgSvr = aMsgSvr;
        }

        private void OnRestoreLayouts()
        {
            // If the user answers no, the method returns before any layout is touched.
            if (!mMsgSvr.ShowYesNoQuestion(Resources2.RestoreLayouts_Warning))
                return;
            mLayoutRestorer.RestoreLayout();
        }

        public DelegateCommand RestoreLayoutsCommand
        {
            // The command is built on first access and then cached, so bindings always receive the
            // same instance.
            get { return mRestoreLayoutsCommand ?? (mRestoreLayoutsCommand = new DelegateCommand(() => OnRestoreLayouts())); }
        }
    }
}
