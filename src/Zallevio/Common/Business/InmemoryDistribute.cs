/*
 * Lists in-memory distribution settings with Description display texts; AUTO and AutoDistribute
 * equal Auto, and ByRowid equals ByRowIdRange.
 */
using System;
using System.ComponentModel;

namespace Zallevio.Common.Business
{
    public enum InmemoryDistribute
    {
        [Description("")]
        Null,
        [Description("Auto")]
        Auto,
        [Description("By ROWID Range")]
        ByRowIdRange,
        [Description("By Partition")]
        ByPartition,
        [Description("By Subpartition")]
        BySubpartition,
        Default = Null,
        None = Null,
        AUTO = Auto,
        AutoDistribute = Auto,
        ByRowid = ByRowIdRange,
    }

}
