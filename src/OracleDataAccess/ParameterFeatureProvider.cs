/*
 * Reads database parameter rows with a query built from ParameterQueries constants and turns each
 * row into an OracleParameterModel, and separately reads a plan retention value as an integer. The
 * class is exported as a shared MEF part, so importers get one instance. Each public call opens
 * its own OracleSession2 from the given profile and disposes it before returning.
 */
using Zallevio.Connection.Oracle;

using Oracle.ManagedDataAccess.Client;

using System.ComponentModel.Composition;

using Zallevio.DatabaseFeatureWrapper.Oracle.Models;
using System.Collections.Generic;
using System.Data;
using Zallevio.Connection.Oracle.Utils;
using Zallevio.DatabaseFeatureWrapper.Oracle.Interfaces;
using System.Linq;
using System.Text;

namespace OracleDataAccess
{
    [Export(typeof(IOracleParameterFeatureWrapper))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    partial class ParameterFeatureProvider : IOracleParameterFeatureWrapper
    {
        #region Members        
        public IList<OracleParameterModel> GetParameters(ConnectionProfile aProfile)
        {
            // Passes a null name array, so the overload below skips the name filter and runs the
            // base query on its own.
            return this.GetParameters(aProfile, null);
        }

        public IList<OracleParameterModel> GetParameters(ConnectionProfile aProfile, params string[] aParamNames)
        {
            var _returnValue = new List<OracleParameterModel>();
            StringBuilder _query = new StringBuilder(ParameterQueries.PARAMETER_GET);
            var _parameters = new List<OracleParameter>();

            if (!CollectionHelper.IsNullOrEmpty(aParamNames))
            {
                // Each name becomes a bind variable so that names are bound rather than written
                // into the SQL text; e.g. names {"a","b"} become p0 and p1, joined as ":p0,:p1"
                // and placed into the PARAMETER_GET_BY_NAMES format appended to the base query.
                _parameters.AddRange(aParamNames.Select((name, index) => new OracleParameter("p" + index, name)));
                _query.AppendFormat(ParameterQueries.PARAMETER_GET_BY_NAMES, string.Join(",", _parameters.Select(p => ":" + p.ParameterName)));
            }

            // The reader is nested inside the session, so the reader is disposed before the
            // session that produced it.
            using (OracleSession2 _oracleHelper = new OracleSession2(aProfile))
            {
                using (OracleDataReader dr = _oracleHelper.ExecuteReader(_query.ToString(), _parameters.ToArray()))
                {
                    while (dr.Read())
                    {
                        // One model is added per row, in the order the query returns them.
                        OracleParameterModel parameter = this.CreateParameter(dr);
                        _returnValue.Add(parameter);
                    }
                }
            }

            return _returnValue;
        }

        public int GetPlanRetentionParameters(ConnectionProfile aProfile)
        {
            using (OracleSession2 _dbHelper = new OracleSession2(aProfile))
            {
                // The scalar is converted through ToString and int.Parse, so a null result throws
                // NullReferenceException and non-integer text throws FormatException.
                return int.Parse(_dbHelper.GetScalar(ParameterQueries.GET_PLAN_RETENTION, (int)CommandType.Text).ToString());
            }
        }

        #region Private methods
        OracleParameterModel CreateParameter(OracleDataReader aDataReader)
        {
            // NUM and HASH are cast straight to decimal, so a NULL in either column throws, while
            // the string columns simply become null.
            return new OracleParameterModel()
            {
                NUM = (decimal)GetReaderValue(aDataReader, "NUM"),
                NAME = GetReaderValue(aDataReader, "NAME") as string,
                VALUE = GetReaderValue(aDataReader, "VALUE") as string,
                DISPLAY_VALUE = GetReaderValue(aDataReader, "DISPLAY_VALUE") as string,
                ISDEFAULT = GetReaderValue(aDataReader, "ISDEFAULT") as string,
                ISSES_MODIFIABLE = GetReaderValue(aDataReader, "ISSES_MODIFIABLE") as string,
                ISSYS_MODIFIABLE = GetReaderValue(aDataReader, "ISSYS_MODIFIABLE") as string,
                ISINSTANCE_MODIFIABLE = GetReaderValue(aDataReader, "ISINSTANCE_MODIFIABLE") as string,
                ISMODIFIED = GetReaderValue(aDataReader, "ISMODIFIED") as string,
                ISADJUSTED = GetReaderValue(aDataReader, "ISADJUSTED") as string,
                ISDEPRECATED = GetReaderValue(aDataReader, "ISDEPRECATED") as string,
                ISBASIC = GetReaderValue(aDataReader, "ISBASIC") as string,
                DESCRIPTION = GetReaderValue(aDataReader, "DESCRIPTION") as string,
                UPDATE_COMMENT = GetReaderValue(aDataReader, "UPDATE_COMMENT") as string,
                HASH = (decimal)GetReaderValue(aDataReader, "HASH"),
            };
        }

        private object GetReaderValue(OracleDataReader aDataReader, string aColumnName)
        {
            // The column is looked up by name for every row; GetOrdinal throws if the result set
            // lacks that column.
            int idx = aDataReader.GetOrdinal(aColumnName);
            // DBNull is turned into plain null so the casts and as-conversions above can handle
            // missing values.
            return (aDataReader.IsDBNull(idx)) ? null : aDataReader.GetValue(idx);
        }
        #endregion
        #endregion
    }
}
