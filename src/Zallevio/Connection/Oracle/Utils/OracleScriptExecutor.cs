/*
 * Runs SQL text and Oracle stored procedures on a connection obtained from a caller-supplied
 * factory delegate. Each public method calls the delegate, has PrepareCommand or CreateCommand
 * open the connection when needed, runs one command, and mostly rethrows OracleException as
 * IMOracleException carrying the SQL text or procedure name. Methods returning a reader pass
 * CommandBehavior.CloseConnection, so closing that reader closes the connection; no method here
 * closes the connection directly. The two ExecuteSqlTran overloads run several statements in one
 * transaction, committing after the last one succeeds and rolling back on the first
 * OracleException.
 */
using System;
using System.Data;
using System.Threading;
using Oracle.ManagedDataAccess.Client;
using System.Data.Common;
using System.Linq;
using System.Collections.Generic;

namespace Zallevio.Connection.Oracle.Utils
{
    public static class OracleScriptExecutor
    {
        /// <summary>
        /// 检查表是否存在
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="cmdParms"></param>
        /// <returns></returns>
        public static bool Exists(Func<OracleConnection> GetConnection, string strSql, params OracleParameter[] cmdParms)
        {
            // Passes 64 as the LONG fetch size to GetSingle. GetSingle already turns DBNull into
            // null, so a null result means the query returned no row or an empty value, and that
            // counts as NoExist.
            var obj = GetSingle(GetConnection, strSql, 64, cmdParms);
            int cmdresult;
            if ((Object.Equals(obj, null)) || (Object.Equals(obj, DBNull.Value)))
            {
                cmdresult = (int)ExistenceTableResult.NoExist;
            }
            else
            {
                // The scalar must be integer text, for example a COUNT(*) result of 3 parses to 3;
                // text such as "1.5" makes int.Parse throw FormatException.
                cmdresult = int.Parse(obj.ToString());
            }
            // Any value other than NoExist, including other numbers, gives true.
            if (cmdresult == (int)ExistenceTableResult.NoExist)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 执行多条SQL语句，实现数据库事务。
        /// </summary>
        /// <param name="aSQLList"></param>
        public static void ExecuteSqlTran(Func<OracleConnection> GetConnection, List<string> aSQLList)
        {
            OracleConnection conn = GetConnection();
            // BeginTransaction needs an open connection, so the connection is opened first.
            if (conn.State != ConnectionState.Open) conn.Open();

            using (OracleTransaction oraTran = conn.BeginTransaction())
            {
                using (OracleCommand cmd = new OracleCommand())
                {
                    if (conn.State != ConnectionState.Open) conn.Open();

                    cmd.Connection = conn;
                    cmd.Transaction = oraTran;

                    // Declared outside the try so the catch can report the statement that failed.
                    string SqlText = null;
                    try
                    {
                        for (int i = 0; i < aSQLList.Count; i++)
                        {
                            SqlText = aSQLList[i].Trim();
                            // Entries that trim to zero or one character, such as "" or ";", are
                            // skipped rather than sent to the server.
                            if (SqlText.Length > 1)
                            {
                                cmd.CommandText = SqlText;
                                int count = cmd.ExecuteNonQuery();
                            }
                        }

                        // Commit happens only after every statement in the list ran without an
                        // exception.
                        oraTran.Commit();
                    }
                    catch (OracleException ex)
                    {
                        // Only OracleException triggers this explicit rollback; any other
                        // exception type leaves this block without it.
                        oraTran.Rollback();
                        throw new IMOracleException(SqlText, ex);
                    }
                }
            }
        }

        /// <summary>
        /// 执行查询语句，返回查询结果的第一行第一列。
        /// </summary>
        /// <param name="strSQL"></param>
        /// <returns></returns>
        public static object GetSingle(Func<OracleConnection> GetConnection, string strSQL, int LongFetchsize = 0, params OracleParameter[] cmdParms)
        {
            try
            {
                OracleConnection conn = GetConnection();

                using (OracleCommand cmd = new OracleCommand())
                {
                    PrepareCommand(cmd, conn, strSQL, cmdParms);
                    // Zero keeps the driver's default InitialLONGFetchSize; any other value sets
                    // how much LONG column data comes back with the first fetch.
                    if (LongFetchsize != 0)
                    {
                        cmd.InitialLONGFetchSize = LongFetchsize;
                    }
                    object obj = cmd.ExecuteScalar();
                    // Clearing the collection detaches the caller's parameter objects from this
                    // command once it has run.
                    cmd.Parameters.Clear();
                    // Null and DBNull both come back as null, so callers test for a single empty
                    // marker.
                    if (object.Equals(obj, null) || object.Equals(obj, DBNull.Value))
                    {
                        return null;
                    }
                    else
                    {
                        return obj;
                    }
                }
            }
            catch (OracleException e)
            {
                throw new IMOracleException(strSQL, e);
            }
        }

        /// <summary>
        /// 执行数据库语句
        /// </summary>
        /// <param name="strSQL"></param>
        /// <returns></returns>
        public static int ExecuteSql(Func<OracleConnection> GetConnection, CancellationToken aCancellationToken, string strSQL, params OracleParameter[] cmdParms)
        {
            try
            {
                OracleConnection conn = GetConnection();

                using (var cmd = new OracleCommand())
                {
                    // CancellationToken.None can never be cancelled, so no callback is registered
                    // for it.
                    if (aCancellationToken != CancellationToken.None)
                    {
                        aCancellationToken.Register(() =>
                        {
                            // The token may fire after the using block has disposed cmd, which is
                            // why ObjectDisposedException from Cancel is ignored.
                            if (cmd != null)
                                try { cmd.Cancel(); }
                                catch (ObjectDisposedException) { }
                        });
                    }
                    PrepareCommand(cmd, conn, strSQL, cmdParms);
                    int rowsAffected = cmd.ExecuteNonQuery();
                    cmd.Parameters.Clear();
                    return rowsAffected;
                }
            }
            catch (OracleException e)
            {
                // When the token was cancelled, the OracleException raised by the cancelled
                // command surfaces as OperationCanceledException instead of being wrapped.
                aCancellationToken.ThrowIfCancellationRequested();
                throw new IMOracleException(strSQL, e);
            }
        }

        /// <summary>
        /// 执行多条SQL语句，使用参数，实现数据库事务。
        /// </summary>
        /// <param name="aSQLList">sql语句和参数（DbParameter）</param>
        public static void ExecuteSqlTran(Func<OracleConnection> GetConnection, Dictionary<string, object> aSQLList)
        {
            OracleConnection conn = GetConnection();
            if (conn.State != ConnectionState.Open) conn.Open();

            using (OracleTransaction oraTran = conn.BeginTransaction())
            {
                using (OracleCommand cmd = new OracleCommand())
                {
                    // One command is reused for every entry; PrepareCommand sets its connection
                    // and text again on each pass, while the transaction is set once here.
                    cmd.Transaction = oraTran;

                    // Statements run in the dictionary's enumeration order, each key being the SQL
                    // text.
                    foreach (var item in aSQLList)
                    {
                        string SqlText = item.Key.ToString();

                        try
                        {
                            // The value must be an OracleParameter array or null; any other type
                            // throws InvalidCastException, which is not caught, so no explicit
                            // rollback follows.
                            OracleParameter[] cmdParms = (OracleParameter[])item.Value;

                            PrepareCommand(cmd, conn, SqlText, cmdParms);
                            int count = cmd.ExecuteNonQuery();
                            // Without this clear, the parameters of earlier statements would still
                            // be on the reused command when the next statement runs.
                            cmd.Parameters.Clear();
                        }
                        catch (OracleException ex)
                        {
                            oraTran.Rollback();
                            throw new IMOracleException(SqlText, ex);
                        }
                    }

                    oraTran.Commit();
                }
            }
        }

        /// <summary>
        /// 执行查询语句
        /// </summary>
        /// <param name="strSQL"></param>
        /// <returns></returns>
        public static OracleDataReader ExecuteReader(Func<OracleConnection> GetConnection, string strSQL, params OracleParameter[] cmdParms)
        {
            OracleConnection conn = null;
            try
            {
                conn = GetConnection();

                using (OracleCommand cmd = new OracleCommand())
                {
                    PrepareCommand(cmd, conn, strSQL, cmdParms);
                    // CloseConnection ties the connection's lifetime to the returned reader, so
                    // the caller must close or dispose it to free the connection.
                    OracleDataReader myReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                    cmd.Parameters.Clear();
                    return myReader;
                }
            }
            catch (OracleException e)
            {
                // The message puts the method name before the SQL text, unlike the other SQL
                // methods, which pass only the statement.
                throw new IMOracleException(string.Format("OracleScriptExecutor.ExecuteReader({0})", strSQL), e);
            }
        }

        /// <summary>
        /// 执行查询语句
        /// </summary>
        /// <param name="strSQL"></param>
        /// <returns></returns>
        public static DataSet Query(Func<OracleConnection> GetConnection, string strSQL, params OracleParameter[] cmdParms)
        {
            try
            {
                OracleConnection conn = GetConnection();
                using (var cmd = new OracleCommand())
                {
                    PrepareCommand(cmd, conn, strSQL, cmdParms);

                    using (OracleDataAdapter da = new OracleDataAdapter(cmd))
                    {
                        DataSet ds = new DataSet();
                        // Results go into a table named "ds", so callers read them from
                        // ds.Tables["ds"].
                        da.Fill(ds, "ds");
                        cmd.Parameters.Clear();
                        return ds;
                    }
                }
            }
            catch (OracleException e)
            {
                throw new IMOracleException(strSQL, e);
            }
        }

        /// <summary>
        /// 命令执行前的预备
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="conn"></param>
        /// <param name="cmdText"></param>
        /// <param name="cmdParms"></param>
        private static void PrepareCommand(OracleCommand cmd, OracleConnection conn, string cmdText, params OracleParameter[] cmdParms)
        {
            // Opens only when the state is not Open; an already open connection is reused as it
            // is.
            if (conn.State != ConnectionState.Open) conn.Open();

            cmd.Connection = conn;
            cmd.CommandText = cmdText;
            cmd.CommandType = CommandType.Text;

            // A null parameter array is allowed and just adds no parameters.
            if (cmdParms != null)
            {
                foreach (OracleParameter parm in cmdParms)
                    cmd.Parameters.Add(parm);
            }
        }

        /// <summary>
        /// Creates a database command for the specified storedProcedure name and parameter array.
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="cmdText"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private static OracleCommand CreateCommand(OracleConnection conn, string cmdText, IDataParameter[] parameters)
        {
            // Unlike PrepareCommand, only Closed and Broken states lead to Open.
            if (conn.State == ConnectionState.Closed || conn.State == ConnectionState.Broken) conn.Open();

            OracleCommand cmd = new OracleCommand(cmdText, conn)
            {
                CommandType = CommandType.StoredProcedure
            };

            // Each parameter is cast to OracleParameter, so a different IDataParameter type throws
            // InvalidCastException, and a null array throws NullReferenceException.
            foreach (OracleParameter parameter in parameters)
            {
                cmd.Parameters.Add(parameter);
            }

            return cmd;
        }

        /// <summary>
        /// Runs the specified storedProcName with the supplied parameters and returns a reader that closes the connection when it is closed.
        /// </summary>
        /// <param name="storedProcName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static OracleDataReader RunProcedure(Func<OracleConnection> GetConnection, string storedProcName, params IDataParameter[] parameters)
        {
            try
            {
                var conn = GetConnection();
                using (OracleCommand cmd = CreateCommand(conn, storedProcName, parameters))
                {
                    // The caller owns the returned reader and, through CloseConnection, the
                    // connection as well.
                    return cmd.ExecuteReader(CommandBehavior.CloseConnection);
                }
            }
            catch (OracleException e)
            {
                // GetParameterString puts every parameter's name and value into the message.
                throw new IMOracleException(string.Format("OracleScriptExecutor.RunProcedure(storedProcName='{0}',parameters='{1}')",storedProcName, GetParameterString(parameters)), e);
            }
        }

        /// <summary>
        /// Runs the specified storedProcName with the supplied parameters and fills a DataSet.
        /// </summary>
        /// <param name="storedProcName"></param>
        /// <param name="parameters"></param>
        /// <param name="srcTable"></param>
        /// <returns></returns>
        public static DataSet RunProcedure(Func<OracleConnection> GetConnection, string storedProcName, string srcTable= "dataset", params IDataParameter[] parameters)
        {
            var conn = GetConnection();
            using (OracleDataAdapter da = new OracleDataAdapter())
            {
                try
                {
                    // Only creating the command, which opens the connection when closed, is
                    // wrapped; an OracleException from Fill below propagates unwrapped.
                    da.SelectCommand = CreateCommand(conn, storedProcName, parameters);
                }
                catch (OracleException e)
                {
                    throw new IMOracleException(string.Format("OracleScriptExecutor.RunProcedure(storedProcName='{0}',parameters='{1}')", storedProcName, GetParameterString(parameters)), e);
                }
                DataSet dataSet = new DataSet();
                // Results land in a table named by srcTable, "dataset" when none is given; the row
                // count Fill returns is not used.
                int res = da.Fill(dataSet, srcTable);

                return dataSet;
            }
        }

        /// <summary>
        /// 拼接参数
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private static string GetParameterString(IDataParameter[] parameters)
        {
            // Each parameter becomes its name in tags around its quoted value, for example name
            // P_ID with value 5 gives <P_ID>'5'</P_ID>, and the entries are joined with commas.
            if (parameters == null)
                return string.Empty;
            else
                return string.Join(",", parameters.Select(p => string.Format("<{0}>'{1}'</{0}>",p.ParameterName,p.Value)).ToArray());
        }

        /// <summary>
        /// Runs the specified storedProcName with the supplied parameters.
        /// </summary>
        /// <param name="storedProcName"></param>
        /// <param name="parameters"></param>
        /// <param name="rowsAffected"></param>
        /// <returns></returns>
        public static int RunProcedure(Func<OracleConnection> GetConnection, string storedProcName, IDataParameter[] parameters, out int rowsAffected)
        {
            // GetConnection and CreateOutputCommand run before the try, so an OracleException
            // raised while opening the connection is not wrapped in IMOracleException.
            using (OracleCommand cmd = CreateOutputCommand(GetConnection(), storedProcName, parameters))
            {
                try
                {
                    // The rows-affected count goes out through the out parameter, while the
                    // method's return value comes from the added output parameter.
                    rowsAffected = cmd.ExecuteNonQuery();
                    // Reads the "ra_cursor" output parameter that CreateOutputCommand appended; a
                    // value whose text is not an integer, such as an empty one, makes int.Parse
                    // throw.
                    return int.Parse(cmd.Parameters["ra_cursor"].Value.ToString());
                }
                catch (OracleException e)
                {
                    throw new IMOracleException(string.Format("OracleScriptExecutor.RunProcedure(storedProcName='{0}',parameters='{1}')", storedProcName, GetParameterString(parameters)), e);
                }
            }
        }

        /// <summary> 
        /// 创建输出查询参数的 OracleCommand 
        /// </summary> 
        /// <param name="conn">OracleConnection</param> 
        /// <param name="cmdText">存储过程名</param> 
        /// <param name="parameters">查询参数 </param> 
        /// <returns></returns>
        private static OracleCommand CreateOutputCommand(OracleConnection conn, string cmdText,IDataParameter[] parameters)
        {
            OracleCommand cmd = CreateCommand(conn, cmdText, parameters);
            // Appends an Int32 output parameter named "ra_cursor" after the caller's parameters,
            // with size, precision and scale of zero and no initial value; RunProcedure reads it
            // back after execution.
            OracleParameter parm = cmd.Parameters.Add(new OracleParameter("ra_cursor", OracleDbType.Int32, 0, ParameterDirection.Output, false, 0, 0, string.Empty, DataRowVersion.Default, null));
            return cmd;
        }
    }
}
