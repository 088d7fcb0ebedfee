/*
 * Queries the server's V$version view and returns the first run of digits in the first column of
 * its first row. For a banner such as 'Oracle Database 11g Release 11.2.0.1.0', the result is
 * '11'.
 */
using App.Protection;
using Zallevio.Connection.Oracle;
using System.Data;
using System.Text.RegularExpressions;

namespace Zallevio.ConnectionManager.Business {
    public static class ModuleDataHeper {
        /// <summary>取得資料庫版本號</summary>
        public static string GetDatabaseVersionString(ConnectionProfile aConnectionProfile) {
            // The query runner is disposed when the using block ends, even on error.
            using (OracleQueryRunner 資料庫介面 = new OracleQueryRunner(aConnectionProfile)) {
                string sSQL = "Select * From V$version";
                DataTable dataTable = 資料庫介面.GetDataSet(sSQL).Tables[0];
                string VersionString = dataTable.Rows[0][0].ToString();

                string pattern = @"\d+";
                return new Regex(pattern).Match(VersionString).Value;
            }
        }
    }
}
