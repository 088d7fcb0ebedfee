using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Waf.Applications;
using SqlTuningOptions;
using Zallevio.Infrastructure.Applications.DataModel;
using Zallevio.Infrastructure.Interface;
using Zallevio.Tests.ConnectionManager;
using Zallevio.Tests.Options;

namespace Zallevio.Tests.SQLTuning
{
    /// <summary>
    /// SQL tuning pages of the started program (its own parts, views answered by doubles) on a connection of the navigation
    /// to a database of its own in the Oracle stand-in, with EMP and DEPT and their indexes. The licence is never granted:
    /// the pages run as the limited version.
    /// </summary>
    internal sealed class SqlTuningTestBed : IDisposable
    {
        public readonly ConnectionTestBed Connections = new ConnectionTestBed(null);
        public readonly ProgramParts Program;
        public readonly BaseConnectionNode Node;
        private readonly SynchronizationContext previousContext = SynchronizationContext.Current;

        public SqlTuningTestBed()
        {
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            Program = new ProgramParts().Start();
            var profile = Connections.NewConnection("Tuning ", savePassword: true);
            Node = Program.Connect(profile);
            using (var session = new DatabaseSession(Node.Model.Connection))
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
        }

        public RecordingMessages Messages => Program.Messages;

        public SqlTuningOptionService Options => Program.Get<SqlTuningOptionService>();

        public IMultipleSessionModuleContentProvider Sessions => Program.Get<IMultipleSessionModuleContentProvider>();

        /// <summary>A page as the navigation opens it: a new analysis, or a saved session under its key.</summary>
        public SQLTuningViewModel Open(IBaseNavigationNodeData data)
        {
            return (SQLTuningViewModel)Sessions.InitializeView(data).GetViewModel();
        }

        public BaseNavigationNodeData NewSession()
        {
            return (BaseNavigationNodeData)Sessions.CreateNavigationData("SQL Tuning 1", Node);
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
            Program.Dispose();
            SynchronizationContext.SetSynchronizationContext(previousContext);
            Connections.Dispose();
        }
    }
}
