using System.Linq;
using App.Resources;
using App.StrongName;
using Zallevio.Connection.Oracle;
using Zallevio.ConnectionManager.Applications.DataModels;
using Zallevio.Infrastructure.Applications.Views;
using Zallevio.Infrastructure.Interface;
using Zallevio.Tests.ConnectionManager;
using Xunit;

namespace Zallevio.Tests.Options
{
    [Collection("Registry")]
    public class PrivilegesReportTests : RegistryTest
    {
        private readonly ConnectionTestBed connections = new ConnectionTestBed(null);

        public override void Dispose()
        {
            connections.Dispose();
            base.Dispose();
        }

        /// <summary>Saves and connects a profile from the navigation; the report shown on connect, if any, with the
        /// user's choice of "show next time".</summary>
        private static PrivilegesReportViewModel ReportOnConnect(ProgramParts program, ConnectionDataModel profile, bool showNextTime = true)
        {
            PrivilegesReportViewModel report = null;
            program.Dialogs[typeof(IPrivilegesReportView)] = view =>
            {
                report = (PrivilegesReportViewModel)view.DataContext;
                report.CheckPrivilegesWhenConnect = showNextTime;
                return true;
            };
            program.Connect(profile);
            return report;
        }

        [Fact]
        public void OnConnect_ThePrivilegesAUserLacksAreReported_UntilTheUserTurnsTheCheckOff()
        {
            using (var program = new ProgramParts().Start())
            {
                // SYSTEM holds the module's privileges through its roles, but EXECUTE on the shared pool package
                var system = connections.NewConnection("System ", savePassword: true);
                var report = ReportOnConnect(program, system);
                Assert.Equal(new[] { "GRANT EXECUTE ON SYS.DBMS_SHARED_POOL TO SYSTEM" }, report.GrantScript);
                Assert.True(report.IsShowNextTimeOptionVisible);

                // a user without grants lacks all of them
                using (var session = new DatabaseSession(system.Connection))
                {
                    session.ExecuteNonQuery("INSERT INTO STANDIN_USERS (USER_ID, USERNAME, PASSWORD) VALUES (100, 'SCOTT', 'tiger')");
                }
                var scott = connections.NewConnection("Scott ", savePassword: true);
                scott.Connection.User = "SCOTT";
                scott.Connection.Password = "tiger";
                report = ReportOnConnect(program, scott, showNextTime: false);
                var module = program.Get<IModulePrivilegesService>();
                Assert.Equal(module.RequiredSystemPrivileges.Count + module.RequiredObjectPrivileges.Count, report.GrantScript.Count);
                Assert.Contains("GRANT SELECT ON SYS.V_$SQL TO SCOTT", report.GrantScript);

                // unticked "show next time": saved, and the next connection is not checked
                Assert.False(new GeneralOptionService().Options.CheckPrivilegesWhenConnect);
                Assert.Null(ReportOnConnect(program, connections.NewConnection("Again ", savePassword: true)));
            }
        }
    }
}
