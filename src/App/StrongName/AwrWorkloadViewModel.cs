namespace App.StrongName
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PlanAnalysis;
    using Zallevio.Common.Business.DataModel;
    using Zallevio.ConnectionManager.Interfaces;
    using Zallevio.Module.Common.Business.DataModel.SQLWorkload;
    using Zallevio.Module.Common.Domain.DataModel.ExtractSQL;
    using Zallevio.Module.Common.Interface;

    /// <summary>
    /// The AWR page of the Extract SQL dialog: the snapshots of a period, a selected time range of them,
    /// and the top SQL that AWR recorded in that range.
    /// </summary>
    internal class AwrWorkloadViewModel : StatisticsFetcherBase
    {
        private SQLWorkloadAWROptions options = new SQLWorkloadAWROptions();
        private DateTime selectionStart;
        private DateTime selectionEnd;
        private IList<SQLStatistics_AWR> sqlList;

        public AwrWorkloadViewModel(IConnectionDataModel aDataModel)
            : base(aDataModel)
        {
            var statisticNames = aDataModel.GetAwrStatisticNames();
            SnapshotRange = new SnapshotRangeSelectionModel(aDataModel, statisticNames, statisticNames.FirstOrDefault());
        }

        public SnapshotRangeSelectionModel SnapshotRange { get; private set; }

        public override SQLWorkloadFetchTypeOption Options
        {
            get { return options; }
            set { options = (SQLWorkloadAWROptions)value; RaisePropertyChanged("Options"); }
        }

        public DateTime SelectionStart
        {
            get { return selectionStart; }
            set { SetProperty(ref selectionStart, value, "SelectionStart"); }
        }

        public DateTime SelectionEnd
        {
            get { return selectionEnd; }
            set { SetProperty(ref selectionEnd, value, "SelectionEnd"); }
        }

        public IList<SQLStatistics_AWR> SQLList
        {
            get { return sqlList; }
            private set { SetProperty(ref sqlList, value, "SQLList"); }
        }

        /// <summary>Reads the snapshots of the chosen period again; the selection spans all of them.</summary>
        public void ResetSelection()
        {
            SnapshotRange.DoExtractSnapshots(options.SnapshotFilterType, options.SnapshotFilterDate_Date, options.SnapshotFilterRange_Start, options.SnapshotFilterRange_End);
            var snapshots = SnapshotRange.SnapshotList;
            SelectionStart = snapshots.Count == 0 ? DateTime.MinValue : snapshots.Min(s => s.END_INTERVAL_TIME);
            SelectionEnd = snapshots.Count == 0 ? DateTime.MinValue : snapshots.Max(s => s.END_INTERVAL_TIME);
        }

        public override void Refresh()
        {
            var snapshots = SnapshotRange.GetSelectedSnapshots(SelectionStart, SelectionEnd);
            var ranges = snapshots == null || snapshots.Count == 0
                ? null
                : new List<Range<decimal>> { new Range<decimal>(snapshots.Min(s => s.SNAP_ID), snapshots.Max(s => s.SNAP_ID)) };
            SQLList = connectionDataModel.GetAwrStatistics(ranges);
        }

        public override IList<ISQLStatistics> GetStatistics()
        {
            return SQLList == null || SQLList.Count == 0 ? null : SQLList.Cast<ISQLStatistics>().ToList();
        }
    }
}
