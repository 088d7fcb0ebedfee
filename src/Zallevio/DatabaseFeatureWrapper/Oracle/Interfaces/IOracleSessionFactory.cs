using System.Data.Common;

using Zallevio.Connection.Oracle;
using OracleDataAccess;
using Zallevio.DatabaseFeatureWrapper.Oracle.Models;


namespace Zallevio.DatabaseFeatureWrapper.Oracle.Interfaces
{
    /// <summary>
    /// TOP-7071 T-SQLDEV :: Database Advisor
    /// The interface to create oracle sessions.
    /// </summary>
    public interface IOracleSessionFactory
    {
        /// <summary>
        /// Create oracle session.
        /// </summary>
        /// <param name="aProfile">Connection profile.</param>
        /// <returns>Oracle session.</returns>
        OracleSession Create(ConnectionProfile aProfile);
    }
}
