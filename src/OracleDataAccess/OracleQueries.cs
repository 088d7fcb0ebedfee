namespace OracleDataAccess
{
    /// <summary>The SQL plan baselines of the database (DBA_SQL_PLAN_BASELINES, DBMS_XPLAN).</summary>
    internal static class OracleQueries
    {
        public const string BASELINE_GET =
            "SELECT SIGNATURE, SQL_HANDLE, SQL_TEXT, PLAN_NAME, CREATOR, ORIGIN, PARSING_SCHEMA_NAME, DESCRIPTION, VERSION, " +
            "CREATED, LAST_MODIFIED, LAST_EXECUTED, LAST_VERIFIED, ENABLED, ACCEPTED, FIXED, AUTOPURGE, ADAPTIVE, OPTIMIZER_COST, " +
            "MODULE, ACTION, EXECUTIONS, ELAPSED_TIME, CPU_TIME, BUFFER_GETS, DISK_READS, DIRECT_WRITES, ROWS_PROCESSED, FETCHES, " +
            "END_OF_FETCH_COUNT FROM DBA_SQL_PLAN_BASELINES ORDER BY SQL_HANDLE, PLAN_NAME";

        /// <summary>{0}: output column name, {1}: SQL handle, {2}: plan name (quotes doubled).</summary>
        public const string BASELINE_PLAN_GET_WITH_PLANNAME_SQLHANDLE_PLANTABLE =
            "SELECT PLAN_TABLE_OUTPUT AS {0} FROM TABLE(DBMS_XPLAN.DISPLAY_SQL_PLAN_BASELINE('{1}', '{2}'))";

        /// <summary>Drops one plan of a baseline; :ret gets the number of plans dropped.</summary>
        public const string BASELINE_DROP =
            "BEGIN :ret := DBMS_SPM.DROP_SQL_PLAN_BASELINE(sql_handle => NULL, plan_name => :plan_name); END;";
    }

    internal static class BaselineColumnNames
    {
        public const string PLANTABLE_OUTPUT = "PLAN_TABLE_OUTPUT";
    }

    /// <summary>The initialization parameters of the instance (V$PARAMETER).</summary>
    internal static class ParameterQueries
    {
        public const string PARAMETER_GET =
            "SELECT NUM, NAME, VALUE, DISPLAY_VALUE, ISDEFAULT, ISSES_MODIFIABLE, ISSYS_MODIFIABLE, ISINSTANCE_MODIFIABLE, " +
            "ISMODIFIED, ISADJUSTED, ISDEPRECATED, ISBASIC, DESCRIPTION, UPDATE_COMMENT, HASH FROM V$PARAMETER";

        /// <summary>{0}: the bind variables of the parameter numbers, comma separated.</summary>
        public const string PARAMETER_GET_BY_NAMES = " WHERE NUM IN ({0})";

        public const string GET_PLAN_RETENTION =
            "SELECT PARAMETER_VALUE FROM DBA_SQL_MANAGEMENT_CONFIG WHERE PARAMETER_NAME = 'PLAN_RETENTION_WEEKS'";

        /// <summary>{0}: parameter name, {1}: value as SQL text.</summary>
        public const string PARAMETER_UPDATE = "ALTER SYSTEM SET {0} = {1}";
    }

    /// <summary>The columns of a table with their statistics (ALL_TAB_COLUMNS).</summary>
    internal static class TableInfoQueries
    {
        public const string TABLE_COLUMN_INFO_TAKE =
            "SELECT OWNER, TABLE_NAME, COLUMN_NAME, DATA_TYPE, DATA_TYPE_MOD, DATA_TYPE_OWNER, DATA_LENGTH, DATA_PRECISION, " +
            "DATA_SCALE, NULLABLE, COLUMN_ID, DEFAULT_LENGTH, NUM_DISTINCT, DENSITY, NUM_NULLS, NUM_BUCKETS, " +
            "LAST_ANALYZED, SAMPLE_SIZE, CHARACTER_SET_NAME, CHAR_COL_DECL_LENGTH, GLOBAL_STATS, USER_STATS, AVG_COL_LEN, CHAR_LENGTH " +
            "FROM ALL_TAB_COLUMNS WHERE OWNER = :" + TableInfoColumnNames.FTABLE_OWNER_NAME + " AND TABLE_NAME = :" + TableInfoColumnNames.FTABLE_NAME_NAME +
            " ORDER BY COLUMN_ID";
    }

    internal static class TableInfoColumnNames
    {
        public const string FTABLE_OWNER_NAME = "aOwner";
        public const string FTABLE_NAME_NAME = "aTableName";
    }
}
