/*
 * Declares two nested data holders of DatabaseStatistics for one statement run. PlanRunResult
 * stores 27 long counters, each exposed through a get/set property tagged with a
 * System.ComponentModel Description string that reflection-based code can read. CaptureContainer
 * gathers what a capture needs (a session, the statement text, a cancellation source and two
 * callbacks) through its constructor. Neither type holds logic beyond storing and returning
 * values, and nothing here checks or limits them.
 */
using System.ComponentModel;
using System.Threading;

namespace PlanAnalysis
{
    public partial class DatabaseStatistics
    {
        private partial class PlanRunResult
        {
            /// <summary>
            /// Backing fields, all defaulting to 0. Each property below reads and writes exactly
            /// one of them, paired by declaration order rather than by name: RowCount uses cpuTime,
            /// TableScanShortTables uses physicalReads2, and ParseTimeCPU uses parseCalls. Check
            /// the accessor, not the field name, before renaming or reusing a field.
            /// </summary>
            private long cpuTime;
            private long logicalReads;
            private long cpuUsedByThisSession;
            private long consistentGets;
            private long physicalReads;
            private long consistentChanges;
            private long physicalReads2;
            private long blockChanges;
            private long consistentGets2;
            private long executeCount;
            private long sortCount;
            private long diskReads;
            private long bufferGets;
            private long imScanCUsForDml;
            private long imScanCUsForQueryLow;
            private long imScanCUsForQueryHigh;
            private long imScanCUsForCapacityLow;
            private long imScanCUsForCapacityHigh;
            private long imScanRows;
            private long imScanRowsValid;
            private long imScanCUsPruned;
            private long parseCalls;
            private long fetchCalls;
            private long cursorHits;
            private long commitCount;
            private long rollbackCount;
            private long dbTime;
            /// <summary>
            /// "ROW_COUNT" is the only Description whose text differs from its property name; every
            /// other tag repeats the name exactly. Code that maps by Description text therefore has
            /// to match this spelling.
            /// </summary>
            [Description("ROW_COUNT")]
            public long RowCount { get { return cpuTime; } set { cpuTime = value; } }

            [Description("LogicalReads")]
            public long LogicalReads { get { return logicalReads; } set { logicalReads = value; } }

            [Description("CPUUsedByThisSession")]
            public long CPUUsedByThisSession { get { return cpuUsedByThisSession; } set { cpuUsedByThisSession = value; } }

            [Description("ConsistentGets")]
            public long ConsistentGets { get { return consistentGets; } set { consistentGets = value; } }

            [Description("PhysicalReads")]
            public long PhysicalReads { get { return physicalReads; } set { physicalReads = value; } }

            [Description("ConsistentChanges")]
            public long ConsistentChanges { get { return consistentChanges; } set { consistentChanges = value; } }

            /// <summary>
            /// From here to MemorySorts, RowsSorts and the rest, the property and its field carry
            /// unrelated names, following the order-based pairing of the fields above.
            /// </summary>
            [Description("TableScanShortTables")]
            public long TableScanShortTables { get { return physicalReads2; } set { physicalReads2 = value; } }

            [Description("TableScanLongTables")]
            public long TableScanLongTables { get { return blockChanges; } set { blockChanges = value; } }

            [Description("TablesSanRows")]
            public long TablesSanRows { get { return consistentGets2; } set { consistentGets2 = value; } }

            [Description("TablesSanBlocks")]
            public long TablesSanBlocks { get { return executeCount; } set { executeCount = value; } }

            [Description("TableFetchByRowId")]
            public long TableFetchByRowId { get { return sortCount; } set { sortCount = value; } }

            [Description("TableFetchContinue")]
            public long TableFetchContinue { get { return diskReads; } set { diskReads = value; } }

            [Description("IMScanCUsNoMemcompress")]
            public long IMScanCUsNoMemcompress { get { return bufferGets; } set { bufferGets = value; } }

            [Description("IMScanCUsForDml")]
            public long IMScanCUsForDml { get { return imScanCUsForDml; } set { imScanCUsForDml = value; } }

            [Description("IMScanCUsForQueryLow")]
            public long IMScanCUsForQueryLow { get { return imScanCUsForQueryLow; } set { imScanCUsForQueryLow = value; } }

            [Description("IMScanCUsForQueryHigh")]
            public long IMScanCUsForQueryHigh { get { return imScanCUsForQueryHigh; } set { imScanCUsForQueryHigh = value; } }

            [Description("IMScanCUsForCapacityLow")]
            public long IMScanCUsForCapacityLow { get { return imScanCUsForCapacityLow; } set { imScanCUsForCapacityLow = value; } }

            [Description("IMScanCUsForCapacityHigh")]
            public long IMScanCUsForCapacityHigh { get { return imScanCUsForCapacityHigh; } set { imScanCUsForCapacityHigh = value; } }

            [Description("IMScanRows")]
            public long IMScanRows { get { return imScanRows; } set { imScanRows = value; } }

            [Description("IMScanRowsValid")]
            public long IMScanRowsValid { get { return imScanRowsValid; } set { imScanRowsValid = value; } }

            [Description("IMScanCUsPruned")]
            public long IMScanCUsPruned { get { return imScanCUsPruned; } set { imScanCUsPruned = value; } }

            /// <summary>
            /// The parse-time values are plain longs with no unit conversion, so whatever unit the
            /// writer uses is the unit a reader gets back.
            /// </summary>
            [Description("ParseTimeCPU")]
            public long ParseTimeCPU { get { return parseCalls; } set { parseCalls = value; } }

            [Description("ParseTimeElapsed")]
            public long ParseTimeElapsed { get { return fetchCalls; } set { fetchCalls = value; } }

            [Description("MemorySorts")]
            public long MemorySorts { get { return cursorHits; } set { cursorHits = value; } }

            [Description("DiskSorts")]
            public long DiskSorts { get { return commitCount; } set { commitCount = value; } }

            [Description("RowsSorts")]
            public long RowsSorts { get { return rollbackCount; } set { rollbackCount = value; } }

            /// <summary>
            /// DBTime is the last counter; its name, field and Description text agree.
            /// </summary>
            [Description("DBTime")]
            public long DBTime { get { return dbTime; } set { dbTime = value; } }
        }

        private partial class CaptureContainer
        {
            /// <summary>
            /// Stored exactly as passed; the constructor does not check for null, so a null
            /// callback stays null here.
            /// </summary>
            private StatisticsCallback source;

            private ErrorCallback sink;

            /// <summary>
            /// The container keeps a reference to the session and does not create or dispose it.
            /// </summary>
            private DatabaseSession session;

            private string statementText;

            /// <summary>
            /// Holds the CancellationTokenSource itself rather than a token, so the holder can
            /// request cancellation as well as observe it.
            /// </summary>
            private CancellationTokenSource cancellation;

            /// <summary>
            /// Only assigns the five arguments to fields, in a different order from the parameter
            /// list, which has no effect because none depends on another.
            /// </summary>
            public CaptureContainer(DatabaseSession session, string statementText, CancellationTokenSource cancellation, StatisticsCallback source, ErrorCallback sink)
            {
                this.session = session;
                this.statementText = statementText;
                this.source = source;
                this.sink = sink;
                this.cancellation = cancellation;
            }

            /// <summary>
            /// Static, so it is read once when CaptureContainer's type is initialized, before first
            /// use, and shared by all instances. The Int32 result is widened to long. If the read
            /// throws, the exception surfaces as a TypeInitializationException, and the type stays
            /// unusable for the rest of the process.
            /// </summary>
            private static long LookupValue = EmbeddedBinaryReader.ReadInt32(3716);
        }
    }
}
