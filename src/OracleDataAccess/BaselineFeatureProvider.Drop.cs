using System.Data;
using Oracle.ManagedDataAccess.Client;

namespace OracleDataAccess
{
	internal partial class BaselineFeatureProvider
	{
		/// <summary>
		/// Drops the baseline plan named <paramref name="aPlanName"/> (a plan name identifies its baseline).
		/// </summary>
		private bool dropBaseline(OracleSession2 aSession, int aSQLHandle, string aPlanName)
		{
			OracleParameter dropped = new OracleParameter("ret", OracleDbType.Int32, ParameterDirection.Output);
			OracleParameter planName = new OracleParameter("plan_name", OracleDbType.Varchar2, aPlanName, ParameterDirection.Input);
			aSession.ExecuteNonQuery(OracleQueries.BASELINE_DROP, new[] { dropped, planName });
			return dropped.Value != null && int.Parse(dropped.Value.ToString()) > 0;
		}
	}
}
