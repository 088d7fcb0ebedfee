/*
 * Holds the state for choosing a range of snapshots: the available statistic names, the chosen
 * statistic, the snapshots loaded for it and the selected period. DoExtractSnapshots fills
 * SnapshotList through AWRMethod for the chosen statistic and filter. GetSelectedSnapshots and
 * FormatMinRange both read from that list, so they only reflect the last successful load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Zallevio.Module.Common.Business.DataModel.SQLWorkload;
using Zallevio.ConnectionManager.Interfaces;
using Zallevio.Module.Common.Business;
using System.Waf.Foundation;

namespace Zallevio.Module.Common.Domain.DataModel.ExtractSQL
{
    [Serializable]
    public class SnapshotRangeSelectionModel : Model
    {
        private StatisticName_AWR FStatisticName;
        private ObservableCollection<StatisticName_AWR> FStatisticNames = new ObservableCollection<StatisticName_AWR>();
        private ObservableCollection<SQLSnapshot_AWR> FSnapshotList = new ObservableCollection<SQLSnapshot_AWR>();
        /// <summary>
        /// Excluded from serialization, so after deserialization this field is null and
        /// DoExtractSnapshots passes null to AWRMethod.
        /// </summary>
        [NonSerialized]private IConnectionDataModel FConnection;
        private SnapshotListViewItem FSelectedItem;

        public SnapshotRangeSelectionModel(IConnectionDataModel aConnection, IEnumerable<StatisticName_AWR> aAllStatisticNames, StatisticName_AWR aDefaultStatisticName)
        {
            FConnection = aConnection;
            
            FStatisticNames = new ObservableCollection<StatisticName_AWR>(aAllStatisticNames);
            // Set through the property so PropertyChanged is raised; StatisticNameChanged has no
            // subscribers yet at this point. A null default leaves the field unchanged and raises
            // nothing.
            this.StatisticName = aDefaultStatisticName;
        }

        public event EventHandler StatisticNameChanged;

        public StatisticName_AWR StatisticName
        {
            get
            {
                return FStatisticName;
            }
            set
            {
                // Assigning the value already held raises neither PropertyChanged nor
                // StatisticNameChanged.
                if (value != FStatisticName)
                {
                    FStatisticName = value;

                    this.RaisePropertyChanged();

                    if (StatisticNameChanged != null)
                        StatisticNameChanged(this, new EventArgs());
                }
            }
        }

        public ObservableCollection<StatisticName_AWR> AllStatisticNames
        {
            get
            {
                return FStatisticNames;
            }
            set
            {
                if (value != FStatisticNames)
                {
                    FStatisticNames = value;

                    this.RaisePropertyChanged();
                }
            }
        }

        public ObservableCollection<SQLSnapshot_AWR> SnapshotList
        {
            get
            {
                return FSnapshotList;
            }
            set
            {
                if (value != FSnapshotList)
                {
                    FSnapshotList = value;

                    this.RaisePropertyChanged();
                }
            }
        }

        /// <summary>The period chosen in the snapshot control.</summary>
        public SnapshotListViewItem ISelectedItem
        {
            get { return FSelectedItem; }
            set { SetProperty(ref FSelectedItem, value); }
        }

        /// <summary>The shortest range the snapshot chart lets the user select: one snapshot interval (an hour without snapshots).</summary>
        public object FormatMinRange
        {
            get
            {
                // Intervals of zero or negative length are dropped. For example, snapshots
                // spanning 60 and 30 minutes give 30 minutes; an empty list falls back to one
                // hour.
                var intervals = SnapshotList.Select(c => c.END_INTERVAL_TIME - c.BEGIN_INTERVAL_TIME).Where(c => c > TimeSpan.Zero).ToList();
                return intervals.Count > 0 ? intervals.Min() : TimeSpan.FromHours(1);
            }
        }

        public void DoExtractSnapshots(SnapshotFilterType aSnapshotFilterType, DateTime aSnapshotFilterDate_Date, 
            DateTime aSnapshotFilterRange_Start, DateTime aSnapshotFilterRange_End)
        {
            // With no statistic chosen nothing is queried and SnapshotList keeps its previous
            // contents.
            if (this.StatisticName == null)
                return;

            IList<SQLSnapshot_AWR> filtedSnapshotRange
                = AWRMethod.GetStatspackSnapshotByFilterType(FConnection, StatisticName.STAT_NAME, aSnapshotFilterType, 
                                aSnapshotFilterDate_Date, aSnapshotFilterRange_Start, aSnapshotFilterRange_End);
            // A null result also keeps the previous list rather than clearing it.
            if (filtedSnapshotRange != null)
            {
                // Replacing the whole collection, rather than its items, goes through the setter
                // so PropertyChanged fires for SnapshotList.
                SnapshotList = new ObservableCollection<SQLSnapshot_AWR>(filtedSnapshotRange);
            }
        }

        public IList<SQLSnapshot_AWR> GetSelectedSnapshots(DateTime SelectionStart, DateTime SelectionEnd)
        {
            // MinValue marks an unset bound; the caller gets null here, not an empty list.
            if (SelectionStart == DateTime.MinValue || SelectionEnd == DateTime.MinValue)
            {
                return null;
            }

            // Matches on end time only, with the upper bound widened by one minute. With
            // SelectionEnd at 10:00, a snapshot ending at 10:00:30 is included, but one ending at
            // 10:01 is not.
            return SnapshotList.Where(c =>
                    c.END_INTERVAL_TIME >= SelectionStart
                    && c.END_INTERVAL_TIME < SelectionEnd.AddMinutes(1)).ToList();
        }
    }
}
