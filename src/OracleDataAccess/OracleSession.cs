/*
 * Owns an OracleSession2 created from a connection profile and disposes of it when this session is
 * disposed.
 */
using System;

using Zallevio.Connection.Oracle;

namespace OracleDataAccess
{
    public class OracleSession : IDisposable
    {
        private bool disposed;
        private readonly OracleSession2 dbHelper;

        /// <summary>
        /// Only code in the same assembly can create sessions.
        /// </summary>
        internal OracleSession(ConnectionProfile profile)
        {
            dbHelper = new OracleSession2(profile);
        }

        internal OracleSession2 DBHelper => dbHelper;
        public void Dispose()
        {
            DBHelper?.Dispose();
        }
    }
}
