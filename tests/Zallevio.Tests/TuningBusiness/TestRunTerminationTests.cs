using System;
using System.Collections.Generic;
using System.Threading;
using App.Content;
using Xunit;
using Zallevio.Module.Common.Business.DataModel;
using Zallevio.Module.Common.Interface;
using Zallevio.SQLTuning.Business.TestRun;
using Zallevio.SQLTuning.Domain.DataModels;
using Zallevio.SQLTuning.Interfaces;
using Zallevio.Tests.CommonBusiness;

namespace Zallevio.Tests.TuningBusiness
{
    public class TestRunTerminationTests
    {
        /// <summary>Runs one alternative of a multi-alternative test run and returns the time limit it was given.</summary>
        private static long LimitOf(CommonBusinessTestBed bed, TerminationCriteriaMode mode, long fastest, long original)
        {
            var simulation = new SQLSimulation("Alternative_1", PlanGenerationType.Next, false);
            simulation.UpdateSQLScript("SELECT ENAME FROM EMP");
            var termination = new TerminationCriteria { Mode = mode, UserDefined = new UserDefinedTermination { Time = TimeSpan.FromMinutes(1) } };
            termination.Delay.Value = 5;
            termination.PercentageOfOriginalTime.Value = 130;
            var options = new TestRunAllOptions { Termination = termination };

            long limit = -1;
            var stopped = TestRunAbortType.NULL;
            var parameter = new TestRunMultiAlternativesParameter(bed.Profile, "PLAN_TABLE", new List<ISQLSimulation> { simulation }, CommonBusinessTestBed.User,
                new List<string>(), new List<BindVariable>(), options, (name, abortType) => stopped = abortType,
                (callback, arguments) =>
                {
                    if (callback == typeof(SetCurrentRunSimulation))
                    {
                        // as the page does: the run's statistic carries its time limit
                        limit = (long)arguments[5];
                        simulation.RunStatistic = new TestRunStatistic { Termination = new TerminationStatistic((TestRunMode)arguments[2], mode, limit) };
                    }
                },
                new CancellationTokenSource(), new SynchronizationContext(), fastest, original);

            SimulationRunner.RunMultiAlternatives(parameter);
            Assert.Equal(TestRunAbortType.NULL, stopped);
            return limit;
        }

        [Fact]
        public void EachAlternativeGetsTheTimeLimitOfTheTerminationCriterion()
        {
            using (var bed = new CommonBusinessTestBed())
            {
                Assert.Equal(130000 + 5000, LimitOf(bed, TerminationCriteriaMode.PercentageOfOriginal, 0, 100000));
                Assert.Equal(60000 + 5000, LimitOf(bed, TerminationCriteriaMode.UserDefinedTime, 0, 100000));
                Assert.Equal(40000, LimitOf(bed, TerminationCriteriaMode.FastestSQL, 40000, 100000));
                Assert.Equal(int.MaxValue, LimitOf(bed, TerminationCriteriaMode.WithoutTermination, 40000, 100000));
            }
        }
    }
}
