/*
 * Lists in-memory duplicate settings with display texts; Default, None and NONE are aliases of
 * Null, whose description is empty.
 */
using System.ComponentModel;

namespace Zallevio.Common.Business
{
    public enum InmemoryDuplicate
    {        
        [Description("")]
        Null,
        [Description("Duplicate")]
        Duplicate,
        [Description("Duplicate All")]
        DuplicateAll,
        [Description("No Duplicate")]
        NoDuplicate,
        Default = Null,
        None = Null,
        NONE = Null
    }

}
