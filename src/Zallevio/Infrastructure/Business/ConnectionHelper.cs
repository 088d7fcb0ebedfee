/*
 * Extension methods that query an Oracle database through a connection profile or connection
 * model: they list database users, narrow them to Oracle-maintained users and their names, and
 * read the server's current date. Each call opens and disposes its own DatabaseSession. The
 * filtering methods build on GetDatabaseUsers, so every call runs the user query again.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using EmbeddedResources;
using Zallevio.Connection.Oracle;
using Zallevio.Connection.Oracle.Utils;
using Zallevio.ConnectionManager.Interfaces;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
using Zallevio.DatabaseFeatureWrapper.Oracle;

namespace Zallevio.Infrastructure.Business
{
    public static class ConnectionHelper
    {
        /// <summary>
        /// The double-quoted aliases keep their exact case as result column names.
        /// </summary>
        private static readonly string GET_USER_QUERY = @"SELECT USER_ID ""UserID"", USERNAME ""UserName"", ORACLE_MAINTAINED ""ORACLE_MAINTAINED"" FROM ALL_USERS";
        /// <summary>
        /// Reads only the current user's row and has no ORACLE_MAINTAINED column.
        /// </summary>
        private static readonly string MIN_GET_USER_QUERY = @"SELECT USER_ID ""UserID"", USERNAME ""UserName"" FROM USER_USERS";
        /// <summary>
        /// GetAllUser
        /// </summary>
        /// <param name="aConnProfile"></param>
        /// <returns></returns>
        public static IEnumerable<DatabaseUser> GetDatabaseUsers(this ConnectionProfile aConnProfile)
        {
            #region Get Query by version
            string queryString = string.Empty;
            // For example, major version 12 or 19 gets the ALL_USERS query, while 11 gets the
            // USER_USERS one.
            if (new DatabaseVersion(aConnProfile.DBVersion).Major >=12)
            {
                queryString = GET_USER_QUERY;
            }
            else
            {
                queryString = MIN_GET_USER_QUERY;
            }
            #endregion
            try
            {
                using (DatabaseSession helper = new DatabaseSession(aConnProfile))
                {
                    using (OracleDataReader reader = helper.ExecuteReader(queryString))
                    {
                        // ToList reads every row before the reader and session are disposed; a
                        // lazy sequence would be read after they closed.
                        return reader.ToDotnetObjectList<DatabaseUser>().ToList();
                    }
                }
               
            }
            catch (Exception aEx)
            {
                ErrorLogger.Instance
                        .CaptureLog(aEx, ErrorCategory.Connection_Manager,
                        aConnProfile.Name);
                // A bare throw rethrows with the original stack trace once the error is logged
                // against the profile name.
                throw;
            }
        }



        /// <summary>
        /// return Only SYSTEM Users
        /// </summary>
        /// <param name="aConnProfile"></param>
        /// <returns></returns>
        public static IEnumerable<DatabaseUser> GetAllSystemUsers(this ConnectionProfile aConnProfile)
        {
            var allUsers = GetDatabaseUsers(aConnProfile);
            if (CollectionChecker.IsNullOrEmpty(allUsers))
            {
                // Returns null rather than an empty list, so callers must check for null.
                return null;
            }
            // The flag can only come from ORACLE_MAINTAINED, which only the version 12 and later
            // query selects.
            return allUsers.Where(c => c.IsOracleMaintained).ToList();
        }


        /// <summary>
        /// get system user name list
        /// </summary>
        /// <param name="aConnProfile"></param>
        /// <returns></returns>
        public static IEnumerable<string> GetSystemUserNames(this ConnectionProfile aConnProfile)
        {
            var allUsers = GetAllSystemUsers(aConnProfile);
            if (!CollectionChecker.IsNullOrEmpty(allUsers))
            {
                return allUsers.Select(c => c.UserName).ToList();
            }
            // Also returns null when the profile has no system users.
            return null;
        }

        public static DateTime GetSysDate(this IConnectionDataModel aConn)
        {
            using (DatabaseSession helper = 
                new DatabaseSession(aConn.Connection))
            {
                // The cast assumes the scalar result is a DateTime; the session is disposed after
                // the value is returned.
                return (DateTime)helper.ExecuteScalar(
                    string.Format(SQLDetail.LS_STR_SQLQUERY_SELECT, "sysdate", "dual"),
                    true);
            }
        }

    }
}
