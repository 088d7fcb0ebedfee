namespace Zallevio.SQLTuning.Domain.Utils
{
    using Zallevio.Module.Common.Business.DataModel;
    using Zallevio.SQLTuning.Interfaces;

    public static class SQLSimulationUtils
    {
        /// <summary>
        /// The value of a run statistic that the best-SQL criterion compares (lower is better).
        /// </summary>
        public static long GetStatisticValueByCriteria(this PlanStatistic aStatistic, BestSQLCriteria aCriteria)
        {
            switch (aCriteria)
            {
                case BestSQLCriteria.FirstRowTime:
                    return aStatistic.ResponseTime;
                case BestSQLCriteria.PhysicalReads:
                    return aStatistic.PhysicalReads;
                case BestSQLCriteria.CPUUsed:
                    return aStatistic.CPUUsedByThisSession;
                default:
                    return aStatistic.ElapsedTime;
            }
        }
    }
}
