/*
 * Lists in-memory priority levels; Null, with empty text, and None are separate values, NONE
 * aliases None and Default aliases Null.
 */
using System.ComponentModel;

namespace Zallevio.Common.Business
{
    public enum InmemoryPriority
    {
        [Description("")]
        Null,
        [Description("None")]
        None,
        [Description("Low")]
        Low,
        [Description("Medium")]
        Medium,
        [Description("High")]
        High,
        [Description("Critical")]
        Critical,
        Default = Null,
        NONE = None,
    }
}
