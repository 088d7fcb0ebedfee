/*
 * Shows a modal confirmation dialog for a batch of SQL scripts and, on command, runs them against
 * a connection. Show stores the connection, the script texts and whether any script needs a
 * database restart, then blocks on the dialog. The view's ExecuteCommand calls ExecuteScript,
 * which records Confirm or Error in a field that Show returns once the dialog closes. Failures are
 * shown to the user and logged to a file.
 */
using Zallevio.Module.Common.Applications.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using App.StrongName;
using Zallevio.Connection.Oracle;
using Zallevio.Infrastructure.Interface;
using Zallevio.Module.Common.Business;
using Zallevio.Module.Common.Interface;
using System.Waf.Applications.Services;
using System.Waf.Applications;

namespace Zallevio.Module.Common.Applications.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ScriptConfirmationViewModel
        :ViewModel<IScriptConfirmationView>
    {
        private readonly IMessageService mMessageService;
        private IConnectionNode mConnection;
        private object mOwner;
        private bool mHasRelatedDatabase;
        private List<string> mScripts;
        private bool mAllowExecute;
        private readonly ICommand executeCommand;

        /// <summary>
        /// Stays Cancel when the dialog closes without a run of ExecuteScript, so that is what Show
        /// returns then.
        /// </summary>
        private ScriptResult mScriptResult = ScriptResult.Cancel;

        [ImportingConstructor]
        public ScriptConfirmationViewModel(IScriptConfirmationView view, IMessageService messageService)
            : base(view)
        {
            this.mMessageService = messageService;

            executeCommand = new DelegateCommand(ExecuteScript);
        }

        public string Script
        {
            get 
            {
                // Joins the scripts with a semicolon and newline between them, so ["A","B"] gives
                // "A;" and then "B" on the next line, with no semicolon after the last one. Reads
                // mScripts, so Show must have run first.
                return string.Format("{0}",
                    string.Join(@";" + System.Environment.NewLine, this.mScripts));
            }
        }

        public bool AllowExecute
        {
            get
            {
                return this.mAllowExecute;
            }
            private set
            {
                this.mAllowExecute = value;
            }
        }

        public ICommand ExecuteCommand
        {
            get
            {
                return this.executeCommand;
            }
        }

        public ScriptResult Show(object owner, IConnectionNode Connection, List<SQLScript> aSQLScripts, bool allowExecute= true)
        {
            this.mConnection = Connection;
            this.AllowExecute = allowExecute;

            this.mOwner = owner;
            // Remembered so a restart tip can follow a successful run.
            this.mHasRelatedDatabase = aSQLScripts.Any(c => c.NeedRestartDatabase);
            this.mScripts = new List<string>();
            foreach(SQLScript script in aSQLScripts)
            {
                this.mScripts.Add(script.ScriptContent);
            }
            // Blocks until the dialog closes; any ExecuteScript runs in the meantime set
            // mScriptResult.
            this.ViewCore.ShowDialog(owner);
            return this.mScriptResult;
        }

        private void ExecuteScript()
        {
            // Guards against the command being invoked before Show has supplied scripts and a
            // connection.
            if (this.mScripts == null || this.mConnection == null)
                return;

            try
            {
                ModuleDataHeper.ExecuteScript(this.mConnection, this.mScripts);

                // Set only after the helper call returns without throwing.
                this.mScriptResult = ScriptResult.Confirm;

                if (this.mHasRelatedDatabase)
                {
                    MessageServiceExtensions.ShowMessage(this.mMessageService, LocalizedStrings.ConfigurationPageViewModel_RestartDatabaseTips);
                }
            }
            catch(Exception ex)
            {
                // Oracle errors show only the inner exception's message, which is blank if there
                // is none.
                if (ex is IMOracleException)
                {
                    mMessageService.ShowError(mOwner, string.Format(
                          "{0}:" + System.Environment.NewLine + "{1}"
                        , LocalizedStrings.ErrMessage
                        , ex.InnerException?.Message));
                }
                else
                {
                    string errInfo;
                    // Other errors show the inner message, a blank line, then the outer message.
                    if (ex.InnerException != null)
                    {
                        errInfo = string.Format(
                          "{0}:" + System.Environment.NewLine
                        + @"{1}" + System.Environment.NewLine
                        + System.Environment.NewLine
                        + "{2}"
                        , LocalizedStrings.ErrMessage
                        , ex.InnerException.Message
                        , ex.Message);
                    }
                    else
                    {
                        errInfo = string.Format("{0}:" + System.Environment.NewLine + "{1}"
                            , LocalizedStrings.ErrMessage
                            , ex.Message);
                    }

                    mMessageService.ShowError(mOwner, errInfo);
                }
                // Overwrites any earlier Confirm, so the result reflects the last run.
                mScriptResult = ScriptResult.Error;

                // mConnection is non-null here because of the guard at the top.
                Diagnostics2.ErrorReporter.
                    FileLogError(ex, ErrorCategory.Modules, this.mConnection.Model.Connection.Name);
            }
        }
    }
}
