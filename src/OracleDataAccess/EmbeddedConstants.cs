using System.Collections.Generic;

namespace OracleDataAccess
{
    /// <summary>
    /// The strings of this part, by the offsets its code reads them at: property names raised by the models
    /// and the SQL of the helper calls.
    /// </summary>
    internal static class EmbeddedStringReader
    {
        private static readonly Dictionary<int, string> Strings = new Dictionary<int, string>
        {
            // BaselineModel property names
            { 74, "SIGNATURE" }, { 93, "SQL_HANDLE" }, { 114, "SQL_TEXT" }, { 131, "PLAN_NAME" }, { 150, "CREATOR" },
            { 165, "ORIGIN" }, { 178, "PARSING_SCHEMA_NAME" }, { 217, "DESCRIPTION" }, { 240, "VERSION" }, { 255, "CREATED" },
            { 270, "LAST_MODIFIED" }, { 297, "LAST_EXECUTED" }, { 324, "LAST_VERIFIED" }, { 351, "ENABLED" }, { 373, "ACCEPTED" },
            { 390, "FIXED" }, { 401, "AUTOPURGE" }, { 420, "ADAPTIVE" }, { 437, "OPTIMIZER_COST" }, { 466, "MODULE" },
            { 479, "ACTION" }, { 492, "EXECUTIONS" }, { 513, "ELAPSED_TIME" }, { 538, "CPU_TIME" }, { 555, "BUFFER_GETS" },
            { 578, "DISK_READS" }, { 599, "DIRECT_WRITES" }, { 626, "ROWS_PROCESSED" }, { 655, "FETCHES" },
            { 670, "END_OF_FETCH_COUNT" }, { 6042, "PANRSING_SCHEMA_NAME" },
            // BaselineModel.Key: SQL handle and plan name
            { 6083, "{0}.{1}" },
            // OracleHelper: module name and schema set as the session's module and action
            { 2530, "BEGIN DBMS_APPLICATION_INFO.SET_MODULE('{0}', '{1}'); END;" },
            { 4732, "ownname" },
            { 4747, "tabname" },
            { 4774, "BEGIN DBMS_STATS.GATHER_TABLE_STATS(:ownname, :tabname); END;" },
            { 5974, "BEGIN {0}; END;" },
            { 6011, "BEGIN EXECUTE IMMEDIATE '{0}'; END;" },
        };

        public static string ReadInternedString(int offset)
        {
            return string.Intern(Strings[offset]);
        }
    }

    internal static class EmbeddedDataReader
    {
        private static readonly Dictionary<int, int> Values = new Dictionary<int, int>
        {
            { 80, 0 },    // TestConnection: false until the command ran
            { 84, 1 },    // true
            { 88, 0 },    // LogSeverity.Error
            { 92, 126 },  // OracleDbType.Varchar2
            { 96, 1 },    // ParameterDirection.Input
            { 100, 126 }, // OracleDbType.Varchar2
            { 104, 1 },   // ParameterDirection.Input
        };

        public static int ReadInt32(int offset)
        {
            return Values[offset];
        }
    }
}
