/*
 * Selects the workload source; StatspackSGA is another name for SGA.
 */
namespace Zallevio.Module.Common.Business.DataModel.SQLWorkload
{
    public enum SQLWorkloadFetchTypes
    {
        None,

        SGA,

        AWR,
        StatspackSGA = SGA,
    }
}
