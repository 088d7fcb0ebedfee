using System;
using System.Collections.Generic;
using App.StrongName;
using Zallevio.Infrastructure.Applications.DataModel;
using Zallevio.Infrastructure.Interface;
using Zallevio.Interfaces;
using Zallevio.Module.Common.Applications;
using Zallevio.Module.Common.Applications.Service;
using Zallevio.Module.Common.Applications.ViewModels;
using Zallevio.Module.Common.Applications.Views;
using Zallevio.Module.Common.Interface;
using Zallevio.Tests.ConnectionManager;
using Xunit;

namespace Zallevio.Tests.Options
{
    public class ModulePageTests
    {
        private class ScriptView : IScriptConfirmationView
        {
            public object DataContext { get; set; }
            public ScriptConfirmationViewModel ViewModel;
            public string Shown;

            public bool? ShowDialog(object owner)
            {
                var viewModel = ViewModel;
                Shown = viewModel.Script;
                if (viewModel.AllowExecute)
                {
                    viewModel.ExecuteCommand.Execute(null); // the user presses Execute
                }
                return true;
            }
        }

        private readonly ScriptView view = new ScriptView();
        private readonly RecordingMessages messages = new RecordingMessages();

        private ScriptResult Show(BaseConnectionNode node, bool allowExecute, params SQLScript[] scripts)
        {
            view.ViewModel = new ScriptConfirmationViewModel(view, messages);
            return view.ViewModel.Show(null, node, new List<SQLScript>(scripts), allowExecute);
        }

        [Fact]
        public void ConfirmedScript_RunsOnTheConnection_AndTellsToRestartTheDatabaseWhenNeeded()
        {
            var node = new BaseConnectionNode(null, null, new ConnectionTestBed(null).NewConnection("script", true));

            var result = Show(node, true,
                new SQLScript { ScriptContent = "CREATE TABLE ZT_SCRIPT (X NUMBER)" },
                new SQLScript { ScriptContent = "INSERT INTO ZT_SCRIPT VALUES (7)", NeedRestartDatabase = true });

            Assert.Equal(ScriptResult.Confirm, result);
            Assert.Equal("CREATE TABLE ZT_SCRIPT (X NUMBER);" + Environment.NewLine + "INSERT INTO ZT_SCRIPT VALUES (7)", view.Shown);
            Assert.Equal(new[] { LocalizedStrings.ConfigurationPageViewModel_RestartDatabaseTips }, messages.Messages);
            using (var session = new DatabaseSession(node.Model.Connection))
            {
                Assert.Equal(7, Convert.ToInt32(session.ExecuteScalar("SELECT X FROM ZT_SCRIPT", false)));
            }
        }

        [Fact]
        public void FailingScript_IsReportedAsError_AndAScriptShownOnlyIsNotRun()
        {
            var node = new BaseConnectionNode(null, null, new ConnectionTestBed(null).NewConnection("script", true));

            Assert.Equal(ScriptResult.Error, Show(node, true, new SQLScript { ScriptContent = "INSERT INTO ZT_NO_SUCH_TABLE VALUES (1)" }));
            Assert.Single(messages.Errors);

            Assert.Equal(ScriptResult.Cancel, Show(node, false, new SQLScript { ScriptContent = "CREATE TABLE ZT_NOT_RUN (X NUMBER)" }));
            using (var session = new DatabaseSession(node.Model.Connection))
            {
                Assert.Throws<Zallevio.Connection.Oracle.IMOracleException>(() => session.ExecuteScalar("SELECT X FROM ZT_NOT_RUN", false));
            }
        }
    }
}
