using System;
using System.Data;

using Oracle.ManagedDataAccess.Client;

using Zallevio.Connection.Oracle.Utils;

namespace Zallevio.Connection.Oracle
{
    /// <summary>
    /// Runs queries on a connection opened from a connection profile; the connection is closed when disposed.
    /// </summary>
    public class OracleQueryRunner : IDisposable
    {
        private readonly OracleConnection connection;

        public OracleQueryRunner(ConnectionProfile aConnectionProfile)
        {
            this.connection = aConnectionProfile.GetConnection();
        }

        public DataSet GetDataSet(string aSQL)
        {
            return OracleScriptExecutor.Query(() => this.connection, aSQL);
        }

        public void Dispose()
        {
            this.connection.Dispose();
        }
    }
}
