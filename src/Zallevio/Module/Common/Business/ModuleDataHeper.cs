/*
 * Extension and static helpers that query Oracle dictionary and dynamic performance views about
 * the In-Memory column store, SGA components, tables, views, indexes and the current user. Helpers
 * extending IConnectionNode or ConnectionProfile open their own DatabaseSession inside a using
 * block, run one statement and dispose it before returning. Helpers that take a DatabaseSession
 * argument run on the caller's session and leave it open, so the caller owns its lifetime. The
 * only shared state is the two read-only constants. GenerateNewSQLText does no database work and
 * hands its input to HintFormatter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using Oracle.ManagedDataAccess.Client;

using PlanAnalysis;
using Zallevio.Connection.Oracle;
using Zallevio.Infrastructure.Interface;
using Zallevio.Common.Business;
using Zallevio.Module.Common.Business.Parser;
using Zallevio.DatabaseFeatureWrapper.Oracle;


namespace Zallevio.Module.Common.Business
{
    public static class ModuleDataHeper
    {
        // 数据库组件名称
        public static readonly string IM_COMPONENT_NAME = "In Memory Store";

        /// <summary>
        /// Command timeout in seconds, passed to the GetViewText and TableExists queries.
        /// </summary>
        private static readonly int _DEFAULT_TIMEOUT = 300; // second

        #region 内存池相关
        /// <summary>
        /// Returns the first table of the query's result set, one row per pool, with byte counts
        /// converted to megabytes.
        /// </summary>
        public static DataTable GetIMPoolUsage(this IConnectionNode aConnectNode)
        {
            // Oracle NUMBER division keeps fractions, so 104857600 allocated bytes becomes
            // ALLOC_MB 100, and 1572864 bytes becomes 1.5 rather than being truncated.
            string script = @"SELECT POOL, alloc_bytes/1024/1024 AS ALLOC_MB, used_bytes/1024/1024 AS USED_MB, populate_status, con_id FROM v$inmemory_area ORDER BY 1 DESC";

            using (DatabaseSession helper = new DatabaseSession(aConnectNode.Model.Connection))
            {
                return helper.GetDataSet(script).Tables[0];
            }
        }

        /// <summary>
        /// 获取IM 1MB POOL 的大小 (bytes)
        /// </summary>
        /// <param name="aConnectNode"></param>
        /// <returns></returns>
        public static long GetIMPoolFreeSize_1MPool(this IConnectionNode aConnectNode)
        {
            using (DatabaseSession helper = new DatabaseSession(aConnectNode.Model.Connection))
            {
                var result = helper.ExecuteScalar(@"select alloc_bytes/POPULATE_SIZE_PCT as POPULATE_SIZE_PCT from v$inmemory_area WHERE POOL = '1MB POOL'", CommandType.Text);
                // A missing row and a SQL NULL both map to 0.
                if (result == null || result == DBNull.Value)
                {
                    return 0;
                }

                // decimal.Parse reads the text with the current culture, and the cast to long
                // truncates toward zero, so a value of 1048576.7 returns 1048576.
                return (long)decimal.Parse(result.ToString());
            }
        }
        #endregion

        /// <summary>
        /// 获取IM_GTP这个SGA组件的大小（用户指定目标值）,单位bytes
        /// </summary>
        /// <param name="aConnectionProfile"></param>
        /// <returns></returns>
        public static long GetIMSize(this ConnectionProfile aConnectionProfile)
        {
            using (DatabaseSession helper = new DatabaseSession( aConnectionProfile))
            {
                // The constant is concatenated into the pattern, giving LIKE '%In Memory Store%',
                // so any component name containing that text matches and the first returned value
                // is used.
                var result = helper.ExecuteScalar(@"select current_size from v$sga_dynamic_components where component like '%" + IM_COMPONENT_NAME + "%'", CommandType.Text);
                // Only a null result returns 0; a DBNull result would reach long.Parse as an empty
                // string and throw FormatException.
                if (result == null)
                {
                    return 0;
                }

                return long.Parse(result.ToString());
            }
        }

        /// <summary>
        /// 判断内存区域是否为0
        /// </summary>
        /// <param name="aConnectionProfile"></param>
        /// <returns></returns>
        public static bool CheckIMStatus(this ConnectionProfile aConnectionProfile)
        {
            // True when the In Memory Store component's current size is above zero; a zero size or
            // no matching component gives false.
            return GetIMSize(aConnectionProfile) > 0;
        }

        /// <summary>
        /// Builds a name-to-size map for the buffer cache, shared, large and java pools and any In
        /// Memory Store component, keyed by the COMPONENT text.
        /// </summary>
        public static Dictionary<string, decimal> GetSGAComponents(this IConnectionNode aConnectNode)
        {
            Dictionary<string, decimal> list = new Dictionary<string, decimal>();
            using (DatabaseSession helper = new DatabaseSession(aConnectNode.Model.Connection))
            {
                var reader = helper.ExecuteReader("select component,current_size from v$sga_dynamic_components where component_type='SGA Dynamic Components' and (component='DEFAULT buffer cache' or component like 'In Memory Store%' or component='shared pool' or component='large pool' or component='java pool')", new OracleParameter[0]);
                while (reader.Read())
                {
                    // Dictionary.Add throws ArgumentException if the same component name comes
                    // back twice, and the decimal cast requires CURRENT_SIZE to arrive as a
                    // non-null NUMBER.
                    list.Add((string)reader["COMPONENT"], (decimal)reader["CURRENT_SIZE"]);
                }
            }
            return list;
        }

        /// <summary>
        /// 生成修改IM内存Size的SQL语句
        /// </summary>
        /// <param name="aConnectNode"></param>
        /// <param name="IMSize">目标大小：如500M</param>
        /// <returns></returns>
        public static string GetAlterIMSizeSql(this IConnectionNode aConnectNode, string IMSize)
        {
            // The statement is only built, not run, and IMSize is inserted verbatim, so "500M"
            // yields ALTER SYSTEM SET INMEMORY_SIZE=500M scope=spfile; with scope=spfile Oracle
            // applies it only after an instance restart.
            return string.Format("ALTER SYSTEM SET INMEMORY_SIZE={0} scope=spfile", IMSize);
        }

        /// <summary>
        /// 按脚本执行
        /// </summary>
        /// <param name="aConnectNode"></param>
        /// <param name="script"></param>
        public static void ExecuteScript(this IConnectionNode aConnectNode, List<string> script)
        {
            using (DatabaseSession helper = new DatabaseSession(aConnectNode.Model.Connection))
            {
                // The whole list goes to one ExecuteNonQuery call on a single session.
                helper.ExecuteNonQuery(script);
            }
        }

        /// <summary>
        /// Inmemory 属性 (NO INMEMORY 则为 false | 有Partitions 则为全部分区均为Inmemory)
        /// </summary>
        /// <param name="aHelper"></param>
        /// <param name="aOwner"></param>
        /// <param name="aSegmentName"></param>
        /// <returns></returns>
        public static bool IsInmemoryTable(DatabaseSession aHelper, string aOwner, string aSegmentName, out List<Partition> aPartitions)
        {
            // Bind variables are named to match the :aOwner and :aTable placeholders in the query.
            OracleParameter[] parameters = new OracleParameter[2];
            parameters[0] = new OracleParameter("aOwner", OracleDbType.Varchar2, aOwner, ParameterDirection.Input);
            parameters[1] = new OracleParameter("aTable", OracleDbType.Varchar2, aSegmentName, ParameterDirection.Input);

            InmemoryOptions inmemoryOptions = null;
            string partitionName = string.Empty;
            string partitionType = string.Empty;
            // The out list is created before the query, so callers get an empty list rather than
            // null when no partitions match.
            aPartitions = new List<Partition>();
            // The WHERE clause keeps only partitions with INMEMORY='ENABLED', and PARTITION_TYPE
            // is the literal 'USER', so each returned row takes the User branch below.
            using (OracleDataReader reader = aHelper.ExecuteReader(@"SELECT CASE WHEN INMEMORY='ENABLED' THEN 'true' ELSE 'false' END INMEMORY,INMEMORY_PRIORITY,INMEMORY_DISTRIBUTE,INMEMORY_COMPRESSION,INMEMORY_DUPLICATE,PARTITION_NAME,'USER' AS PARTITION_TYPE FROM ALL_TAB_PARTITIONS WHERE TABLE_OWNER = :aOwner AND TABLE_NAME= :aTable AND INMEMORY='ENABLED' ORDER BY PARTITION_NAME " , parameters))
            {
                if (reader != null && reader.HasRows)
                {
                    while (reader.Read())
                    {
                        // A fresh options object per row keeps each Partition from sharing
                        // settings with the others.
                        inmemoryOptions = new InmemoryOptions();
                        for (int i = 0; i < reader.FieldCount; i = i + 1)
                        {
                            // Columns are matched by upper-cased name, not position, so reordering
                            // the SELECT list does not change the mapping.
                            string strName = reader.GetName(i).ToUpper();
                            if (strName == "PARTITION_NAME")
                            {
                                // NULL text columns become empty strings before conversion, so the
                                // converters always receive a non-null string.
                                partitionName = reader.IsDBNull(i) ? string.Empty : reader.GetString(i);
                            }
                            else if (strName == "PARTITION_TYPE")
                            {
                                partitionType = reader.GetString(i);
                            }
                            else if (strName == "INMEMORY")
                            {
                                inmemoryOptions.EnableInmemory = InmemoryOptionsUtils.StringToInmemoryStatus(reader.IsDBNull(i) ? string.Empty : reader.GetString(i));
                            }
                            else if (strName == "INMEMORY_PRIORITY")
                            {
                                inmemoryOptions.Priority = InmemoryOptionsUtils.StringToInmemoryPriority(reader.IsDBNull(i) ? string.Empty : reader.GetString(i));
                            }
                            else if (strName == "INMEMORY_DISTRIBUTE")
                            {
                                inmemoryOptions.Distribute = InmemoryOptionsUtils.StringToInmemoryDistribute(reader.IsDBNull(i) ? string.Empty : reader.GetString(i));
                            }
                            else if (strName == "INMEMORY_DUPLICATE")
                            {
                                inmemoryOptions.Duplicate = InmemoryOptionsUtils.StringToInmemoryDuplicate(reader.IsDBNull(i) ? string.Empty : reader.GetString(i));
                            }
                            else if (strName == "INMEMORY_COMPRESSION")
                            {
                                inmemoryOptions.Compression = InmemoryOptionsUtils.StringToInmemoryCompression(reader.IsDBNull(i) ? string.Empty : reader.GetString(i));
                            }
                        }

                        // partitionName and partitionType are declared outside the loop, but every
                        // row sets both because both columns are always selected.
                        if (partitionType == "USER") //用户定义表
                        {
                            Partition partition = new Partition(partitionName, PartitionType.User, inmemoryOptions);
                            aPartitions.Add(partition);
                        }
                        else if (partitionType == "SYSTEM")
                        {
                            Partition partition = new Partition(partitionName, PartitionType.System, inmemoryOptions);
                            aPartitions.Add(partition);
                        }
                    }
                }
            }

            // With no matching rows inmemoryOptions is still null and the result is false; a row
            // whose type is neither USER nor SYSTEM would also reach here, and then the last row's
            // EnableInmemory decides.
            if (aPartitions.Count == 0)
            {
                return inmemoryOptions != null ? inmemoryOptions.EnableInmemory : false;
            }

            //是否全部分区，均是In-memory表
            return aPartitions.All(cit => cit.IMOptions.EnableInmemory);
        }

        /// <summary>
        /// 获取当前连接所使用的用户，比如通过system登陆，切换到IF_TEST，则返回IF_TEST
        /// </summary>
        /// <param name="aConnectNode"></param>
        /// <returns></returns>
        public static string GetCurrentUser(IConnectionNode aConnectNode)
        {
            using (DatabaseSession helper = new DatabaseSession(aConnectNode.Model.Connection))
            {
                // The scalar result is converted with ToString, so a null result would throw
                // NullReferenceException here.
                return helper.ExecuteScalar("SELECT USERNAME AS USERNAME FROM SYS.USER_USERS", CommandType.Text).ToString();
            }
        }

        #region 数据库对象（TABLE、VIEW、SYNONYM）相关
        /// <summary>
        /// 获取表或视图、同义词的类型
        /// </summary>
        /// <param name="aHelper"></param>
        /// <param name="aOwner"></param>
        /// <param name="aObjectName"></param>
        /// <returns></returns>
        public static DBObjectType GetObjectType(DatabaseSession aHelper, string aOwner, string aObjectName)
        {
            var parameters = new OracleParameter[2];
            parameters[0] = new OracleParameter("aOwner", OracleDbType.Varchar2, aOwner, ParameterDirection.Input);
            parameters[1] = new OracleParameter("aTableName", OracleDbType.Varchar2, aObjectName, ParameterDirection.Input);
            // The query text depends on the session's Oracle version flag, and both variants must
            // return the OBJECT_TYPE and ENABLE_IM columns, plus the IC_INMEMORY_* columns that
            // the materialized view branch reads.
            var script = aHelper.IsOracle12c ? 
                RuleConstants.QueryObjectTypeOracle12c : 
                RuleConstants.QueryObjectType;
            var dataSet = aHelper.GetDataSet(script, parameters);
            // Anything other than exactly one result table is treated as an unknown object and
            // throws, while one empty table returns Unknown.
            if (dataSet.Tables.Count != 1)
            {
                throw new ArgumentException($"Unknown Object {aOwner}.{aObjectName}");
            }
            DataTable dataTable = dataSet.Tables[0];
            if (dataTable.Rows.Count == 0)
            {
                return DBObjectType.Unknown;
            }
            List<string> objectTypeList = new List<string>();
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                string objectType = dataTable.Rows[i]["OBJECT_TYPE"].ToString();
                objectTypeList.Add(objectType);
            }
            // Type priority is TABLE, then VIEW, then SYNONYM, whatever the row order; for
            // example, rows SYNONYM and TABLE give the table branch.
            if (objectTypeList.Contains("TABLE"))
            {
                // Only the first row is inspected, whichever row matched, so with rows SYNONYM
                // then TABLE the SYNONYM row's ENABLE_IM decides.
                var objectRowList = dataTable.Rows[0];
                // object.Equals with a string is true only for the exact string "YES"; DBNull or
                // "yes" gives Table.
                if (objectRowList["ENABLE_IM"].Equals("YES"))
                    return DBObjectType.InMemoryTable;
                else
                    return DBObjectType.Table;
            }
            if (objectTypeList.Contains("VIEW"))
            {
                var objectRowList = dataTable.Rows[0];
                // The view branch runs when some row is exactly "VIEW", but the first row's
                // OBJECT_TYPE picks between a plain view and the materialized view path.
                if (!ModuleConstants.MATERIALIZED_VIEW.Equals(objectRowList["OBJECT_TYPE"]))
                {
                    return DBObjectType.View;
                }
                else
                {
                    // Any non-null in-memory query, populate or pruning column on the materialized
                    // view takes precedence over its ENABLE_IM flag.
                    if (!objectRowList.IsNull("IC_INMEMORY_QUERY")
                        || !objectRowList.IsNull("IC_INMEMORY_POPULATE")
                        || !objectRowList.IsNull("IC_INMEMORY_PRUNING"))
                    {
                        return DBObjectType.InmemoryMaterializeView;
                    }
                    if (objectRowList["ENABLE_IM"].Equals("YES"))
                       return DBObjectType.InMemoryTable;

                    return DBObjectType.MaterializeView;
                } 
            }
            if (objectTypeList.Contains("SYNONYM"))
            {
                return DBObjectType.Synonym;
            }
            return DBObjectType.Unknown;
        }

        /// <summary>
        /// Lists every index on the given table, with the caller's session and bind variables; no
        /// indexes gives an empty list.
        /// </summary>
        public static IReadOnlyList<DBObjectWithIndex> GetIndexes(DatabaseSession aHelper, string aTableOwner, string aTableName)
        {
            List<DBObjectWithIndex> listIndex = new List<DBObjectWithIndex>();

            OracleParameter[] parameters = new OracleParameter[2];
            parameters[0] = new OracleParameter("aTableOwner", OracleDbType.Varchar2, aTableOwner, ParameterDirection.Input);
            parameters[1] = new OracleParameter("aTableName", OracleDbType.Varchar2, aTableName, ParameterDirection.Input);

            using (OracleDataReader reader = aHelper.ExecuteReader(@"SELECT OWNER,INDEX_NAME FROM ALL_INDEXES WHERE TABLE_OWNER=:aTableOwner and TABLE_NAME=:aTableName", parameters))
            {
                if (reader != null && reader.HasRows)
                {
                    while (reader.Read())
                    {
                        string indexOwner = string.Empty;
                        string indexName = string.Empty;
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            string strName = reader.GetName(i).ToUpper();

                            if (strName == "OWNER")
                            {
                                indexOwner = reader.GetString(i);
                            }
                            else if (strName == "INDEX_NAME")
                            {
                                indexName = reader.GetString(i);
                            }
                        }

                        // Each entry carries the index owner and name with an empty third argument
                        // and DBObjectType.Table, whatever the index's own type.
                        var dBObjectWithIndex = new DBObjectWithIndex(indexOwner, indexName, string.Empty, DBObjectType.Table);
                        listIndex.Add(dBObjectWithIndex);
                    }
                }
            }

            return listIndex;
        }

        public static string GetViewText(DatabaseSession aHelper, string aOwner,string aViewName)
        {
            var parameters = new OracleParameter[2];
            parameters[0] = new OracleParameter("aOwner", OracleDbType.Varchar2, aOwner, ParameterDirection.Input);
            parameters[1] = new OracleParameter("aViewName", OracleDbType.Varchar2, aViewName, ParameterDirection.Input);
            // The initial empty string is overwritten by the query result before it is read.
            object queryResult = string.Empty;
            {
                queryResult = aHelper.ExecuteScalar("SELECT TEXT FROM ALL_VIEWS WHERE OWNER=:aOwner AND VIEW_NAME =:aViewName", parameters, _DEFAULT_TIMEOUT);
                // DBNull.ToString() is empty, so a NULL TEXT is rejected here the same way as a
                // missing row.
                if (queryResult==null || string.IsNullOrEmpty(queryResult.ToString()))
                {
                    throw new ArgumentException($"Unkown View {aOwner}.{aViewName}");
                }
            }
            return queryResult.ToString();
        }
        #endregion

       #region 数据库磁盘存储相关
        /// <summary>
        /// 数据表空间占用
        /// </summary>
        /// <param name="aDBHelper"></param>
        /// <param name="aOwner"></param>
        /// <param name="aObjectName"></param>
        /// <returns></returns>
        [Obsolete("This method will be abandoned, Please don't call it")]
        public static long GetDBObjectSize(DatabaseSession aDBHelper, string aOwner, string aObjectName)
        {
            OracleParameter[] parameters = new OracleParameter[2];
            parameters[0] = new OracleParameter("aOwner", OracleDbType.Varchar2, aOwner, ParameterDirection.Input);
            parameters[1] = new OracleParameter("aObjectName", OracleDbType.Varchar2, aObjectName, ParameterDirection.Input);

            // LIKE 'TABLE%' sums TABLE, TABLE PARTITION and TABLE SUBPARTITION segments, and NVL
            // turns no segments into 0 rather than NULL.
            object result = aDBHelper.ExecuteScalar("SELECT (NVL(SUM(BYTES),0)) AS TABLESIZE_BYTES FROM ALL_SEGMENTS WHERE SEGMENT_TYPE like 'TABLE%' AND OWNER = :aOwner AND SEGMENT_NAME = :aObjectName", parameters);
            if (result != null)
            {
                return long.Parse(result.ToString());
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 此表是否存在?
        /// </summary>
        /// <param name="helper"></param>
        /// <param name="aOwner"></param>
        /// <param name="aName"></param>
        /// <returns></returns>
        public static bool TableExists(DatabaseSession helper,string aOwner,string aName)
        {
            OracleParameter[] parameters = new OracleParameter[2];
            // Both names are upper-cased, so they match unquoted identifiers as Oracle stores
            // them; a mixed-case quoted name will not match, and a null argument throws
            // NullReferenceException.
            parameters[0] = new OracleParameter("aOwner", OracleDbType.Varchar2, aOwner.ToUpper(), ParameterDirection.Input);
            parameters[1] = new OracleParameter("aTableName", OracleDbType.Varchar2, aName.ToUpper(), ParameterDirection.Input);

            string script = @"select 1 from ALL_TABLES where OWNER=:aOwner and table_name=:aTableName";
            // The query selects a constant 1, so any returned row means the table exists and no
            // row means it does not.
            return null != helper.ExecuteScalar(script, parameters, _DEFAULT_TIMEOUT);
        }

        /// <summary>
        /// Gathers statistics once per command, so a table named in two commands is processed
        /// twice.
        /// </summary>
        public static void SetRelevantTablesStats(DatabaseSession helper, List<string> aAlterCommands)
        {
            for (var i = 0; i < aAlterCommands.Count; i++)
            {
                var command = aAlterCommands[i];
                // ResolveHintType parses each command text into schema, table, option and a fourth
                // value; only schema and table are used here.
                command.ResolveHintType(out string schema, out string tableName, out string alterOption, out var fOption);
                helper.SetTableStatistics(schema, tableName);
            }
        }
        #endregion

        #region Generate New SQL
        /// <summary>
        /// 生成新的SQL, 需要调用者对BypassDBObjectList 进行排序 (已确定修改次序)
        /// </summary>
        /// <param name="aDBObject"></param>
        /// <returns></returns>
        public static string GenerateNewSQLText(string aOriginal, List<DBObjectWithHint> aDBObject, out List<string> prefixCommands, out List<string> posfixCommands)
        {
            // HintFormatter receives the result of Clone instead of the caller's list, and it
            // produces both the rewritten text and the prefix and postfix command lists returned
            // through the out parameters.
            var RawFixOptionList = aDBObject.Clone();
            return HintFormatter.CollectStatementHints(aOriginal, RawFixOptionList, out prefixCommands, out posfixCommands);
        }
        #endregion
    }
}
