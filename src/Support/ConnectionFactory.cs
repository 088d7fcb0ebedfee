/*
 * Builds an Oracle connection string from a stored profile and returns either an unopened
 * connection or one opened after ORACLE_HOME is pointed at the default Oracle home.
 * CreateConnection builds the string and, when asked to connect, passes it to OpenConnection,
 * which also accepts any string directly.
 */
using System;

using Oracle.ManagedDataAccess.Client;

using Zallevio.Common.Business.DataModel;
using Zallevio.Connection.Oracle;

namespace Support
{
    internal class ConnectionFactory
    {
        private readonly ConnectionProfile entity;

        public ConnectionFactory(ConnectionProfile entity)
        {
            this.entity = entity;
        }

        /// <summary>
        /// Name of the process environment variable that OpenConnection writes.
        /// </summary>
        static string strOraTNSHomeEnvName = "ORACLE_HOME";

        #region GetConnection

        public OracleConnection CreateConnection(bool aAutoConnect)
        {
            string connectionString = BuildConnectionString(entity);
            if (!aAutoConnect)
            {
                return new OracleConnection(connectionString);
            }
            return OpenConnection(connectionString);
        }


        public OracleConnection OpenConnection(string aConnectionString)
        {
            try
            {
                // Use default home
                var home = OracleHomeProvider.GetDefaultOracleHome();
                if (home != null)
                {
                    var homePath = home.Path;
                    // The variable is rewritten only when it is missing or differs from the
                    // default home's path. It is set for the whole process, not just this
                    // connection.
                    if (Environment.GetEnvironmentVariable(strOraTNSHomeEnvName) == null ||
                       !Environment.GetEnvironmentVariable(strOraTNSHomeEnvName).Equals(homePath))
                    {
                        Environment.SetEnvironmentVariable(strOraTNSHomeEnvName, homePath);
                    }
                }

                OracleConnection accessibleConnection = new OracleConnection(aConnectionString);
                // Open runs after the variable has been set.
                accessibleConnection.Open();
                return accessibleConnection;
            }
            catch (OracleException aOe)
            {
                throw aOe;
            }
        }

        #endregion


        #region Private methods

        private static string BuildConnectionString(ConnectionProfile entity)
        {
            string strConnection = "";
            strConnection = String.Format("User Id={0};Password={1};Data Source={2};", entity.User, entity.Password, entity.Profile.ToFormatString());
            // With None the result is just "User Id=..;Password=..;Data Source=..;". Any other
            // mode appends "DBA Privilege=" followed by the enum member's name.
            if (entity.Authentication != LoginAuthenticationMode.None)
            {
                strConnection += String.Format("DBA Privilege={0};", entity.Authentication.ToString());
            }
            return strConnection;
        }

        #endregion
    }
}
