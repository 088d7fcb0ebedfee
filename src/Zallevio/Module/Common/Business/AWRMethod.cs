using System;
using System.Collections.Generic;
using PlanAnalysis;
using Zallevio.ConnectionManager.Interfaces;
using Zallevio.Module.Common.Business.DataModel.SQLWorkload;

namespace Zallevio.Module.Common.Business
{
    /// <summary>The AWR snapshots of a statistic (WorkloadQueries.GetAwrSnapshots under the name the domain uses).</summary>
    public static class AWRMethod
    {
        public static IList<SQLSnapshot_AWR> GetStatspackSnapshotByFilterType(IConnectionDataModel aConnection, string aStatName, SnapshotFilterType aFilterType,
            DateTime aWithinTime, DateTime aRangeStart, DateTime aRangeEnd)
        {
            return aConnection.GetAwrSnapshots(aStatName, aFilterType, aWithinTime, aRangeStart, aRangeEnd);
        }
    }
}
