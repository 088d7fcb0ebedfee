using System.Collections.Generic;
using System.Linq;
using System.Waf.Applications;
using SqlTuningOptions;
using Xunit;
using Zallevio.ConnectionManager.Applications.DataModels;
using Zallevio.ConnectionManager.Interfaces;
using Zallevio.Infrastructure.Interface;
using Zallevio.Interfaces;
using Zallevio.Module.Common.Applications;
using Zallevio.Tests.ConnectionManager;
using Zallevio.Tests.Options;

namespace Zallevio.Tests.Shell
{
    /// <summary>The program started as BaseApplication starts it, with profiles of the Oracle stand-in.</summary>
    [Collection("Registry")]
    public class NavigationTests : RegistryTest
    {
        private readonly ConnectionTestBed connections = new ConnectionTestBed(null);

        public override void Dispose()
        {
            connections.Dispose();
            base.Dispose();
        }

        /// <summary>Saves a profile as the manage-connections dialog does, connects it from the navigation and saves the
        /// open session with the plan of a statement.</summary>
        private static string SaveSession(ProgramParts program, ConnectionDataModel profile)
        {
            program.Connect(profile);
            var shell = program.Get<App.ShellViewModel>();
            var page = (SQLTuningViewModel)shell.SelectedContent.ContentView.GetViewModel();
            page.SQLEditorDisplayText = "SELECT DUMMY FROM DUAL";
            page.GetPlanCommand.Execute(null);
            page.SaveCommand.Execute(null);
            return shell.SelectedContent.NavigationNode.NavigationData.Key;
        }

        private static IEnumerable<string> Listed(ProgramParts program, ConnectionDataModel profile)
        {
            return program.Get<App.ShellViewModel>().ConnectionFileNavigations.Where(f => f.ConnectionNode.Model.Connection.Name == profile.Connection.Name)
                .SelectMany(f => f.NavigationNodeSource).Select(n => n.NavigationData.Key).ToList();
        }

        [Fact]
        public void TheProgramStartsLimitedAndListsTheConnectionsAndSessionsSavedInAnEarlierRun()
        {
            var profile = connections.NewConnection("Start ", savePassword: true);
            string session;
            using (var program = new ProgramParts().Start())
            {
                var shell = program.Get<App.ShellViewModel>();
                Assert.Equal(new[] { "ILicenseView.ShowDialog", "IMainView.Show" }, program.Shown);
                Assert.Same(shell, ((IView)shell.ShellView).DataContext);
                Assert.True(program.Get<IApplicationService>().IsLimitedVersion);
                Assert.NotNull(program.Get<IConnectionManagementViewModel>().ConnectCommand);

                session = SaveSession(program, profile);

                Assert.Equal(new[] { session }, Listed(program, profile));
                Assert.Empty(program.Messages.Questions);
                Assert.Empty(program.Messages.Errors);
            }

            using (var program = new ProgramParts().Start())
            {
                Assert.Equal(new[] { session }, Listed(program, profile));
            }
        }

        [Fact]
        public void SwitchingASavedSessionToAnotherConnectionKeepsTheOriginalAndSavesTheCopyApart()
        {
            using (var program = new ProgramParts().Start())
            {
                var shop = connections.NewConnection("Shop ", savePassword: true);
                var stock = connections.NewConnection("Stock ", savePassword: true);
                string original = SaveSession(program, shop);
                var stockNode = program.Connect(stock);
                var shell = program.Get<App.ShellViewModel>();
                var session = shell.SelectedContent.NavigationNode.NavigationData;
                var page = (SQLTuningViewModel)shell.SelectedContent.ContentView.GetViewModel();

                // the window asks before the combo's pick reaches the shell: refused, the session stays on Shop
                program.Messages.Answer = false;
                Assert.False(shell.ConnectionChangingConfirm(stockNode));
                Assert.Equal(new[] { StringResources.ConnectionChange_Confirm_Message_Copy }, program.Messages.Questions);
                Assert.Equal(shop.Connection.Name, session.Connection.Model.Connection.Name);

                program.Messages.Answer = true;
                Assert.True(shell.ConnectionChangingConfirm(stockNode));
                shell.CurrentConnection = stockNode;
                Assert.Same(stockNode, session.Connection);
                Assert.NotEqual(original, session.Key);
                Assert.DoesNotContain(":", session.Key); // it names the copy's data folder
                Assert.True(page.SaveCommand.CanExecute(null)); // the copy is offered for saving

                page.SQLEditorDisplayText = "SELECT COUNT(*) FROM DUAL";
                page.GetPlanCommand.Execute(null);
                page.SaveCommand.Execute(null);
                Assert.Equal(new[] { original }, Listed(program, shop));
                Assert.Equal(new[] { session.Key }, Listed(program, stock));

                // the original, opened from Shop's tree, loads its own SQL
                shell.SelectedChangedCommand.Execute(shell.ConnectionFileNavigations.Single(f => f.ConnectionNode.Model.Connection.Name == shop.Connection.Name).NavigationNodeSource.Single());
                Assert.Equal(original, shell.SelectedContent.NavigationNode.NavigationData.Key);
                Assert.Equal("SELECT DUMMY FROM DUAL", ((SQLTuningViewModel)shell.SelectedContent.ContentView.GetViewModel()).SQLEditorDisplayText);
            }
        }

        [Fact]
        public void ASavedSessionIsRenamedThroughItsNodeAndDeletedOnlyWhenConfirmed()
        {
            using (var program = new ProgramParts().Start())
            {
                var profile = connections.NewConnection("Navigation ", savePassword: true);
                string session = SaveSession(program, profile);
                var shell = program.Get<App.ShellViewModel>();
                var sessions = program.Get<IMultipleSessionModuleContentProvider>();
                shell.NewSessionCommand.Execute(null);
                var node = shell.ConnectionFileNavigations.Single().NavigationNodeSource.Single();

                node.RenameCommand.Execute("");
                Assert.Equal(new[] { LocalizedStrings.Navigation_Caption_Rename_Empty_Warning }, program.Messages.Errors);
                node.RenameCommand.Execute("Monthly report");
                Assert.Equal("Monthly report", sessions.BuildNavigationNodeList(shell.CurrentConnection).Single().Caption);

                // a session at work cannot be deleted, and its node's menu hears so
                int refreshed = 0;
                node.DeleteCommand.CanExecuteChanged += (s, e) => refreshed++;
                node.NavigationData.IsWorking = true;
                Assert.Equal(1, refreshed);
                Assert.False(node.DeleteCommand.CanExecute(null));
                node.NavigationData.IsWorking = false;

                program.Messages.Answer = false;
                node.DeleteCommand.Execute(null);
                Assert.Equal(2, shell.ContentSource.Count);

                program.Messages.Answer = true;
                node.DeleteCommand.Execute(null);
                Assert.Empty(sessions.BuildNavigationNodeList(shell.CurrentConnection));
                Assert.DoesNotContain(shell.ContentSource, tab => tab.NavigationNode.NavigationData.Key == session);
                Assert.Empty(Listed(program, profile));
            }
        }
    }
}
