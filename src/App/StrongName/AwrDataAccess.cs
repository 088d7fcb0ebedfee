namespace App.StrongName
{
    using System.Collections.Generic;
    using OracleDataAccess;
    using PlanAnalysis;
    using Zallevio.Connection.Oracle.Utils;
    using Zallevio.ConnectionManager.Interfaces;
    using Zallevio.Module.Common.Business.DataModel.SQLWorkload;

    /// <summary>
    /// The name the program's sessions give themselves in V$SQL.MODULE.
    /// </summary>
    internal static class SharedConstants
    {
        public static readonly string CONST_APPLICATION_MODULE = OracleSession2.ClientModuleName;
    }

    /// <summary>
    /// The shared-pool (V$SQL) queries of the Extract SQL dialog.
    /// </summary>
    internal static class AwrDataAccess
    {
        public static IEnumerable<SQLCommandType> GetAllCommandTypes(IConnectionDataModel aConnection)
        {
            return aConnection.GetSqlCommandTypes();
        }

        public static IEnumerable<string> GetAllModuleNames(IConnectionDataModel aConnection)
        {
            return ReadStrings(aConnection, "SELECT DISTINCT MODULE FROM V$SQL WHERE MODULE IS NOT NULL ORDER BY MODULE");
        }

        /// <summary>The statistics of V$SQL that the list can be ordered by (lower-case column names).</summary>
        public static IEnumerable<string> GetAllOrderByColumns(IConnectionDataModel aConnection)
        {
            return ReadStrings(aConnection, "SELECT LOWER(COLUMN_NAME) FROM ALL_TAB_COLUMNS WHERE OWNER = 'SYS' AND TABLE_NAME = 'V_$SQL' AND DATA_TYPE = 'NUMBER' ORDER BY COLUMN_ID");
        }

        public static IEnumerable<SQLStatistics_SGA> GetTopSQL_SGA(IConnectionDataModel aConnection, string aWhere, string aOrderBy, string aLimit)
        {
            string query = "SELECT * FROM V$SQL"
                + (string.IsNullOrEmpty(aWhere) ? "" : " WHERE " + aWhere)
                + (string.IsNullOrEmpty(aOrderBy) ? "" : " ORDER BY " + aOrderBy)
                + (string.IsNullOrEmpty(aLimit) ? "" : " " + aLimit);
            using (var session = new DatabaseSession(aConnection.Connection))
            using (var reader = session.ExecuteReader(query))
            {
                return reader.ToDotnetObjectList<SQLStatistics_SGA>();
            }
        }

        private static IEnumerable<string> ReadStrings(IConnectionDataModel aConnection, string aQuery)
        {
            var result = new List<string>();
            using (var session = new DatabaseSession(aConnection.Connection))
            using (var reader = session.ExecuteReader(aQuery))
            {
                while (reader.Read())
                {
                    result.Add(reader.GetString(0));
                }
            }
            return result;
        }
    }
}
