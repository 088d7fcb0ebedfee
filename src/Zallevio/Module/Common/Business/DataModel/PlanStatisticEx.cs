namespace Zallevio.Module.Common.Business.DataModel
{
    public static class PlanStatisticEx
    {
        /// <summary>The names of the <see cref="PlanStatistic"/> properties, raised when they change.</summary>
        public static class PropertyName
        {
            public const string ElapsedTime = nameof(PlanStatistic.ElapsedTime);
            public const string ResponseTime = nameof(PlanStatistic.ResponseTime);
            public const string LogicalReads = nameof(PlanStatistic.LogicalReads);
            public const string RowCount = nameof(PlanStatistic.RowCount);
            public const string CPUUsedByThisSession = nameof(PlanStatistic.CPUUsedByThisSession);
            public const string ConsistentGets = nameof(PlanStatistic.ConsistentGets);
            public const string PhysicalReads = nameof(PlanStatistic.PhysicalReads);
            public const string ConsistentChanges = nameof(PlanStatistic.ConsistentChanges);
            public const string TableScanShortTables = nameof(PlanStatistic.TableScanShortTables);
            public const string TableScanLongTables = nameof(PlanStatistic.TableScanLongTables);
            public const string TablesScanRows = nameof(PlanStatistic.TablesScanRows);
            public const string TablesScanBlocks = nameof(PlanStatistic.TablesScanBlocks);
            public const string TableFetchByRowId = nameof(PlanStatistic.TableFetchByRowId);
            public const string TableFetchContinue = nameof(PlanStatistic.TableFetchContinue);
            public const string IMScanCUsNoMemcompress = nameof(PlanStatistic.IMScanCUsNoMemcompress);
            public const string IMScanCUsForDml = nameof(PlanStatistic.IMScanCUsForDml);
            public const string IMScanCUsForQueryLow = nameof(PlanStatistic.IMScanCUsForQueryLow);
            public const string IMScanCUsForQueryHigh = nameof(PlanStatistic.IMScanCUsForQueryHigh);
            public const string IMScanCUsForCapacityLow = nameof(PlanStatistic.IMScanCUsForCapacityLow);
            public const string IMScanCUsForCapacityHigh = nameof(PlanStatistic.IMScanCUsForCapacityHigh);
            public const string IMScanRows = nameof(PlanStatistic.IMScanRows);
            public const string IMScanRowsValid = nameof(PlanStatistic.IMScanRowsValid);
            public const string IMScanCUsPruned = nameof(PlanStatistic.IMScanCUsPruned);
            public const string ParseTimeCPU = nameof(PlanStatistic.ParseTimeCPU);
            public const string ParseTimeElapsed = nameof(PlanStatistic.ParseTimeElapsed);
            public const string MemorySorts = nameof(PlanStatistic.MemorySorts);
            public const string DiskSorts = nameof(PlanStatistic.DiskSorts);
            public const string RowsSorts = nameof(PlanStatistic.RowsSorts);
            public const string DBTime = nameof(PlanStatistic.DBTime);
        }
    }
}
