using System;

namespace PlanAnalysis
{
    public partial class DatabaseStatistics
    {
        private partial class CaptureContainer
        {
        }

        // raised when running a statement fails
        private delegate void ErrorCallback(Exception ex);

        // raised when the statistics of a statement run are collected
        private delegate void StatisticsCallback(PlanRunResult output);
    }
}
