/*
 * Holds the visibility switches for the statistics shown in the execution plan viewer, along with
 * a running count of how many of them are on. The constructor sets the default switches and
 * derives the count from them. After that, each switch's setter raises or lowers the count by one
 * when its value actually changes. The count's own setter then raises the change notification.
 */
namespace Zallevio.ControlLibrary.ExecutionPlanViewer.Model.Settings
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [Serializable]
    public class StatisticsSettings : BaseSettings
    {
        #region Constructors

        public StatisticsSettings()
        {
            FIsSeparateLine = true;
            FIsCostVisible = true;
            FIsBytesVisible = false;
            FIsCardilityVisible = true;
            FIsCpuCostVisible = true;
            FIsIOCostVisible = true;
            FIsTempSpaceVisible = false;
            FIsTimeVisible = false;
            // With the defaults above, the sum is 1+0+1+1+1+0+0 = 4. The seven flags must be set
            // before this line, and IsSeparateLine is not counted.
            FVisibleCostCount = (FIsCostVisible == true ? 1 : 0) + (FIsBytesVisible == true ? 1 : 0) + (FIsCardilityVisible == true ? 1 : 0) + (FIsCpuCostVisible == true ? 1 : 0) + (FIsIOCostVisible == true ? 1 : 0) + (FIsTempSpaceVisible == true ? 1 : 0) + (FIsTimeVisible == true ? 1 : 0);
        }

        #endregion

        #region Properties
        public override string Name { get { return "StatisticsSettings"; } }

        /// <summary>
        /// Overrides the base property only to attach its own default value; reading and writing go
        /// straight to the base.
        /// </summary>
        [DefaultValue("#952600")]
        public override string ForeColor_RGB
        {
            get { return base.ForeColor_RGB; }
            set { base.ForeColor_RGB = value; }
        }

        /// <summary>
        /// This is a layout switch rather than a statistic, so unlike the others it notifies
        /// directly and leaves the count unchanged.
        /// </summary>
        [DefaultValue(true)]
        public bool? IsSeparateLine
        {
            get { return FIsSeparateLine; }
            set
            {
                if (value != FIsSeparateLine)
                {
                    FIsSeparateLine = value;
                    NotifyPropertyChanged("IsSeparateLine");
                }
            }
        }

        [DefaultValue(true)]
        public bool? IsCostVisible
        {
            get { return FIsCostVisible; }
            set
            {
                // The equality check is needed because the count is adjusted by a delta: assigning
                // the same value twice would otherwise add or subtract one again.
                if (value != FIsCostVisible)
                {
                    FIsCostVisible = value;
                    Change_VisibleStatisticsCount(value);
                }
            }
        }

        [DefaultValue(false)]
        public bool? IsBytesVisible
        {
            get { return FIsBytesVisible; }
            set
            {
                if (value != FIsBytesVisible)
                {
                    FIsBytesVisible = value;
                    Change_VisibleStatisticsCount(value);
                }
            }
        }

        [DefaultValue(true)]
        public bool? IsCardilityVisible
        {
            get { return FIsCardilityVisible; }
            set
            {
                if (value != FIsCardilityVisible)
                {
                    FIsCardilityVisible = value;
                    Change_VisibleStatisticsCount(value);
                }
            }
        }

        [DefaultValue(true)]
        public bool? IsCpuCostVisible
        {
            get { return FIsCpuCostVisible; }
            set
            {
                if (value != FIsCpuCostVisible)
                {
                    FIsCpuCostVisible = value;
                    Change_VisibleStatisticsCount(value);
                }
            }
        }

        [DefaultValue(true)]
        public bool? IsIOCostVisible
        {
            get { return FIsIOCostVisible; }
            set
            {
                if (value != FIsIOCostVisible)
                {
                    FIsIOCostVisible = value;
                    Change_VisibleStatisticsCount(value);
                }
            }
        }

        [DefaultValue(false)]
        public bool? IsTempSpaceVisible
        {
            get { return FIsTempSpaceVisible; }
            set
            {
                if (value != FIsTempSpaceVisible)
                {
                    FIsTempSpaceVisible = value;
                    Change_VisibleStatisticsCount(value);
                }
            }
        }

        [DefaultValue(false)]
        public bool? IsTimeVisible
        {
            get { return FIsTimeVisible; }
            set
            {
                if (value != FIsTimeVisible)
                {
                    FIsTimeVisible = value;
                    Change_VisibleStatisticsCount(value);
                }
            }
        }

        #endregion

        #region Non-Public Section

        #region Fields

        bool? FIsSeparateLine;
        bool? FIsCostVisible;
        bool? FIsBytesVisible;
        bool? FIsCardilityVisible;
        bool? FIsCpuCostVisible;
        bool? FIsIOCostVisible;
        bool? FIsTempSpaceVisible;
        bool? FIsTimeVisible;

        #endregion

        /// <summary>
        /// The count is not serialized. During XML deserialization it starts from the constructor's
        /// value, and each flag setter that changes a flag adjusts it.
        /// </summary>
        [XmlIgnore]
        public int VisibleStatisticsCount
        {
            get { return FVisibleCostCount; }
            private set
            {
                // The notification fires only when the value really differs, so a delta that nets
                // to the same number raises nothing.
                if (value != VisibleStatisticsCount)
                {
                    FVisibleCostCount = value;
                    NotifyPropertyChanged("VisibleStatisticsCount");
                }
            }
        }

        int FVisibleCostCount;

        void Change_VisibleStatisticsCount(bool? aIsVisible)
        {
            // Only a non-null true adds one; false and null both subtract one. For example,
            // changing IsTimeVisible from false to true raises the default count of 4 to 5, and
            // changing IsCostVisible from true to null lowers it to 3.
            VisibleStatisticsCount += aIsVisible.HasValue && aIsVisible.Value ? 1 : -1;
        }
        #endregion
    }
}
