using System.Collections.Generic;
using System.Linq;
using System.Threading;
using App.Content;
using PlanAnalysis;
using SqlTuningOptions;
using Xunit;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
using Zallevio.Infrastructure.Interface;
using Zallevio.Module.Common.Business.Parser;
using Zallevio.SQLTuning.Interfaces;
using Zallevio.Tests.CommonBusiness;
using Zallevio.Tests.Options;

namespace Zallevio.Tests.TuningBusiness
{
    [Collection("Registry")]
    public class AlternativeSearchTests : RegistryTest
    {
        private const string Join = "SELECT E.ENAME, D.DNAME FROM EMP E, DEPT D WHERE E.DEPTNO = D.DEPTNO AND E.DEPTNO = 10";

        private static List<string> Search(CommonBusinessTestBed bed, bool isLimited, out List<PlanViewerSource> plans, PredefinedLevels level = PredefinedLevels.LevelTwo, int? quota = 100)
        {
            IndexedObjectGroupList blocks;
            ParserFactory.GetOracleSQLParser().Parse(Join, CommonBusinessTestBed.User, bed.Profile, out blocks);
            var options = new SqlTuningOptionService().Options.IntelligenceLevelOption;
            ((IntelligenceLevelOptions)options).PredefinedLevel = level;
            ((IntelligenceLevelOptions)options).Quota = quota ?? options.Quota;

            var known = new List<PlanViewerSource> { SimulationRunner.LoadExecutionPlan(new PlanQueryContext(bed.Session, "PLAN_TABLE", Join, CommonBusinessTestBed.User, new CancellationTokenSource())) };
            var accepted = new List<string>();
            var session = new TuningSession(bed.Profile, PlanTableType.UseOraclePlanTable, "PLAN_TABLE", CommonBusinessTestBed.User, Join, blocks, options,
                isLimited, 1, (sql, plan) => accepted.Add(sql), found => { },
                plan => { if (known.Any(k => k.Equals(plan))) return false; known.Add(plan); return true; },
                new CancellationTokenSource(), new SynchronizationContext());

            SimulationRunner.RunScenario(session);
            plans = known;
            return accepted;
        }

        private static void AddEmployees(CommonBusinessTestBed bed)
        {
            bed.Session.ExecuteNonQuery("CREATE INDEX EMP_DEPTNO_IDX ON EMP (DEPTNO)");
            for (int i = 1; i <= 40; i++)
            {
                bed.Session.ExecuteNonQuery("INSERT INTO EMP VALUES (" + i + ", 'E" + i + "', " + (i % 4 * 10) + ")");
            }
        }

        [Fact]
        public void AutoTuneKeepsHintedAlternativesWithNewPlansAndTheLimitedVersionStopsAtItsCount()
        {
            using (var bed = new CommonBusinessTestBed())
            {
                AddEmployees(bed);

                List<PlanViewerSource> plans;
                var alternatives = Search(bed, false, out plans);
                Assert.True(alternatives.Count >= 2, "a join of two indexed tables has more than one plan");
                Assert.All(alternatives, sql => Assert.Contains("/*+", sql));
                Assert.Equal(alternatives.Count + 1, plans.Count);

                Assert.Single(Search(bed, true, out plans));
            }
        }

        [Fact]
        public void EachLevelFindsAnotherPlanOfAJoinWithinItsDefaultQuota()
        {
            using (var bed = new CommonBusinessTestBed())
            {
                AddEmployees(bed);
                foreach (var level in new[] { PredefinedLevels.LevelTwo, PredefinedLevels.LevelThree, PredefinedLevels.LevelFour })
                {
                    Assert.True(Search(bed, false, out _, level, null).Count > 0, level + " spends its quota before the access paths");
                }
            }
        }
    }
}
