/*
 * Enumerates database object kinds; most carry a StringValue text and a Description display name,
 * and the trailing names are aliases of earlier members. An alias shares its target's number, so
 * code comparing against InmemoryMain or Partition matches TablePartition too.
 */
using System;

namespace Zallevio.Common.Business
{
    public enum DBObjectType
    {
        Unknown,
        [StringValue("TABLE")]
        [System.ComponentModel.Description("Table")]
        Table,
        [StringValue("PARTITIONED TABLE")]
        [System.ComponentModel.Description("Partitioned Table")]
        PartitionedTable,
        [StringValue("TABLE PARTITION")]
        [System.ComponentModel.Description("Table Partition")]
        TablePartition,
        [StringValue("TABLE SUBPARTITION")]
        [System.ComponentModel.Description("Table SubPartition")]
        TableSubPartition,
        [StringValue("TEMPORARY TABLE")]
        [System.ComponentModel.Description("Temporary Table")]
        TemporaryTable,
        [StringValue("VIEW")]
        [System.ComponentModel.Description("View")]
        View,
        [StringValue("Index")]
        [System.ComponentModel.Description("Index")]
        Index,
        /// <summary>
        /// InMemoryTable, InmemoryMaterializeView, WithItem and SelectItem carry neither
        /// StringValue nor Description; MaterializeView and Synonym carry only StringValue.
        /// </summary>
        InMemoryTable,
        InmemoryMaterializeView,
        [StringValue("MATERIALIZED VIEW")]
        MaterializeView,
        [StringValue("SYNONYM")]
        Synonym,
        WithItem,
        SelectItem,
        // other names in use for the same kinds
        Undefined = Unknown,
        MaterializedView = MaterializeView,
        Partition = TablePartition,
        Subpartition = TableSubPartition,
        TABLE_PARTITION = TablePartition,
        TABLE_SUBPARTITION = TableSubPartition,
        InmemoryMain = TablePartition,
        InmemoryOption = TableSubPartition
    }
}
