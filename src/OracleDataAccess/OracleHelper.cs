/*
 * Runs commands on an Oracle session through OracleSession2.ExecuteNonQuery, with command text and
 * parameter settings read from embedded string and integer tables. TestConnection catches and logs
 * failures, while the other helpers let session exceptions reach the caller.
 */
using Oracle.ManagedDataAccess.Client;

using System;
namespace OracleDataAccess
{
    public class OracleHelper
    {
        public OracleHelper()
        {
        }
        /// <summary>
        /// Reports whether a command built from the client module name and the session's current
        /// schema runs without throwing.
        /// </summary>
        public static bool TestConnection(OracleSession2 session)
        {
            // Fallback result, returned unchanged if execution throws; it is an embedded integer
            // compared against zero.
            var result = (EmbeddedDataReader.ReadInt32(80) != 0);
            string commandText = string.Format((EmbeddedStringReader.ReadInternedString(2530)), OracleSession2.ClientModuleName, session.CurrentSchema);
            try
            {
                session.ExecuteNonQuery(commandText);
                // Reached only if ExecuteNonQuery returned, so this second embedded flag stands
                // for success.
                result = (EmbeddedDataReader.ReadInt32(84) != 0);
            }
            catch (Exception ex)
            {
                // Logged with the session's profile name and not rethrown, so the caller sees only
                // the fallback result.
                Logger.Instance.Log(ex, (LogSeverity)(EmbeddedDataReader.ReadInt32(88)), session.ProfileName);
            }
            return result;
        }

        /// <summary>
        /// The two arguments become the values of two named parameters, in this order; each
        /// parameter's type and direction come from embedded integers, and nothing here catches
        /// errors.
        /// </summary>
        public static void ExecuteStoredProcedure(OracleSession2 session, string firstArgument, string secondArgument)
        {
            OracleParameter firstParameter = new OracleParameter((EmbeddedStringReader.ReadInternedString(4732)), (OracleDbType)(EmbeddedDataReader.ReadInt32(92)), firstArgument, (System.Data.ParameterDirection)(EmbeddedDataReader.ReadInt32(96)));
            OracleParameter secondParameter = new OracleParameter((EmbeddedStringReader.ReadInternedString(4747)), (OracleDbType)(EmbeddedDataReader.ReadInt32(100)), secondArgument, (System.Data.ParameterDirection)(EmbeddedDataReader.ReadInt32(104)));
            OracleParameter[] parameters = new OracleParameter[] { firstParameter, secondParameter, };
            session.ExecuteNonQuery((EmbeddedStringReader.ReadInternedString(4774)), parameters);
        }

        public static void ExecuteStatement(OracleSession2 session, string statement)
        {
            // The caller's statement goes into an embedded template and runs as a single command;
            // exceptions propagate.
            string commandText = string.Format((EmbeddedStringReader.ReadInternedString(5974)), statement);
            session.ExecuteNonQuery(commandText);
        }

        public static void ExecuteDdlStatement(OracleSession2 session, string statement)
        {
            // Same flow as ExecuteStatement; only the embedded template differs.
            string commandText = string.Format((EmbeddedStringReader.ReadInternedString(6011)), statement);
            session.ExecuteNonQuery(commandText);
        }
    }
}
