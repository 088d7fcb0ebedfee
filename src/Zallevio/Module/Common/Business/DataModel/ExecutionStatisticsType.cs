/*
 * Names session execution statistics as enum members. Each member carries a Description attribute
 * holding the full statistic name, spaces and brackets included, so code that matches by name must
 * read the attribute rather than the member identifier.
 */
using Zallevio.Module.Common.Business.DataModel;
using System.ComponentModel;

namespace Zallevio.Module.Common.Business.DataModel
{
    public enum ExecutionStatisticsType
    {
        /// <summary>
        /// Members take implicit values from 0 in declaration order, so inserting or reordering
        /// members changes the number of every member that follows.
        /// </summary>
        [Description("session logical reads")]
        LogicalReads,

        [Description("CPU used by this session")]
        CPUUsedByThisSession,

        [Description("consistent gets")]
        ConsistentGets,

        [Description("physical reads")]
        PhysicalReads,

        [Description("consistent changes")]
        ConsistentChanges,

        [Description("table scans (short tables)")]
        TableScanShortTables,

        [Description("table scans (long tables)")]
        TableScanLongTables,

        [Description("table scan rows gotten")]
        TablesSanRows,

        [Description("table scan blocks gotten")]
        TablesSanBlocks,

        [Description("table fetch by rowid")]
        TableFetchByRowId,

        [Description("table fetch continued row")]
        TableFetchContinue,

        /// <summary>
        /// The in-memory scan members start here; their identifiers shorten the Description text,
        /// so the two do not line up word for word.
        /// </summary>
        [Description("IM scan CUs no memcompress")]
        IMScanCUsNoMemcompress,

        [Description("IM scan CUs memcompress for dml")]
        IMScanCUsForDml,

        [Description("IM scan CUs memcompress for query low")]
        IMScanCUsForQueryLow,

        [Description("IM scan CUs memcompress for query high")]
        IMScanCUsForQueryHigh,

        [Description("IM scan CUs memcompress for capacity low")]
        IMScanCUsForCapacityLow,

        [Description("IM scan CUs memcompress for capacity high")]
        IMScanCUsForCapacityHigh,

        [Description("IM scan rows")]
        IMScanRows,

        [Description("IM scan rows valid")]
        IMScanRowsValid,

        [Description("IM scan CUs pruned")]
        IMScanCUsPruned,

        [Description("parse time cpu")]
        ParseTimeCPU,

        [Description("parse time elapsed")]
        ParseTimeElapsed,

        /// <summary>
        /// The three sort statistics reverse the word order of their descriptions in their
        /// identifiers, for example MemorySorts for sorts (memory).
        /// </summary>
        [Description("sorts (memory)")]
        MemorySorts,

        [Description("sorts (disk)")]
        DiskSorts,

        [Description("sorts (rows)")]
        RowsSorts,
    }
}
