/*
 * Describes one sort column as a name plus direction; the single-argument constructor defaults the
 * direction to DESC.
 */
using System;

namespace Zallevio.Module.Common.Domain.DataModel.ExtractSQL
{
    [Serializable]
    public class OrderColumn
    {
        public OrderColumn(string aColName, ColumnOrderType aOrderType)
        {
            ColumnName = aColName;
            OrderType = aOrderType;
        }

        public OrderColumn(string aColName)
            : this(aColName, ColumnOrderType.DESC) { }

        public string ColumnName
        {
            get;
            set;
        }

        public ColumnOrderType OrderType
        {
            get;
            set;
        }

        public override string ToString()
        {
            // The enum member's name forms the direction, so a column "CPU" with
            // ColumnOrderType.DESC gives "CPU DESC".
            return string.Format("{0} {1}", this.ColumnName, this.OrderType);
        }
    }
}
