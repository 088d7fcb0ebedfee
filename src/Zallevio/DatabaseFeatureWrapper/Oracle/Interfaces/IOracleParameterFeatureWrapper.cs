using System;
using System.Data.Common;

using Zallevio.DatabaseFeatureWrapper.Oracle.Models;
using Zallevio.Connection.Oracle;

using System.Collections.Generic;

namespace Zallevio.DatabaseFeatureWrapper.Oracle.Interfaces
{
    /// <summary>
    /// TOP-7071 T-SQLDEV :: Database Advisor
    /// The interface to manage Database Advisor.
    /// </summary>
    public interface IOracleParameterFeatureWrapper
    {
        /// <summary>
        /// Get the database parameters.
        /// </summary>
        /// <param name="aProfile">Connection profile.</param>
        /// <returns>All database parameters.</returns>
        IList<OracleParameterModel> GetParameters(ConnectionProfile aProfile);

        /// <summary>
        /// Get the specific database parameters by parameter number.
        /// </summary>
        /// <param name="aProfile">Connection profile.</param>
        /// <param name="aParamNums">Parameter number of the database parameter.</param>
        /// <returns>Specific database parameters.</returns>
        IList<OracleParameterModel> GetParameters(ConnectionProfile aProfile, params string[] aParamNums);

        /// <summary>
        /// Update the value of the database parameter.
        /// </summary>
        /// <param name="aProfile">Connection profile.</param>
        /// <param name="aParamName">Parameter name of the database parameter.</param>
        /// <param name="aParamValue">Value of the database parameter.</param>
        void UpdateParameter(ConnectionProfile aProfile, string aParamName, Object aParamValue);

        /// <summary>
        /// Get the value of the AWR retention parameter(in days).
        /// </summary>
        /// <param name="aProfile">Connection profile.</param>
        /// <returns>Parameter value of the AWR retention.</returns>
        int GetPlanRetentionParameters(ConnectionProfile aProfile);
    }
}
