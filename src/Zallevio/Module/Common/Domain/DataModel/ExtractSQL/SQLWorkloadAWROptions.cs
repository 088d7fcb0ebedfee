/*
 * Holds AWR snapshot filter settings for SQL workload fetching: a filter type, a single date, and
 * a start and end range, each raising a change notification for listeners. Each setter compares
 * with the stored value and notifies only on a real change, so assigning an equal value is silent.
 */
namespace Zallevio.Module.Common.Domain.DataModel.ExtractSQL
{
    using System;
    using Zallevio.Module.Common.Business.DataModel.SQLWorkload;
    using System.Waf.Foundation;

    [Serializable]
    public class SQLWorkloadAWROptions : SQLWorkloadFetchTypeOption
    {
        private SnapshotFilterType FSnapshotFilterType;
        private DateTime FSnapshotFilterDate_Date;
        private DateTime FSnapshotFilterRange_Start;
        private DateTime FSnapshotFilterRange_End;

        public SQLWorkloadAWROptions()
            :base()
        {
            // Defaults use local time at construction: the single date and the range start are
            // both four days back and the range end is now, so an object built at noon on a given
            // day gets a range from noon four days earlier to that noon.
            SnapshotFilterDate_Date = DateTime.Now.AddDays(-4);
            SnapshotFilterRange_Start = DateTime.Now.AddDays(-4);
            SnapshotFilterRange_End = DateTime.Now;
        }
        #region 属性
        public SnapshotFilterType SnapshotFilterType
        {
            get
            {
                return FSnapshotFilterType;
            }
            set
            {
                // SnapshotFilterType is not set in the constructor, so it begins as the enum's
                // default value.
                if (value != FSnapshotFilterType)
                {
                    FSnapshotFilterType = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public DateTime SnapshotFilterDate_Date
        {
            get
            {
                return FSnapshotFilterDate_Date;
            }
            set
            {
                if (value != FSnapshotFilterDate_Date)
                {
                    FSnapshotFilterDate_Date = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public DateTime SnapshotFilterRange_Start
        {
            get
            {
                return FSnapshotFilterRange_Start;
            }
            set
            {
                if (value != FSnapshotFilterRange_Start)
                {
                    FSnapshotFilterRange_Start = value;
                    this.RaisePropertyChanged();
                }
            }
        }

        public DateTime SnapshotFilterRange_End
        {
            get
            {
                return FSnapshotFilterRange_End;
            }
            set
            {
                if (value != FSnapshotFilterRange_End)
                {
                    FSnapshotFilterRange_End = value;
                    this.RaisePropertyChanged();
                }
            }
        }
        #endregion
    }
}
