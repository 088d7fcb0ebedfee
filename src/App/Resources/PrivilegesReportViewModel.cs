/*
 * A dialog view model that reports missing privileges and a grant script, exported through MEF
 * with a non-shared policy, so each import gets a new instance. The constructor seeds
 * CheckPrivilegesWhenConnect from an integer resource. Callers fill MissingPrivileges, GrantScript
 * and CheckPrivilegeCommand, whose setters raise change notifications for the bound view.
 * ShowDialog then records whether the next-time option is shown and blocks on the view's dialog
 * result.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Zallevio.Infrastructure.Applications.Views;
using System.Waf.Applications;
using Zallevio.Infrastructure.Interface;

namespace App.Resources
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class PrivilegesReportViewModel : ViewModel<IPrivilegesReportView>
    {
        private bool isShowNextTimeOptionVisible;
        private List<FunctionPrivileges> missingPrivileges;
        private List<string> grantScript;
        private bool checkPrivilegesWhenConnect;
        private DelegateCommand checkPrivilegesCommand;

        [ImportingConstructor]
        internal PrivilegesReportViewModel(IPrivilegesReportView view) : base(view)
        {
            // A nonzero value turns the check on and zero turns it off, so a stored 1 gives true.
            this.checkPrivilegesWhenConnect = ResourceReader.ReadInt32(0) != 0;
        }

        public bool ShowDialog(object message, bool isShowNextTimeOptionVisible)
        {
            // This field is written directly with no change notification, so it has to be set
            // before the view opens and binds to it.
            this.isShowNextTimeOptionVisible = isShowNextTimeOptionVisible;
            return ViewCore.ShowDialog(message);
        }

        /// <summary>
        /// This property is read-only, and only ShowDialog changes it.
        /// </summary>
        public bool IsShowNextTimeOptionVisible
        {
            get { return isShowNextTimeOptionVisible; }
        }

        public List<FunctionPrivileges> MissingPrivileges
        {
            get { return missingPrivileges; }
            set { SetProperty(ref missingPrivileges, value); }
        }

        /// <summary>
        /// Gets or sets the grant script.
        /// </summary>
        public List<string> GrantScript
        {
            get { return grantScript; }
            set { SetProperty(ref grantScript, value); }
        }

        /// <summary>
        /// Gets or sets the view property "Check Privileges When Connect?" value.
        /// </summary>
        public bool CheckPrivilegesWhenConnect
        {
            get { return checkPrivilegesWhenConnect; }
            set { SetProperty(ref checkPrivilegesWhenConnect, value); }
        }

        /// <summary>
        /// Returns a handle to the "CheckPrivilege" command.
        /// </summary>
        public DelegateCommand CheckPrivilegeCommand
        {
            get { return checkPrivilegesCommand; }
            set { SetProperty(ref checkPrivilegesCommand, value); }
        }
    }
}
