using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Waf.Applications;
using System.Waf.Applications.Services;
using Xunit;
using Zallevio.ConnectionManager.Interfaces;
using Zallevio.Infrastructure.Applications.DataModel;
using Zallevio.Infrastructure.Applications.Views;
using Zallevio.Infrastructure.Interface;
using Zallevio.Interfaces;

namespace Zallevio.Tests.Shell
{
    public class NavigationTests
    {
        private class MainView : IMainView
        {
            public object DataContext { get; set; }
            public event EventHandler Closed { add { } remove { } }
            public event CancelEventHandler Closing { add { } remove { } }
            public double Left { get; set; }
            public double Top { get; set; }
            public double Width { get; set; }
            public double Height { get; set; }
            public bool IsMaximized { get; set; }
            public bool IsWindowStartupCenterScreen { get; set; }
            public void Show() { }
        }

        private class SessionView : IView
        {
            public object DataContext { get; set; }
        }

        private class Sessions : IMultipleSessionModuleContentProvider
        {
            public readonly List<string> Renamed = new List<string>();
            public readonly List<string> Deleted = new List<string>();
            private int created;
            public Func<ISubNavigationNodeData, IConnectionNode, bool?> SessionDeleteHandler => (node, connection) => { Deleted.Add(node.Key); return true; };
            public Action<ISubNavigationNodeData, IConnectionNode> SessionRenameHandler => (node, connection) => Renamed.Add(node.Caption);
            public string SessionCaption => "Session";
            public string ModuleCaption => "SQL Tuning";
            public ProductModule ModuleName => ProductModule.SQLTuning;
            public ISubNavigationNodeData CreateNavigationData(string aCaption, IConnectionNode aConnectionNode) =>
                new BaseNavigationNodeData(DateTime.Now, "key" + ++created, aCaption, null, aConnectionNode);
            public IList<ISubNavigationNodeData> BuildNavigationNodeList(IConnectionNode aConnectionNode) => new List<ISubNavigationNodeData>();
            public IView InitializeView(IBaseNavigationNodeData aNavigationNodeData) => new SessionView();
            public void Initialize() { }
            public void Run() { }
            public void Shutdown() { }
        }

        private class Connections : IConnectionService
        {
            public event EventHandler<IConnectionDataModel> Connected { add { } remove { } }
            public event EventHandler<IConnectionDataModel> Disconnected { add { } remove { } }
            public event EventHandler<IConnectionDataModel> Created { add { } remove { } }
            public event EventHandler<IConnectionDataModel> Deleted { add { } remove { } }
            public event EventHandler<IConnectionDataModel> Updated { add { } remove { } }
            public void Connect(IConnectionDataModel con) { }
            public void Disconnect(IConnectionDataModel con) { }
            public void DeleteConnection(IConnectionDataModel con) { }
            public IReadOnlyCollection<IConnectionDataModel> GetConnections() => new IConnectionDataModel[0];
            public IConnectionDataModel PickTempConnection(IConnectionDataModel current) => current;
            public void ShowConnectionManagementWindow(string conKey) { }
            public void ShowLoginWindow(IConnectionDataModel con) { }
        }

        private class Messages : IMessageService
        {
            public bool Answer = true;
            public readonly List<string> Asked = new List<string>();
            public readonly List<string> Warnings = new List<string>();
            public void ShowMessage(object owner, string message) { }
            public void ShowWarning(object owner, string message) => Warnings.Add(message);
            public void ShowError(object owner, string message) { }
            public bool? ShowQuestion(object owner, string message) => Answer;
            public bool ShowYesNoQuestion(object owner, string message) { Asked.Add(message); return Answer; }
        }

        private class Support : ISupportBundleService
        {
            public void ShowSupportBundle(object aOwner) { }
        }

        private readonly Sessions sessions = new Sessions();
        private readonly Messages messages = new Messages();
        private readonly App.ShellViewModel shell;

        public NavigationTests()
        {
            var container = new CompositionContainer(new TypeCatalog(typeof(App.ShellViewModel)));
            var batch = new CompositionBatch();
            batch.AddExportedValue(container);
            batch.AddExportedValue<IMainView>(new MainView());
            batch.AddExportedValue(new App.NavigationConnectionNodeService(new Connections(), null, container));
            batch.AddExportedValue<IApplicationService>(null);
            batch.AddExportedValue<IMessageService>(messages);
            batch.AddExportedValue<ISupportBundleService>(new Support());
            batch.AddExportedValue<IMultipleSessionModuleContentProvider>(sessions);
            container.Compose(batch);
            shell = container.GetExportedValue<App.ShellViewModel>();
            shell.Initialize();
        }

        [Fact]
        public void ASessionIsRenamedAndDeletedThroughItsNode()
        {
            shell.NewSessionCommand.Execute(null);
            Assert.Equal(2, shell.ContentSource.Count);
            var first = shell.ContentSource[0].NavigationNode;

            first.RenameCommand.Execute("Monthly report");
            Assert.Equal(new[] { "Monthly report" }, sessions.Renamed);
            Assert.Equal("Monthly report", first.NavigationData.Caption);

            first.DeleteCommand.Execute(null);
            Assert.Single(messages.Asked);
            Assert.Equal(new[] { first.NavigationData.Key }, sessions.Deleted);
            Assert.DoesNotContain(shell.ContentSource, tab => tab.NavigationNode == first);
        }

        [Fact]
        public void ASessionIsKeptWhenTheDeletionIsNotConfirmed()
        {
            shell.NewSessionCommand.Execute(null);
            messages.Answer = false;

            shell.ContentSource[0].NavigationNode.DeleteCommand.Execute(null);

            Assert.Empty(sessions.Deleted);
            Assert.Equal(2, shell.ContentSource.Count);
        }

        [Fact]
        public void TheLastSessionIsNotDeleted()
        {
            shell.ContentSource.Single().NavigationNode.DeleteCommand.Execute(null);

            Assert.Single(messages.Warnings);
            Assert.Empty(sessions.Deleted);
            Assert.Single(shell.ContentSource);
        }
    }
}
