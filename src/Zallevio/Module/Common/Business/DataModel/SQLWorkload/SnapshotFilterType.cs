/*
 * Chooses how snapshots are filtered; WithIn and WithInRange alias ByDate and ByDateRange.
 */
namespace Zallevio.Module.Common.Business.DataModel.SQLWorkload
{
    public enum SnapshotFilterType
    {
        ByDate = 0,

        ByDateRange = 1,

        All = 2,
        WithIn = ByDate,
        WithInRange = ByDateRange,
    }
}
