/*
 * Wraps one Oracle connection for a connection profile and sends every query, command, transaction
 * and procedure call through OracleScriptExecutor. Each call passes GetConnection as a delegate,
 * which creates the connection lazily. The constructor already calls GetConnection, so a new
 * session is connected and tagged with the client module name. The current schema starts as the
 * upper-cased profile user, and the server version is read once and cached for the version checks.
 * Dispose closes and releases the connection, while the finalizer path releases nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Threading;
using OracleClientLib = Oracle.ManagedDataAccess.Client;
using Zallevio.Connection.Oracle;
using Zallevio.Connection.Oracle.Utils;
using Zallevio.ConnectionManager.Interfaces;

namespace OracleDataAccess
{
    public class OracleSession2 : IDisposable
    {
        /// <summary>
        /// Supplies the user and profile name; UserName and ProfileName both allow it to be null.
        /// </summary>
        ConnectionProfile m_ActiveConn;

        OracleClientLib.OracleConnection m_connection;

        /// <summary>
        /// Holds the schema this object last recorded, not a value read back from the server, so it
        /// can drift from the session's real schema.
        /// </summary>
        private string m_CurrentSchema;

        /// <summary>
        /// Stays null until the first version check fills it from the open connection.
        /// </summary>
        private DatabaseVersion m_DatabaseVersion;

        public OracleSession2(ConnectionProfile activeConn)
        {
            m_ActiveConn = activeConn;
            
            m_connection = null;

            // Needs m_ActiveConn assigned first, because UserName reads from it.
            m_CurrentSchema = UserName;

            GetConnection();
        }

        ~OracleSession2()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path releases the connection. Resetting the field to null means a
        /// later GetConnection call would build a new connection instead of reusing the disposed
        /// one.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing && m_connection != null)
            {
                if (m_connection.State != System.Data.ConnectionState.Closed)
                {
                    m_connection.Close();
                }
                m_connection.Dispose();
                m_connection = null;
            }
        }

        protected OracleClientLib.OracleConnection GetConnection()
        {
            if (m_connection == null)
            {
                m_connection = ConnectionManagerHelper.GetConnection(m_ActiveConn, true); // open connection in monitoring
                // The module name is set before InitializeSession runs.
                m_connection.ModuleName = ClientModuleName;
                // m_connection is already assigned here, so the GetConnection delegate that
                // InitializeSession passes on returns this connection rather than recursing.
                InitializeSession();
            }
            return m_connection;
        }

        public void InitializeSession()
        {
            try
            {
                // Any exception from this call is swallowed, so registering the module never stops
                // construction or connection setup.
                OracleScriptExecutor.ExecuteSql(GetConnection, CancellationToken.None, "DBMS_APPLICATION_INFO.SET_MODULE('" + ClientModuleName + "', :arg)", new OracleClientLib.OracleParameter[0]);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Backup'ta kullandığımız için, hardcoded bir değere gerek kalmadan, direkt olarak aktif bağlantının
        /// kullanıcı ismiyle eşleştirdik
        /// </summary>
        public string UserName
        {
            get
            {
                if (m_ActiveConn != null)
                    return m_ActiveConn.User.ToUpperInvariant();
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Bu AbstractConnector'e ait bir değer olmadığı için, variable'a set edilen şema adı. return edilir
        /// </summary>
        public string CurrentSchema
        {
            get
            {
                return m_CurrentSchema;
            }
            set
            {
                // Only updates the stored name and sends no SQL; SetCurrentSchema is the path that
                // alters the server session.
                if (m_CurrentSchema != value)
                {
                    m_CurrentSchema = value;
                }
            }
        }

        public string ProfileName
        {
            get
            {
                if (null != m_ActiveConn)
                    return m_ActiveConn.Name;

                return null;
            }
        }

        /// <summary>
        /// Returns silently when the name is unchanged or invalid. The comparison is
        /// case-sensitive, so "hr" after "HR" still issues the ALTER.
        /// </summary>
        public void SetCurrentSchema(string schemaName)
        {
            if (schemaName != m_CurrentSchema)
            {
                if (!IsValidSchemaName(schemaName))
                    return;

                // The name is placed directly into the SQL text, so only names that passed
                // IsValidSchemaName reach this line.
                string sqlString = string.Format(@"ALTER SESSION SET CURRENT_SCHEMA = {0}", schemaName);
                OracleScriptExecutor.ExecuteSql(GetConnection, CancellationToken.None, sqlString, new OracleClientLib.OracleParameter[0]);
                // Updated only after ExecuteSql returns, so a failed ALTER leaves the recorded
                // schema as it was.
                m_CurrentSchema = schemaName;
            }
        }

        private static bool IsValidSchemaName(string schemaName)
        {
            // Accepts either an unquoted name that starts with a letter and continues with
            // letters, digits, _, $ or #, or any non-empty double-quoted text with no inner quote.
            // For example, HR_2 and "my schema" pass, while 2HR, an empty string and null fail.
            return schemaName != null && Regex.IsMatch(schemaName, "^(\\p{L}[\\p{L}\\p{N}_$#]*|\"[^\"]+\")$");
        }

        public static string ClientModuleName
        {
            get { return "Jordan Zallevio DatabaseFeatureWrapper"; }
        }

        public bool IsLegacyServerVersion
        {
            get
            {
                if (m_DatabaseVersion == null)
                {
                    m_DatabaseVersion = DatabaseVersionCheck;
                }

                // True below 11.1: for example, 10.2 gives Major 10 < 11, which is true, while
                // 11.2 gives false.
                return (m_DatabaseVersion.Major < 11) || ((m_DatabaseVersion.Major == 11) && (m_DatabaseVersion.Minor < 1));
            }
        }

        public bool IsOlderServerVersion
        {
            get
            {
                if (m_DatabaseVersion == null)
                {
                    m_DatabaseVersion = DatabaseVersionCheck;
                }

                // True for any major version of 11 or higher: 12.1 gives true and 10.2 gives
                // false.
                return m_DatabaseVersion.Major >= 11;
            }
        }

        private DatabaseVersion DatabaseVersionCheck
        {
            get
            {
                // The server version is read from the connection, so it is opened here whenever it
                // is in any state other than Open.
                if (GetConnection().State != System.Data.ConnectionState.Open) m_connection.Open(); // a reader closes it when it is closed
                return new DatabaseVersion(m_connection.ServerVersion);
            }
        }

        public bool ScriptExists(string sqlString)
        {
            // Forwards a null parameter array for plain SQL with no bind variables.
            return ScriptExists(sqlString, (OracleClientLib.OracleParameter[])null);
        }

        public bool ScriptExists(string sqlString, OracleClientLib.OracleParameter[] p)
        {
            return OracleScriptExecutor.Exists(GetConnection, sqlString, p);
        }

        public void ExecuteTransaction(List<string> SQLStringList)
        {
            OracleScriptExecutor.ExecuteSqlTran(GetConnection, SQLStringList);         
        }

        public object GetScalar(string SQLString, int Times = 0)
        {
            return GetScalar(SQLString, null, Times);
        }

        public object GetScalar(string SQLString, OracleClientLib.OracleParameter[] p, int Times = 0)
        {
            // Times and p are passed to GetSingle unchanged.
            return OracleScriptExecutor.GetSingle(GetConnection, SQLString, Times, p);   
        }

        public int ExecuteNonQuery(string SQLString)
        {
            return ExecuteNonQuery(SQLString, null);
        }

        public int ExecuteNonQuery(string SQLString, OracleClientLib.OracleParameter[] p)
        {
            return OracleScriptExecutor.ExecuteSql(GetConnection, CancellationToken.None, SQLString, p);
        }

        public int ExecuteNonQuery(CancellationToken ct, string SQLString, OracleClientLib.OracleParameter[] p)
        {
            return OracleScriptExecutor.ExecuteSql(GetConnection, ct, SQLString, p);
        }

        public void ExecuteTransaction(Dictionary<String, object> sqlStringList)
        {
            OracleScriptExecutor.ExecuteSqlTran(GetConnection, sqlStringList);
        }

        public OracleClientLib.OracleDataReader ExecuteReader(string SQLString, params OracleClientLib.OracleParameter[] p)
        {
            return OracleScriptExecutor.ExecuteReader(GetConnection, SQLString, p);
        }

        public System.Data.DataSet Query(string SQLString)
        {
            return Query(SQLString, null);
        }

        public System.Data.DataSet Query(string SQLString, OracleClientLib.OracleParameter[] p)
        {
            return OracleScriptExecutor.Query(GetConnection, SQLString, p);  
        }

        public OracleClientLib.OracleDataReader RunProcedure(string procName, params System.Data.IDataParameter[] p)
        {
            return OracleScriptExecutor.RunProcedure(GetConnection, procName, p);                
        }

        public System.Data.DataSet RunProcedure(string procName)
        {
            // Uses "dataset" as the name of the returned DataSet.
            return RunProcedure(procName, "dataset");
        }

        public System.Data.DataSet RunProcedure(string procName, string datasetName = "dataset", params IDataParameter[] p)
        {
            return OracleScriptExecutor.RunProcedure(GetConnection, procName, datasetName, p);
        }

        public int RunProcedure(string procName, IDataParameter[] p, out int rowsAffected)
        {
            // Returns the executor's result and hands back the affected row count through
            // rowsAffected.
            return OracleScriptExecutor.RunProcedure(GetConnection, procName, p, out rowsAffected);
        }
    }
}
