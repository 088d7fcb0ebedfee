/*
 * Describes one simulated SQL alternative by its script, cost, plan statistics and test-run
 * results; IComparable lets alternatives be ordered, with the ordering left to each implementer.
 */
using System;
using Zallevio.SQLTuning.Interfaces;
using Zallevio.Module.Common.Business.DataModel;
using Zallevio.Module.Common.Interface;

namespace Zallevio.SQLTuning.Interfaces
{
    public interface ISQLSimulation:IComparable
    {
        string Name { get; }

        PlanGenerationType Type { get; }

        decimal Cost { get; }

        string SQLScript { get; }

        PlanStatistic Statistic { get; }

        ITestRunStatistic RunStatistic { get; }

        bool IsSQLChanged { get; }
    }
}
