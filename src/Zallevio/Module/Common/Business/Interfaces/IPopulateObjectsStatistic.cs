/*
 * Exposes, through getters only, one segment's populate record: the script, the segment size
 * beside the populated size, the status, two flags, the in-memory priority, distribute, duplicate
 * and compression settings, and an error message.
 */
namespace Zallevio.Module.Common.Business.Interfaces
{
    public interface IPopulateObjectsStatistic {
        string Script { get; }
        Module.Common.Business.DataModel.BaseSegment Segment { get; }
        long SegmentSize { get; }
        long PopulatedSize { get; }
        DataModel.PopulateStatus Status { get; }
        bool IsPopulateData { get; }
        bool UseIMOptionsAsFilterWhenCheckIMStatus { get; }
        Zallevio.Common.Business.InmemoryPriority Priority { get; }
        Zallevio.Common.Business.InmemoryDistribute Distribute { get; }
        Zallevio.Common.Business.InmemoryDuplicate Duplicate { get; }
        Zallevio.Common.Business.InmemoryCompression Compression { get; }
        string ErrMessage { get; }
    }

}
