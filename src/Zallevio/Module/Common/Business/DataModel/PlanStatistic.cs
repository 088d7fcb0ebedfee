/*
 * Holds one set of execution-plan statistics as 29 long counters, each kept in a private field and
 * exposed through a property. Every setter goes through the WAF Model.SetProperty, so bound views
 * are told of changes under a name taken from PlanStatisticEx.PropertyName. A new instance does
 * not start at zeros; its values are read from EmbeddedBinaryReader. The class has no logic of its
 * own: callers fill it by setting properties and read it back the same way.
 */
using System;
using System.Waf.Foundation;
using PlanAnalysis;

namespace Zallevio.Module.Common.Business.DataModel
{
    /// <summary>
    /// [Serializable] lets formatters that honour the attribute write out the private fields below,
    /// so renaming or retyping a field changes what those streams contain.
    /// </summary>
    [Serializable]
    public class PlanStatistic : Model
    {

        /// <summary>
        /// Each field's starting value is fetched by EmbeddedBinaryReader.ReadInt32 at its own
        /// offset. The offsets run upward from 2844 in steps of 4, one slot per field in
        /// declaration order, and the result is stored as a long. These reads run again on every
        /// construction, before the constructor's empty body. A field that is added or reordered
        /// needs an offset matching the reader's data, not just its place in the class.
        /// </summary>
        private long FElapsedTime = EmbeddedBinaryReader.ReadInt32(2844);
        private long FResponseTime = EmbeddedBinaryReader.ReadInt32(2848);
        private long FLogicalReads = EmbeddedBinaryReader.ReadInt32(2852);
        private long FRowCount = EmbeddedBinaryReader.ReadInt32(2856);
        private long FCPUUsedByThisSession = EmbeddedBinaryReader.ReadInt32(2860);
        private long FConsistentGets = EmbeddedBinaryReader.ReadInt32(2864);
        private long FPhysicalReads = EmbeddedBinaryReader.ReadInt32(2868);
        private long FConsistentChanges = EmbeddedBinaryReader.ReadInt32(2872);
        private long FTableScanShortTables = EmbeddedBinaryReader.ReadInt32(2876);
        private long FTableScanLongTables = EmbeddedBinaryReader.ReadInt32(2880);
        private long FTablesScanRows = EmbeddedBinaryReader.ReadInt32(2884);
        private long FTablesScanBlocks = EmbeddedBinaryReader.ReadInt32(2888);
        private long FTableFetchByRowId = EmbeddedBinaryReader.ReadInt32(2892);
        private long FTableFetchContinue = EmbeddedBinaryReader.ReadInt32(2896);
        /// <summary>
        /// These six IMScanCUs fields keep "Memcompress" in their names, but five of the matching
        /// properties below drop it. When tracing one of them, match it by its setter rather than
        /// by its name.
        /// </summary>
        private long FIMScanCUsNoMemcompress = EmbeddedBinaryReader.ReadInt32(2900);
        private long FIMScanCUsMemcompressForDml = EmbeddedBinaryReader.ReadInt32(2904);
        private long FIMScanCUsMemcompressForQueryLow = EmbeddedBinaryReader.ReadInt32(2908);
        private long FIMScanCUsMemcompressForQueryHigh = EmbeddedBinaryReader.ReadInt32(2912);
        private long FIMScanCUsMemcompressForCapacityLow = EmbeddedBinaryReader.ReadInt32(2916);
        private long FIMScanCUsMemcompressForCapacityHigh = EmbeddedBinaryReader.ReadInt32(2920);
        private long FIMScanRows = EmbeddedBinaryReader.ReadInt32(2924);
        private long FIMScanRowsValid = EmbeddedBinaryReader.ReadInt32(2928);
        private long FIMScanCUsPruned = EmbeddedBinaryReader.ReadInt32(2932);
        private long FParseTimeCPU = EmbeddedBinaryReader.ReadInt32(2936);
        private long FParseTimeElapsed = EmbeddedBinaryReader.ReadInt32(2940);
        private long FMemorySorts = EmbeddedBinaryReader.ReadInt32(2944);
        private long FDiskSorts = EmbeddedBinaryReader.ReadInt32(2948);
        private long FRowsSorts = EmbeddedBinaryReader.ReadInt32(2952);
        /// <summary>
        /// This is the last slot, at offset 2956, so the 29 fields together cover offsets 2844
        /// through 2959.
        /// </summary>
        private long FDBTime = EmbeddedBinaryReader.ReadInt32(2956);

        /// <summary>
        /// The constructor adds nothing to the field initializers above, which have already run by
        /// the time its body is reached.
        /// </summary>
        public PlanStatistic()
        { }

        /// <summary>
        /// Each setter passes the field by ref to SetProperty, which stores the value and raises
        /// PropertyChanged only when it differs from the current one. Assigning the same number
        /// twice therefore produces at most one notification. The third argument supplies the name
        /// carried by the event.
        /// </summary>
        public long ElapsedTime { get { return FElapsedTime; } set { SetProperty(ref FElapsedTime, value, PlanStatisticEx.PropertyName.ElapsedTime); } }
        public long ResponseTime { get { return FResponseTime; } set { SetProperty(ref FResponseTime, value, PlanStatisticEx.PropertyName.ResponseTime); } }
        public long LogicalReads { get { return FLogicalReads; } set { SetProperty(ref FLogicalReads, value, PlanStatisticEx.PropertyName.LogicalReads); } }
        public long RowCount { get { return FRowCount; } set { SetProperty(ref FRowCount, value, PlanStatisticEx.PropertyName.RowCount); } }
        public long CPUUsedByThisSession { get { return FCPUUsedByThisSession; } set { SetProperty(ref FCPUUsedByThisSession, value, PlanStatisticEx.PropertyName.CPUUsedByThisSession); } }
        public long ConsistentGets { get { return FConsistentGets; } set { SetProperty(ref FConsistentGets, value, PlanStatisticEx.PropertyName.ConsistentGets); } }
        public long PhysicalReads { get { return FPhysicalReads; } set { SetProperty(ref FPhysicalReads, value, PlanStatisticEx.PropertyName.PhysicalReads); } }
        public long ConsistentChanges { get { return FConsistentChanges; } set { SetProperty(ref FConsistentChanges, value, PlanStatisticEx.PropertyName.ConsistentChanges); } }
        public long TableScanShortTables { get { return FTableScanShortTables; } set { SetProperty(ref FTableScanShortTables, value, PlanStatisticEx.PropertyName.TableScanShortTables); } }
        public long TableScanLongTables { get { return FTableScanLongTables; } set { SetProperty(ref FTableScanLongTables, value, PlanStatisticEx.PropertyName.TableScanLongTables); } }
        public long TablesScanRows { get { return FTablesScanRows; } set { SetProperty(ref FTablesScanRows, value, PlanStatisticEx.PropertyName.TablesScanRows); } }
        public long TablesScanBlocks { get { return FTablesScanBlocks; } set { SetProperty(ref FTablesScanBlocks, value, PlanStatisticEx.PropertyName.TablesScanBlocks); } }
        public long TableFetchByRowId { get { return FTableFetchByRowId; } set { SetProperty(ref FTableFetchByRowId, value, PlanStatisticEx.PropertyName.TableFetchByRowId); } }
        public long TableFetchContinue { get { return FTableFetchContinue; } set { SetProperty(ref FTableFetchContinue, value, PlanStatisticEx.PropertyName.TableFetchContinue); } }
        public long IMScanCUsNoMemcompress { get { return FIMScanCUsNoMemcompress; } set { SetProperty(ref FIMScanCUsNoMemcompress, value, PlanStatisticEx.PropertyName.IMScanCUsNoMemcompress); } }
        /// <summary>
        /// From here to IMScanCUsForCapacityHigh, the property names differ from their fields. The
        /// event name is the PlanStatisticEx.PropertyName constant, not the field or the property
        /// identifier itself.
        /// </summary>
        public long IMScanCUsForDml { get { return FIMScanCUsMemcompressForDml; } set { SetProperty(ref FIMScanCUsMemcompressForDml, value, PlanStatisticEx.PropertyName.IMScanCUsForDml); } }
        public long IMScanCUsForQueryLow { get { return FIMScanCUsMemcompressForQueryLow; } set { SetProperty(ref FIMScanCUsMemcompressForQueryLow, value, PlanStatisticEx.PropertyName.IMScanCUsForQueryLow); } }
        public long IMScanCUsForQueryHigh { get { return FIMScanCUsMemcompressForQueryHigh; } set { SetProperty(ref FIMScanCUsMemcompressForQueryHigh, value, PlanStatisticEx.PropertyName.IMScanCUsForQueryHigh); } }
        public long IMScanCUsForCapacityLow { get { return FIMScanCUsMemcompressForCapacityLow; } set { SetProperty(ref FIMScanCUsMemcompressForCapacityLow, value, PlanStatisticEx.PropertyName.IMScanCUsForCapacityLow); } }
        public long IMScanCUsForCapacityHigh { get { return FIMScanCUsMemcompressForCapacityHigh; } set { SetProperty(ref FIMScanCUsMemcompressForCapacityHigh, value, PlanStatisticEx.PropertyName.IMScanCUsForCapacityHigh); } }
        public long IMScanRows { get { return FIMScanRows; } set { SetProperty(ref FIMScanRows, value, PlanStatisticEx.PropertyName.IMScanRows); } }
        public long IMScanRowsValid { get { return FIMScanRowsValid; } set { SetProperty(ref FIMScanRowsValid, value, PlanStatisticEx.PropertyName.IMScanRowsValid); } }
        public long IMScanCUsPruned { get { return FIMScanCUsPruned; } set { SetProperty(ref FIMScanCUsPruned, value, PlanStatisticEx.PropertyName.IMScanCUsPruned); } }
        /// <summary>
        /// Like every counter here, ParseTimeCPU and ParseTimeElapsed are plain longs with no unit
        /// conversion, so they hold whatever the caller assigns.
        /// </summary>
        public long ParseTimeCPU { get { return FParseTimeCPU; } set { SetProperty(ref FParseTimeCPU, value, PlanStatisticEx.PropertyName.ParseTimeCPU); } }
        public long ParseTimeElapsed { get { return FParseTimeElapsed; } set { SetProperty(ref FParseTimeElapsed, value, PlanStatisticEx.PropertyName.ParseTimeElapsed); } }
        public long MemorySorts { get { return FMemorySorts; } set { SetProperty(ref FMemorySorts, value, PlanStatisticEx.PropertyName.MemorySorts); } }
        public long DiskSorts { get { return FDiskSorts; } set { SetProperty(ref FDiskSorts, value, PlanStatisticEx.PropertyName.DiskSorts); } }
        public long RowsSorts { get { return FRowsSorts; } set { SetProperty(ref FRowsSorts, value, PlanStatisticEx.PropertyName.RowsSorts); } }
        /// <summary>
        /// Nothing in this class relates DBTime to ElapsedTime or any other total, so any
        /// consistency between them depends on whoever fills the object.
        /// </summary>
        public long DBTime { get { return FDBTime; } set { SetProperty(ref FDBTime, value, PlanStatisticEx.PropertyName.DBTime); } }

    }
}
