/*
 * Extension methods on ConnectionProfile that build Oracle connections through ConnectionFactory.
 * ConnectToDatabase builds one with auto-connect on and closes it at once, and
 * DisconnectToDataBase clears the connection pool for the profile. An OracleException from either
 * method is rethrown unchanged to the caller.
 */
using Oracle.ManagedDataAccess.Client;

using Support;

namespace Zallevio.Connection.Oracle.Utils
{
    public static class ConnectionManagerHelper
    {
        /// <summary>
        /// Connect to Database using Connection Profile
        /// </summary>
        /// <param name="entity">Connection Profile</param>
        public static void ConnectToDatabase(this ConnectionProfile entity)
        {
            try
            {
                using (OracleConnection accessibleConnection = entity.GetConnection())
                {
                    accessibleConnection.Close();
                }
            }
            catch (OracleException)
            {
                throw;
            }
        }

        public static void DisconnectToDataBase(this ConnectionProfile entity)
        {
            try
            {
                using (OracleConnection nonAccessibleConnection = entity.GetConnection(false))
                {
                    // ClearPool drops the pooled connections for this connection's connection
                    // string, so later connections for the profile are newly created rather than
                    // reused.
                    OracleConnection.ClearPool(nonAccessibleConnection);
                    nonAccessibleConnection.Close();
                    nonAccessibleConnection.Dispose();
                }
            }
            catch (OracleException)
            {
                throw;
            }
        }

        public static OracleConnection GetConnection(this ConnectionProfile entity, bool aAutoConnect = true)
        {
            return new ConnectionFactory(entity).CreateConnection(aAutoConnect);
        }
    }
}
