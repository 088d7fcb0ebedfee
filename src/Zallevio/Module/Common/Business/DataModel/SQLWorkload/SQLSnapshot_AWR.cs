/*
 * Plain serializable record of one statistic's value and delta for one snapshot, together with the
 * snapshot's interval and startup times. It has a parameterless constructor and only settable
 * properties, so instances are created empty and filled one property at a time.
 */
using System;

namespace Zallevio.Module.Common.Business.DataModel.SQLWorkload
{
    [Serializable]
    public class SQLSnapshot_AWR
    {
        #region Constructor(s)
        public SQLSnapshot_AWR() { }
        #endregion




        #region Property (ies)
        public decimal SNAP_ID { get; set; }

        public decimal INSTANCE_NUMBER { get; set; }

        public decimal STAT_ID { get; set; }

        public string STAT_NAME { get; set; }

        public decimal VALUE { get; set; }

        /// <summary>
        /// Stored next to VALUE; nothing here derives one from the other.
        /// </summary>
        public decimal DELTA_VALUE { get; set; }

        public decimal CON_DBID { get; set; }

        public DateTime STARTUP_TIME { get; set; }

        public DateTime BEGIN_INTERVAL_TIME { get; set; }

        public DateTime END_INTERVAL_TIME { get; set; }

        public TimeSpan FLUSH_ELAPSED { get; set; }

        public decimal SNAP_LEVEL { get; set; }

        public decimal SNAP_FLAG { get; set; }

        public TimeSpan SNAP_TIMEZONE { get; set; }
        #endregion
    }
}
