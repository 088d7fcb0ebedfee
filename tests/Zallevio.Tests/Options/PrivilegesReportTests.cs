using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using App.Resources;
using App.StrongName;
using Zallevio.Connection.Oracle;
using Zallevio.Infrastructure.Applications.Views;
using Zallevio.Infrastructure.Interface;
using Zallevio.Interfaces;
using Zallevio.Tests.ConnectionManager;
using Xunit;

namespace Zallevio.Tests.Options
{
    [Collection("Registry")]
    public class PrivilegesReportTests : RegistryTest
    {
        private class Shell : IShellService
        {
            public object ShellView { get; } = new object();
            public object ContentView => null;
        }

        private class ReportView : IPrivilegesReportView
        {
            public object DataContext { get; set; }
            public PrivilegesReportViewModel Created;
            public PrivilegesReportViewModel Shown;
            public object Owner;

            public bool ShowDialog(object owner)
            {
                Owner = owner;
                Shown = Created;
                Shown.CheckPrivilegesWhenConnect = false; // the user unticks "show missing privileges next time"
                return true;
            }
        }

        private readonly Shell shell = new Shell();
        private readonly ReportView view = new ReportView();
        private readonly GeneralOptionService generalOptions;

        public PrivilegesReportTests()
        {
            generalOptions = new GeneralOptionService();
        }

        private ProductPrivilegeChecker NewChecker(CompositionContainer container)
        {
            var factory = new ExportFactory<PrivilegesReportViewModel>(() => Tuple.Create(view.Created = new PrivilegesReportViewModel(view), (Action)(() => { })));
            return new ProductPrivilegeChecker(shell, new Lazy<IGeneralOptionService>(() => generalOptions), factory, new Lazy<CompositionContainer>(() => container));
        }

        [Fact]
        public void MissingPrivileges_AreReported_AndTheNextTimeChoiceIsSaved()
        {
            var missing = new List<FunctionPrivileges>
            {
                new FunctionPrivileges(ProductModule.SQLTuning, "Tuning", new List<string> { "SELECT ANY DICTIONARY" },
                    new List<ObjectPrivilege> { new ObjectPrivilege("SYS", "V_$SQL", "Select") })
            };
            var scripts = new List<string> { "GRANT SELECT ON SYS.V_$SQL TO SCOTT" };

            NewChecker(new CompositionContainer()).ShowMissingPrivileges(new ConnectionProfile(), missing, scripts, true);

            Assert.Same(shell.ShellView, view.Owner);
            Assert.Same(missing, view.Shown.MissingPrivileges);
            Assert.Same(scripts, view.Shown.GrantScript);
            Assert.True(view.Shown.IsShowNextTimeOptionVisible);
            Assert.NotNull(view.Shown.CheckPrivilegeCommand);
            Assert.False(new GeneralOptionService().Options.CheckPrivilegesWhenConnect);
        }

        [Fact]
        public void NoMissingPrivilege_ShowsNoReport()
        {
            NewChecker(new CompositionContainer()).ShowMissingPrivileges(new ConnectionProfile(), new List<FunctionPrivileges>(), new List<string>(), true);

            Assert.Null(view.Shown);
            Assert.True(new GeneralOptionService().Options.CheckPrivilegesWhenConnect);
        }

        [Fact]
        public void OnConnect_TheFunctionsAUserLacksAreReported_UntilTheUserTurnsTheCheckOff()
        {
            using (var bed = new ConnectionTestBed(null))
            {
                var container = new CompositionContainer();
                container.ComposeExportedValue<IGeneralOptionService>(generalOptions);
                container.ComposeExportedValue<IModulePrivilegesService>(new SqlTuningOptions.SqlTuningModulePrivileges());
                container.ComposeExportedValue<IPrivilegesController>(NewChecker(container));
                var nodeService = new App.NavigationConnectionNodeService(bed.Service, null, container);
                var connection = bed.Saved("privileges", true);

                bed.Service.Connect(connection);

                Assert.NotEmpty(view.Shown.MissingPrivileges);
                Assert.All(view.Shown.MissingPrivileges, f => Assert.Equal(ProductModule.SQLTuning, f.Module));
                Assert.Contains(view.Shown.MissingPrivileges, f => f.ObjectPrivileges.Count > 0);
                Assert.NotEmpty(view.Shown.GrantScript);
                Assert.True(view.Shown.IsShowNextTimeOptionVisible);
                Assert.False(generalOptions.Options.CheckPrivilegesWhenConnect); // the user unticked "next time"

                view.Shown = null;
                bed.Service.Disconnect(connection);
                bed.Service.Connect(connection);
                Assert.Null(view.Shown);
            }
        }
    }
}
