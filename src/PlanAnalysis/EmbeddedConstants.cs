using System.Collections.Generic;

namespace PlanAnalysis
{
    /// <summary>
    /// The strings of the common business, by the offsets its code reads them at: the SQL it runs against
    /// Oracle's dictionary, the test-run PL/SQL templates, hint and DDL formats, regular expressions, names.
    /// </summary>
    internal static class ResourceStrings
    {
        private static readonly Dictionary<int, string> Strings = new Dictionary<int, string>
        {
            // names, lists, quoting
            { 1008, "'" }, { 9424, "''" },
            { 1087, "VALUE" },
            { 5460, "{0}.{1}" },
            { 13106, "," },
            { 45939, "'{0}'" },
            { 44035, "{0}{1}" }, { 44048, "Query Block " },

            // HintFormatter: in-memory DDL
            { 7534, "{0}" }, { 7541, "{1}" },
            { 7579, "INMEMORY" },
            { 7600, " " },
            { 7603, "priority" },
            { 7626, @"\w" },
            { 7642, "objectName" }, { 7663, "subObjName" },
            { 7835, "ALTER TABLE {0} INMEMORY {1}" },
            { 7892, "ALTER TABLE {0} MODIFY PARTITION {1} INMEMORY {2}" },
            { 7991, "ALTER TABLE {0} MODIFY SUBPARTITION {1} INMEMORY {2}" },
            { 8096, "ALTER TABLE {0} NO INMEMORY" },
            { 8151, "ALTER TABLE {0} MODIFY PARTITION {1} NO INMEMORY" },
            { 8248, "ALTER TABLE {0} MODIFY SUBPARTITION {1} NO INMEMORY" },
            { 8351, "MEMCOMPRESS {0}" },
            { 8382, "PRIORITY {0}" },
            { 8407, "DISTRIBUTE {0}" },
            { 8436, "INMEMORY" },
            { 8453, @"PRIORITY\s+(?<priority>NONE|LOW|MEDIUM|HIGH|CRITICAL)" },
            { 8534, @"ALTER\s+TABLE\s+{0}\s+INMEMORY" },
            { 8595, @"ALTER\s+TABLE\s+{0}\s+MODIFY\s+PARTITION\s+{1}\s+INMEMORY" },
            { 8710, @"ALTER\s+TABLE\s+{0}\s+MODIFY\s+SUBPARTITION\s+{1}\s+INMEMORY" },
            { 8831, @"ALTER\s+MATERIALIZED\s+VIEW\s+{0}\s+INMEMORY" },
            { 8920, @"ALTER\s+TABLE\s+{0}\s+NO\s+INMEMORY" },
            { 8991, @"ALTER\s+TABLE\s+{0}\s+MODIFY\s+PARTITION\s+{1}\s+NO\s+INMEMORY" },
            { 9116, @"ALTER\s+TABLE\s+{0}\s+MODIFY\s+SUBPARTITION\s+{1}\s+NO\s+INMEMORY" },
            { 9248, @"ALTER\s+MATERIALIZED\s+VIEW\s+{0}\s+NO\s+INMEMORY" },
            { 9347, "|" },
            { 9350, @"[\w.$#""]+" },
            { 9365, "(?<objectName>" },
            { 9394, ")" },
            { 9397, "(?<subObjName>" },

            // WorkloadQueries: SGA / AWR workload
            { 25146, "Zallevio SQL Tuning" },
            { 13109, "SELECT /* {0} */ COMMAND_TYPE, COMMAND_NAME FROM V$SQLCOMMAND WHERE COMMAND_NAME IN ({1})" },
            { 13172, "SELECT USERNAME FROM ALL_USERS WHERE USERNAME NOT IN ({0}) ORDER BY USERNAME" },
            { 13380, "SELECT TABLE_NAME FROM USER_TABLES ORDER BY TABLE_NAME" },
            { 15134, "SELECT s.*, c.COMMAND_NAME FROM V$SQL s JOIN V$SQLCOMMAND c ON c.COMMAND_TYPE = s.COMMAND_TYPE WHERE 1 = 1" },
            { 19892, " AND {0}" },
            { 19909, " ORDER BY {0}" },
            { 19936, " FETCH FIRST {0} ROWS ONLY" },
            { 19989, "snapshotIds" }, // the statistic the snapshots are read for
            { 20008, "st.STAT_NAME = '{0}'" },
            { 20043, " AND {0}" },
            { 20062, "SELECT sn.SNAP_ID, sn.DBID, sn.INSTANCE_NUMBER, st.STAT_ID, st.STAT_NAME, st.VALUE, " +
                     "st.VALUE - LAG(st.VALUE) OVER (PARTITION BY sn.DBID, sn.INSTANCE_NUMBER ORDER BY sn.SNAP_ID) AS DELTA_VALUE, " +
                     "sn.STARTUP_TIME, sn.BEGIN_INTERVAL_TIME, sn.END_INTERVAL_TIME, sn.SNAP_LEVEL FROM DBA_HIST_SNAPSHOT sn " +
                     "JOIN DBA_HIST_SYSSTAT st ON st.DBID = sn.DBID AND st.INSTANCE_NUMBER = sn.INSTANCE_NUMBER AND st.SNAP_ID = sn.SNAP_ID " +
                     "WHERE {0} ORDER BY sn.SNAP_ID" },
            { 21224, "BEGIN_INTERVAL_TIME >= TO_TIMESTAMP('{0}', 'YYYY-MM-DD HH24:MI:SS')" },
            { 21610, "yyyy-MM-dd HH:mm:ss" },
            { 21631, "BEGIN_INTERVAL_TIME >= TO_TIMESTAMP('{0}', 'YYYY-MM-DD HH24:MI:SS') AND END_INTERVAL_TIME <= TO_TIMESTAMP('{1}', 'YYYY-MM-DD HH24:MI:SS')" },
            { 22141, "CPU used by this session" },
            { 22190, "DB time" },
            { 22205, "physical read total bytes" },
            { 22256, "physical reads" },
            { 22285, "physical read bytes" },
            { 22324, "physical write total bytes" },
            { 22377, "physical writes" },
            { 22408, "physical write bytes" },
            { 22449, "SELECT DBID, STAT_ID, STAT_NAME FROM DBA_HIST_STAT_NAME WHERE STAT_NAME IN ({0}) ORDER BY STAT_NAME" },
            { 22677, " WHERE (" },
            { 22692, "SELECT s.SQL_ID, t.SQL_TEXT, s.PARSING_SCHEMA_NAME, c.COMMAND_NAME, SUM(s.EXECUTIONS_DELTA) EXECUTIONS_DELTA, " +
                     "SUM(s.ELAPSED_TIME_DELTA) ELAPSED_TIME_DELTA, SUM(s.PHYSICAL_READ_BYTES_DELTA) PHYSICAL_READ_BYTES_DELTA, " +
                     "SUM(s.PHYSICAL_WRITE_BYTES_DELTA) PHYSICAL_WRITE_BYTES_DELTA FROM DBA_HIST_SQLSTAT s " +
                     "JOIN DBA_HIST_SQLTEXT t ON t.DBID = s.DBID AND t.SQL_ID = s.SQL_ID " +
                     "JOIN V$SQLCOMMAND c ON c.COMMAND_TYPE = t.COMMAND_TYPE{0} " +
                     "GROUP BY s.SQL_ID, t.SQL_TEXT, s.PARSING_SCHEMA_NAME, c.COMMAND_NAME" },
            { 24808, "SELECT * FROM ({0}) WHERE COMMAND_NAME IN ({1})" },
            { 24867, " OR " },
            { 24876, "(s.SNAP_ID BETWEEN {0} AND {1})" },
            { 24931, ") AND (" },
            { 24942, "s.PARSING_SCHEMA_NAME NOT IN ({0})" },
            { 25007, "s.PARSING_SCHEMA_NAME NOT IN ({0})" },
            { 25040, "s.EXECUTIONS_DELTA > 0)" },
            { 25081, "The segment of {0}.{1} was not found." },

            // DatabaseStatistics: session settings of a test run
            { 9556, "aName" },
            { 25318, "timed_statistics" },
            { 25351, "SELECT VALUE FROM V$PARAMETER WHERE NAME = :aName" },
            { 25464, "TRUE" },
            { 25554, "FALSE" },
            { 25473, "ALTER SESSION SET TIMED_STATISTICS = {0}" },
            { 25565, "ALTER SESSION SET STATISTICS_LEVEL = TYPICAL" },
            { 25646, "ALTER SESSION SET STATISTICS_LEVEL = ALL" },

            // DatabaseStatistics: the columns a query returns ({0}.{1} = test-run schema and work table)
            { 43616, "TOSSKACOLUMNDESC" },
            { 43655, "USER" },
            { 25816, "CREATE GLOBAL TEMPORARY TABLE {0}.{1} (COL_TYPE NUMBER, COL_MAX_LEN NUMBER, COL_NAME VARCHAR2(128), " +
                     "COL_NAME_LEN NUMBER, COL_SCHEMA_NAME VARCHAR2(128), COL_SCHEMA_NAME_LEN NUMBER, COL_PRECISION NUMBER, " +
                     "COL_SCALE NUMBER, COL_CHARSETID NUMBER, COL_CHARSETFORM NUMBER, COL_TYPE_NAME VARCHAR2(128), " +
                     "COL_TYPE_NAME_LEN NUMBER, COL_ORDER NUMBER) ON COMMIT PRESERVE ROWS" },
            { 26786, "DECLARE\n  v_cursor INTEGER := DBMS_SQL.OPEN_CURSOR;\n  v_count INTEGER;\n  v_desc DBMS_SQL.DESC_TAB3;\nBEGIN\n" +
                     "  DBMS_SQL.PARSE(v_cursor, q'[{0}]', DBMS_SQL.NATIVE);\n  DBMS_SQL.DESCRIBE_COLUMNS3(v_cursor, v_count, v_desc);\n" +
                     "  FOR i IN 1 .. v_count LOOP\n    INSERT INTO {1}.{2} VALUES (v_desc(i).col_type, v_desc(i).col_max_len, v_desc(i).col_name, " +
                     "v_desc(i).col_name_len, v_desc(i).col_schema_name, v_desc(i).col_schema_name_len, v_desc(i).col_precision, " +
                     "v_desc(i).col_scale, v_desc(i).col_charsetid, v_desc(i).col_charsetform, v_desc(i).col_type_name, " +
                     "v_desc(i).col_type_name_len, i);\n  END LOOP;\n  DBMS_SQL.CLOSE_CURSOR(v_cursor);\nEND;" },
            { 28900, "SELECT COL_TYPE, COL_MAX_LEN, NVL(COL_NAME, ' '), COL_NAME_LEN, NVL(COL_SCHEMA_NAME, ' '), COL_SCHEMA_NAME_LEN, " +
                     "COL_PRECISION, COL_SCALE, COL_CHARSETID, COL_CHARSETFORM, NVL(COL_TYPE_NAME, ' '), COL_TYPE_NAME_LEN FROM {0}.{1} ORDER BY COL_ORDER" },

            // DatabaseStatistics: DBMS_SQL column types and bind variables as PL/SQL declarations
            { 29456, "NVARCHAR2({0})" }, { 29485, "VARCHAR2({0})" },
            { 29512, "NUMBER" }, { 29525, "FLOAT({0})" }, { 29546, "INTEGER" }, { 29561, "NUMBER({0},{1})" },
            { 29592, "LONG" }, { 29601, "ROWID" }, { 29612, "DATE" },
            { 29621, "RAW({0})" }, { 29638, "LONG RAW" },
            { 29655, "NCHAR({0})" }, { 29676, "CHAR({0})" },
            { 29695, "BINARY_FLOAT" }, { 29720, "BINARY_DOUBLE" },
            { 29747, "NCLOB" }, { 29758, "CLOB" }, { 29767, "BLOB" }, { 29776, "BFILE" },
            { 29787, "TIMESTAMP" }, { 29806, "TIMESTAMP WITH TIME ZONE" },
            { 29855, "INTERVAL YEAR TO MONTH" }, { 29900, "INTERVAL DAY TO SECOND" },
            { 29945, "UROWID" }, { 29958, "TIMESTAMP WITH LOCAL TIME ZONE" },
            { 30019, "The data type is not supported." },
            { 30080, ", C{0} {1}" },
            { 30101, "  V{0} {1};\n" },
            { 30122, "  V{0} := {1};\n" },
            { 30149, "  V{0} := '{1}';\n" },
            { 30180, "  V{0} := {1}; -- {2}\n" },
            { 30241, "(" },
            { 30244, "The type has no size." },
            { 30291, "v_row.C{0}" },
            { 30300, "v_row.C{0}, " },
            { 30311, "V{0}" },
            { 25782, "  TYPE t_row IS RECORD (C0 NUMBER{0});\n  v_row t_row;\n{1}" },

            // DatabaseStatistics: the test-run block; the 30 outputs are bound in the order CaptureStats adds them
            { 38943, "DECLARE\n{0}\n" },
            { 40903, "DECLARE\n{0}\n" },
            { 30320, "  TYPE t_stat IS TABLE OF NUMBER INDEX BY VARCHAR2(64);\n  v_begin t_stat;\n  v_end t_stat;\n" +
                     "  v_start NUMBER;\n  v_first NUMBER;\n  v_stop NUMBER;\n  v_rows NUMBER := 0;\n  v_sql_id VARCHAR2(13);\n" +
                     "  PROCEDURE read_stats(p_stats IN OUT t_stat) IS\n  BEGIN\n" +
                     "    FOR r IN (SELECT n.NAME, s.VALUE FROM V$MYSTAT s JOIN V$STATNAME n ON n.STATISTIC# = s.STATISTIC#) LOOP\n" +
                     "      p_stats(r.NAME) := r.VALUE;\n    END LOOP;\n  END;\n" +
                     "  FUNCTION delta(p_name VARCHAR2) RETURN NUMBER IS\n  BEGIN\n" +
                     "    IF v_begin.EXISTS(p_name) AND v_end.EXISTS(p_name) THEN\n      RETURN v_end(p_name) - v_begin(p_name);\n    END IF;\n" +
                     "    RETURN NULL;\n  END;\n" },
            { 39050, "BEGIN\n{1}\n" },
            { 41071, "  CURSOR c_run IS {1};\nBEGIN\n{2}\n" },
            // the cursor variable of the dynamic form is declared in an inner block: no variable may follow the procedures above
            { 42379, "BEGIN\n{1}\nDECLARE\n  c_run SYS_REFCURSOR;\nBEGIN\n" },
            { 30872, ";" },
            { 32769, "\n" },
            { 32644, "  read_stats(v_begin);\n  v_start := DBMS_UTILITY.GET_TIME" },
            { 32774, "  v_stop := DBMS_UTILITY.GET_TIME;\n  SELECT PREV_SQL_ID INTO v_sql_id FROM V$SESSION WHERE SID = SYS_CONTEXT('USERENV', 'SID');\n  read_stats(v_end)" },
            { 39077, "  FOR r IN ({2}) LOOP\n    v_rows := v_rows + 1;\n    IF v_rows = 1 THEN v_first := DBMS_UTILITY.GET_TIME; END IF;\n  END LOOP;\n" },
            { 39967, "  EXECUTE IMMEDIATE q'[{2}]'{3};\n  v_rows := SQL%ROWCOUNT;\n  v_first := DBMS_UTILITY.GET_TIME;\n" },
            { 41146, "  OPEN c_run;\n  LOOP\n    FETCH c_run INTO {3};\n    EXIT WHEN c_run%NOTFOUND;\n    v_rows := v_rows + 1;\n" +
                     "    IF v_rows = 1 THEN v_first := DBMS_UTILITY.GET_TIME; END IF;\n  END LOOP;\n  CLOSE c_run;\n" },
            { 42452, "  OPEN c_run FOR q'[{2}]'{3};\n  LOOP\n    FETCH c_run INTO {4};\n    EXIT WHEN c_run%NOTFOUND;\n    v_rows := v_rows + 1;\n" +
                     "    IF v_rows = 1 THEN v_first := DBMS_UTILITY.GET_TIME; END IF;\n  END LOOP;\n  CLOSE c_run;\nEND;\n" },
            { 32897, "  :ResponseTime := NVL(v_first, v_stop) - v_start;\n  :ElapsedTime := v_stop - v_start;\n  :RowCount := v_rows;\n  :SQLID := v_sql_id;\n" +
                     "  :LogicalReads := delta('session logical reads');\n  :CPUUsedByThisSession := delta('CPU used by this session');\n" +
                     "  :ConsistentGets := delta('consistent gets');\n  :PhysicalReads := delta('physical reads');\n" +
                     "  :ConsistentChanges := delta('consistent changes');\n  :TableScanShortTables := delta('table scans (short tables)');\n" +
                     "  :TableScanLongTables := delta('table scans (long tables)');\n  :TablesSanRows := delta('table scan rows gotten');\n" +
                     "  :TablesSanBlocks := delta('table scan blocks gotten');\n  :TableFetchByRowId := delta('table fetch by rowid');\n" +
                     "  :TableFetchContinue := delta('table fetch continued row');\n  :IMScanCUsNoMemcompress := delta('IM scan CUs no memcompress');\n" +
                     "  :IMScanCUsForDml := delta('IM scan CUs memcompress for dml');\n  :IMScanCUsForQueryLow := delta('IM scan CUs memcompress for query low');\n" +
                     "  :IMScanCUsForQueryHigh := delta('IM scan CUs memcompress for query high');\n" +
                     "  :IMScanCUsForCapacityLow := delta('IM scan CUs memcompress for capacity low');\n" +
                     "  :IMScanCUsForCapacityHigh := delta('IM scan CUs memcompress for capacity high');\n  :IMScanRows := delta('IM scan rows');\n" +
                     "  :IMScanRowsValid := delta('IM scan rows valid');\n  :IMScanCUsPruned := delta('IM scan CUs pruned');\n" +
                     "  :ParseTimeCPU := delta('parse time cpu');\n  :ParseTimeElapsed := delta('parse time elapsed');\n" +
                     "  :MemorySorts := delta('sorts (memory)');\n  :DiskSorts := delta('sorts (disk)');\n  :RowsSorts := delta('sorts (rows)');\n" +
                     "  :DBTime := delta('DB time');\n" },
            { 39813, "END;" },
            { 40751, "END;" },
            { 42284, "END;" },
        };

        public static string DecodeString(int offset)
        {
            return Strings[offset];
        }
    }

    /// <summary>The numbers of the common business, by offset: loop bounds, enum values, flags.</summary>
    internal static class EmbeddedBinaryReader
    {
        private static readonly Dictionary<int, int> Values = new Dictionary<int, int>
        {
            { 1324, ',' },   // HintFormatter.HINT_SEPARATOR
            { 1328, '"' },   // HintFormatter.QUOTE
            { 1332, ';' },   // HintFormatter.ListSeparator (ends each statement of a plan script)
            { 1400, 6 },     // DBObjectType.View: its base objects are walked
            { 3112, 0 },     // DBObjectType.Unknown: objects of a known type are kept
            { 1808, 1 },     // workload progress per statement
            { 2444, 0 },     // DBObject.GetHashCode
            { 2448, 0 },     // DBObject.Equals(null)
            { 3716, 10 },    // centiseconds to milliseconds

            // CheckRecordExists: one Varchar2 input parameter, first row of the first table
            { 1852, 1 }, { 1856, 0 }, { 1860, 126 }, { 1864, 1 },
            { 1868, 0 }, { 1872, 0 }, { 1876, 0 }, { 1880, 0 }, { 1884, 0 },
            // ALTER SESSION answers -1 (no rows) when it ran
            { 1888, -1 }, { 1896, -1 },

            // CollectSamples: count down from the number of runs to 1; one run gives its own result
            { 1900, 1 }, { 1904, 1 }, { 1908, 0 }, { 1912, 1 },
            { 1916, -1 },    // the abort timer fires once

            // DBMS_SQL column type codes
            { 2124, 1 }, { 2128, 2 }, { 2132, 8 }, { 2136, 23 }, { 2140, 24 }, { 2144, 96 },
            { 2152, 100 }, { 2156, 101 }, { 2160, 112 }, { 2164, 180 }, { 2168, 208 }, { 2172, 231 },
            { 2176, -127 }, { 2180, 38 },
            { 2184, 4000 },  // length of a VARCHAR2 bind without a value
            { 2204, 1 }, { 2208, 1 }, { 2212, 1 }, { 2216, 1 }, { 2220, 1 },
            // VariableType values whose size sits in their description
            { 2224, 8 }, { 2228, 9 }, { 2232, 10 }, { 2236, 11 }, { 2240, 12 }, { 2244, 13 },
            { 2248, 1 }, { 2252, 1 },
            { 2256, 1 }, { 2260, 1 },
            { 2264, 0 }, { 2268, 1 }, { 2272, 1 },

            // the four test-run templates are put together from eight parts each
            { 2276, 8 }, { 2280, 0 }, { 2284, 1 }, { 2288, 2 }, { 2292, 3 }, { 2296, 4 }, { 2300, 5 }, { 2304, 6 }, { 2308, 7 },
            { 2312, 8 }, { 2316, 0 }, { 2320, 1 }, { 2324, 2 }, { 2328, 3 }, { 2332, 4 }, { 2336, 5 }, { 2340, 6 }, { 2344, 7 },
            { 2348, 8 }, { 2352, 0 }, { 2356, 1 }, { 2360, 2 }, { 2364, 3 }, { 2368, 4 }, { 2372, 5 }, { 2376, 6 }, { 2380, 7 },
            { 2384, 8 }, { 2388, 0 }, { 2392, 1 }, { 2396, 2 }, { 2400, 3 }, { 2404, 4 }, { 2408, 5 }, { 2412, 6 }, { 2416, 7 },

            // PlanStatistic: every counter starts at 0
            { 2844, 0 }, { 2848, 0 }, { 2852, 0 }, { 2856, 0 }, { 2860, 0 }, { 2864, 0 }, { 2868, 0 }, { 2872, 0 },
            { 2876, 0 }, { 2880, 0 }, { 2884, 0 }, { 2888, 0 }, { 2892, 0 }, { 2896, 0 }, { 2900, 0 }, { 2904, 0 },
            { 2908, 0 }, { 2912, 0 }, { 2916, 0 }, { 2920, 0 }, { 2924, 0 }, { 2928, 0 }, { 2932, 0 }, { 2936, 0 },
            { 2940, 0 }, { 2944, 0 }, { 2948, 0 }, { 2952, 0 }, { 2956, 0 },
        };

        public static int ReadInt32(int offset)
        {
            return Values[offset];
        }
    }
}
