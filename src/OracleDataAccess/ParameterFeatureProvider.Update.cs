using System;
using Zallevio.Connection.Oracle;

namespace OracleDataAccess
{
    partial class ParameterFeatureProvider
    {
        public void UpdateParameter(ConnectionProfile aProfile, string aParamName, Object aParamValue)
        {
            string value = aParamValue is string ? "'" + ((string)aParamValue).Replace("'", "''") + "'" : Convert.ToString(aParamValue);
            using (OracleSession2 _dbHelper = new OracleSession2(aProfile))
            {
                _dbHelper.ExecuteNonQuery(string.Format(ParameterQueries.PARAMETER_UPDATE, aParamName, value));
            }
        }
    }
}
