using System.Data.Common;

using Zallevio.DatabaseFeatureWrapper.Oracle.Models;
using Zallevio.Connection.Oracle;
using OracleDataAccess;

using System.Collections.Generic;

namespace Zallevio.DatabaseFeatureWrapper.Oracle.Interfaces
{
    /// <summary>
    /// The interface to manage execution plan baseline.
    /// </summary>
    public interface IBaselineFeatureWrapper
    {
        /// <summary>
        /// Get all baselines.
        /// </summary>
        /// <param name="aProfile">Connection profile.</param>
        /// <returns>All baselines.</returns>
        IList<BaselineModel> GetAllBaselines(ConnectionProfile aProfile);

        /// <summary>
        /// Get baseline plan by sql handle and plan name.
        /// </summary>
        /// <param name="aProfile">Connection profile.</param>
        /// <param name="aSQLHandle">SQL handle.</param>
        /// <param name="aPlanName">SQL plan name.</param>
        /// <returns>XML request to create the baseline.</returns>
        string GetBaselinePlan(ConnectionProfile aProfile, string aSQLHandle, string aPlanName);

        /// <summary>
        /// Drop the baseline.
        /// </summary>
        /// <param name="aProfile">Connection profile.</param>
        /// <param name="aSQLHandle">SQL handle.</param>
        /// <param name="aPlanName">SQL plan nmae.</param>
        /// <returns>true if drop process succeded. false if there is a failure while dropping.</returns>
        bool DropBaseline(ConnectionProfile aProfile, int aSQLHandle, string aPlanName);

        /// <summary>
        /// TOP-7548 T-SQLDEV :: Execution Plan Fixing 
        /// Drop the baseline.
        /// </summary>
        /// <param name="aSession">Oracle session.</param>
        /// <param name="aSQLHandle">SQL handle.</param>
        /// <param name="aPlanName">SQL plan nmae.</param>
        /// <returns>true if drop process succeded. false if there is a failure while dropping.</returns>
        bool DropBaseline(OracleSession aSession, int aSQLHandle, string aPlanName);
    }
}
