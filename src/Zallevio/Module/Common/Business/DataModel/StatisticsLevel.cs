/*
 * Two levels with explicit values; All is 0 and is therefore the default.
 */
namespace Zallevio.Module.Common.Business.DataModel
{
    public enum StatisticsLevel
    {
        All = 0,

        Typical = 1,
    }
}
