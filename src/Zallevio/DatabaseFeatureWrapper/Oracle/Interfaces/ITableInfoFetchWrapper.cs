using System.Data.Common;

using Zallevio.Connection.Oracle;
using Zallevio.DatabaseFeatureWrapper.Oracle.Models;

using System.Collections.Generic;

namespace Zallevio.DatabaseFeatureWrapper.Oracle.Interfaces
{
    /// <summary>
    /// TOP-6982: T-SQLDEV : Table Info - Html Script
    /// The interface to manage Table Info Fetch Wrapper.
    /// </summary>
    public interface ITableInfoFetchWrapper
    {
        /// <summary>
        /// Get columns information of the table
        /// </summary>
        /// <param name="aProfile">Connection profile.</param>
        /// <param name="aTableOwner">Table Owner name.</param>
        /// <param name="aTableName">Table name.</param>
        /// <returns>Columns information of the table.</returns>
        IList<TableColumnModel> GetTableColumnInfos(ConnectionProfile aProfile, string aTableOwner, string aTableName);
    }
}
