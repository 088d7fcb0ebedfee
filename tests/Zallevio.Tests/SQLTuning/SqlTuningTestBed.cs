using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.Threading;
using System.Waf.Applications.Services;
using App.StrongName;
using SqlTuningOptions;
using Zallevio.ConnectionManager.Applications.DataModels;
using Zallevio.ConnectionManager.Interfaces;
using Zallevio.Infrastructure.Applications.DataModel;
using Zallevio.Infrastructure.Interface;
using Zallevio.Interfaces;
using Zallevio.SQLTuning.Applications.Views;
using Zallevio.Tests.ConnectionManager;
using Zallevio.Tests.Options;

namespace Zallevio.Tests.SQLTuning
{
    /// <summary>
    /// A SQL tuning page on a database of its own in the Oracle stand-in (EMP and DEPT with indexes), connected as the
    /// navigation connects it, with the program's own view interfaces answered by doubles (no WPF under Mono).
    /// </summary>
    internal sealed class SqlTuningTestBed : IDisposable
    {
        public readonly ConnectionTestBed Connections = new ConnectionTestBed(new SqlTuningDatabaseVersionSupportLimitation());
        public readonly RecordingMessages Messages = new RecordingMessages();
        public readonly ConnectionDataModel Connection;
        public readonly BaseConnectionNode Node;
        public readonly CompositionContainer Container = new CompositionContainer();
        public readonly SqlTuningOptionService Options = new SqlTuningOptionService();
        private readonly SynchronizationContext previousContext = SynchronizationContext.Current;

        public SqlTuningTestBed()
        {
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            Connection = Connections.Saved("Tuning ", savePassword: true);
            Connections.Service.Connect(Connection);
            using (var session = new DatabaseSession(Connection.Connection))
            {
                session.ExecuteNonQuery("CREATE TABLE DEPT (DEPTNO NUMBER(2) PRIMARY KEY, DNAME VARCHAR2(14))");
                session.ExecuteNonQuery("CREATE TABLE EMP (EMPNO NUMBER(4) PRIMARY KEY, ENAME VARCHAR2(10), DEPTNO NUMBER(2))");
                session.ExecuteNonQuery("CREATE INDEX EMP_DEPTNO ON EMP (DEPTNO)");
                session.ExecuteNonQuery("INSERT INTO DEPT VALUES (10, 'ACCOUNTING')");
                for (int i = 1; i <= 40; i++)
                {
                    session.ExecuteNonQuery("INSERT INTO EMP VALUES (" + i + ", 'E" + i + "', " + (i % 4 * 10) + ")");
                }
            }

            Container.ComposeExportedValue<IShellService>(new Shell());
            Container.ComposeExportedValue<IGeneralOptionService>(new GeneralOptionService());
            Container.ComposeExportedValue<IMessageService>(Messages);
            Container.ComposeExportedValue(new TestRunSelectedSettingViewModel(new SettingsView()));
            Node = new BaseConnectionNode(m => Connections.Service.Connect((ConnectionDataModel)m), m => Connections.Service.Disconnect((ConnectionDataModel)m), Connection);
        }

        /// <summary>A page as the navigation opens it: a new analysis, or a saved session under its key.</summary>
        public SQLTuningViewModel Open(BaseNavigationNodeData data)
        {
            var viewModel = new SQLTuningViewModel(Container, new TuningView(), Options, new UnlicensedApplication(this),
                new ExportFactory<TestRunSingleSettingViewModel>(() => Tuple.Create(new TestRunSingleSettingViewModel(new SettingsView()), (Action)(() => { }))),
                new ExportFactory<TestRunAllSettingViewModel>(() => Tuple.Create(new TestRunAllSettingViewModel(new SettingsView()), (Action)(() => { }))));
            viewModel.Initialize(data);
            return viewModel;
        }

        public BaseNavigationNodeData NewSession()
        {
            return new BaseNavigationNodeData(DateTime.Now, Guid.NewGuid().ToString("N"), "SQL Tuning 1", null, Node) { CommandType = NavigationNodeCommandType.Analysis };
        }

        public static void WaitUntilIdle(SQLTuningViewModel viewModel)
        {
            var watch = Stopwatch.StartNew();
            while (viewModel.IsWorking)
            {
                if (watch.Elapsed > TimeSpan.FromMinutes(2))
                {
                    throw new TimeoutException("the page is still working");
                }
                Thread.Sleep(50);
            }
        }

        public void Dispose()
        {
            SynchronizationContext.SetSynchronizationContext(previousContext);
            Connections.Dispose();
        }

        private sealed class Shell : IShellService
        {
            public object ShellView => null;
            public object ContentView => null;
        }

        /// <summary>The licence is never granted in a test: the page runs as the limited version.</summary>
        public int LicenceWindowsShown;

        private sealed class UnlicensedApplication : IApplicationService
        {
            private readonly SqlTuningTestBed bed;
            public UnlicensedApplication(SqlTuningTestBed bed) { this.bed = bed; }
            public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
            public bool IsLimitedVersion => true;
            public IApplicationInfo GetApplicationInfo() => null;
            public object GetDefaultContentView() => null;
            public void Initialize() { }
            public void ShowAbout() { }
            public void ShowLicense() => bed.LicenceWindowsShown++;
            public void ShowOptions() { }
        }

        private sealed class TuningView : ISQLTuningView
        {
            public object DataContext { get; set; }
        }

        /// <summary>A settings dialog the user confirms with OK.</summary>
        private sealed class SettingsView : ITestRunSingleSettingView, ITestRunAllSettingView, ITestRunSelectedSettingView
        {
            public event EventHandler Closed { add { } remove { } }
            public object DataContext { get; set; }
            public bool? ShowDialog(object owner) => true;
        }
    }
}
