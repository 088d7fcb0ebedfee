/*
 * Fetches the column descriptions of one table, selected by owner and name, and maps the result
 * rows to TableColumnModel objects through a reader extension.
 */
using Zallevio.Connection.Oracle;

using Oracle.ManagedDataAccess.Client;

using System.ComponentModel.Composition;

using Zallevio.DatabaseFeatureWrapper.Oracle.Models;
using System.Collections.Generic;
using Zallevio.Connection.Oracle.Utils;
using Zallevio.DatabaseFeatureWrapper.Oracle.Interfaces;

namespace OracleDataAccess
{
    [Export(typeof(ITableInfoFetchWrapper))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    class TableInfoFetcher : ITableInfoFetchWrapper
    {
        public IList<TableColumnModel> GetTableColumnInfos(ConnectionProfile aProfile, string aTableOwner, string aTableName)
        {
            IList<TableColumnModel> _returnValue = new List<TableColumnModel>();
            using (OracleSession2 _dbHelper = new OracleSession2(aProfile))
            {
                // Owner and table name go in as bind parameters rather than text pasted into the
                // SQL. Their names come from TableInfoColumnNames and must match the placeholders
                // in the query.
                OracleParameter aOwnerParam = new OracleParameter(TableInfoColumnNames.FTABLE_OWNER_NAME, aTableOwner);
                OracleParameter aTableNameParam = new OracleParameter(TableInfoColumnNames.FTABLE_NAME_NAME, aTableName);
                using (OracleDataReader dr = _dbHelper.ExecuteReader(TableInfoQueries.TABLE_COLUMN_INFO_TAKE, new OracleParameter[] { aOwnerParam, aTableNameParam }))
                {
                    // Replaces the empty list created above with the mapped result, which is built
                    // while the reader and session are still open.
                    _returnValue = dr.ToDotnetObjectList<TableColumnModel>();
                }
            }
            // The list created at the start is returned as is if the reader yields no mapping.
            return _returnValue;
        }
    }
}
