using System;

namespace Zallevio.Module.Common.Domain.DataModel.ExtractSQL
{
    /// <summary>
    /// A period of AWR snapshots offered in the snapshot control's period list.
    /// </summary>
    public class SnapshotListViewItem
    {
        public DateTime BeginInterval { get; set; }

        public DateTime EndInterval { get; set; }
    }
}
