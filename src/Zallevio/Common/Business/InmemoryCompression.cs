/*
 * Lists in-memory compression settings, each with a Description display text; Null's text is
 * empty.
 */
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
        [Description("For Query Low")] // MEMCOMPRESS FOR QUERY is FOR QUERY LOW
        Query,
        /// <summary>
        /// Each alias shares its target's number, so Default, DEFAULT, None and NONE are 0 like
        /// Null, while Query stays a separate value 7 even though its text matches ForQueryLow.
        /// </summary>
        Default = Null,
        DEFAULT = Null,
        None = Null,
        NONE = Null,
        NoCompression = NoMemCompress,
        DMLCompress = ForDML,
        QueryLow = ForQueryLow,
        QueryHigh = ForQueryHigh,
        Capacity = ForCapacityLow,
    }
}
