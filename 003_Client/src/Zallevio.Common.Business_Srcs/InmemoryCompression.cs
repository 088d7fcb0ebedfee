using System.ComponentModel;

namespace Zallevio.Common.Business
{
    public enum InmemoryCompression
    {
        [Description("")]
        Null,
        [Description("For DML")]
        ForDML,
        [Description("For Query Low")]
        ForQueryLow,
        [Description("For Query High")]
        ForQueryHigh,
        [Description("For Capacity Low")]
        ForCapacityLow,
        [Description("For Capacity High")]
        ForCapacityHigh,
        [Description("No MemCompress")]
        NoMemCompress,
    }
}
