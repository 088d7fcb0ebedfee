using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using EmbeddedResources;
using PlanAnalysis;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
using Zallevio.Infrastructure.Business;
using Zallevio.Module.Common.Business.DataModel;
using Zallevio.Module.Common.Interface;
using Xunit;

namespace Zallevio.Tests.CommonBusiness
{
    public class StatisticsAndFilesTests
    {
        private const string Query = "SELECT e.ENAME FROM EMP e WHERE e.EMPNO = :id";

        [Fact]
        public void TestRunBlockMeasuresTheStatementWithItsBinds()
        {
            using (var bed = new CommonBusinessTestBed())
            {
                var binds = new List<BindVariable> { new BindVariable { Name = ":id", Type = VariableType.VARCHAR2, Value = "7839" } };

                string block = DatabaseStatistics.BuildStatement(bed.Session, Query, new List<string> { ":id" }, binds, TestRunExecuteMode.Static);

                Assert.StartsWith("DECLARE", block);
                Assert.Contains("V1 VARCHAR2(4);", block);
                Assert.Contains("V1 := '7839';", block);
                Assert.Contains("e.EMPNO = V1", block);
                Assert.DoesNotContain(":id", block);
                Assert.Contains(":DBTime := delta('DB time');", block);
                Assert.EndsWith("END;", block);
            }
        }

        [Fact]
        public void TestRunThatTheServerRefusesIsReportedAndCancelled()
        {
            using (var bed = new CommonBusinessTestBed())
            using (var cancel = new CancellationTokenSource())
            {
                string block = DatabaseStatistics.BuildStatement(bed.Session, "SELECT ENAME FROM NO_SUCH_TABLE", new List<string>(), new List<BindVariable>(), TestRunExecuteMode.Static);
                var remaining = new List<int>();

                Assert.ThrowsAny<Exception>(() => DatabaseStatistics.RunExecutionPlan(bed.Session, block, 60000, 2, cancel, abort => { }, remaining.Add,
                    out PlanViewerSource plan, out PlanStatistic statistic));

                Assert.True(cancel.IsCancellationRequested);
                Assert.Equal(new[] { 2 }, remaining);
            }
        }

        [Fact]
        public void PlanIsSavedToAFileAndLoadedBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), "zallevio-plans-" + Guid.NewGuid().ToString("N"));
            try
            {
                var steps = new List<PlanStep>
                {
                    new PlanStep { ID = 0, Operation = "SELECT STATEMENT", Cost = 3 },
                    new PlanStep { ID = 1, ParentID = 0, Operation = "TABLE ACCESS", Options = "FULL", ObjectName = "EMP", Cost = 3 }
                };
                Directory.CreateDirectory(folder);
                PlanFileStore.SavePlan(folder, "alternative-1", new PlanViewerSource("plan text", steps));

                PlanViewerSource loaded = PlanFileStore.LoadPlan(folder, "alternative-1");
                Assert.NotNull(loaded);
                Assert.Null(PlanFileStore.LoadPlan(folder, "alternative-2"));
                Assert.True(PlanFileStore.ClearFolder(folder));
                Assert.Null(PlanFileStore.LoadPlan(folder, "alternative-1"));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
