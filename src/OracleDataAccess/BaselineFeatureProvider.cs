/*
 * Reads baseline records and baseline plan text from an Oracle database, and drops baselines. Each
 * public call opens its own OracleSession2 from the connection profile, runs a query through
 * ExecuteReader and disposes the session before returning, so no connection state is kept between
 * calls. Rows are turned into BaselineModel objects by CreateBaseline, which reads each column
 * through GetReaderValue so that database NULLs become null. Plan text is fetched with a query
 * built by String.Format, after EscapeLiteral has doubled the quotes in the handle and plan name.
 * Both DropBaseline overloads hand the work to dropBaseline, one with a fresh session and one with
 * the caller's session.
 */
using System;

using Zallevio.Connection.Oracle;

using Oracle.ManagedDataAccess.Client;

using System.ComponentModel.Composition;

using Zallevio.DatabaseFeatureWrapper.Oracle.Models;
using System.Collections.Generic;
using Zallevio.Connection.Oracle.Utils;
using Zallevio.DatabaseFeatureWrapper.Oracle.Interfaces;
using System.Linq;
using System.Text;

namespace OracleDataAccess
{
	/// <summary>
	/// Wrapper for baseline object operations
	/// </summary>
	[Export(typeof(IBaselineFeatureWrapper))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	internal partial class BaselineFeatureProvider : IBaselineFeatureWrapper
	{
		#region IBaselineFeatureWrapper Members

		/// <summary>
		/// Gets all baseline which exists in the database
		/// </summary>
		/// <param name="aProfile">Connection profile</param>
		/// <returns>List of baseline objects</returns>
		public IList<BaselineModel> GetAllBaselines(ConnectionProfile aProfile)
		{
			// Starts empty, so a query with no rows returns an empty list rather than null.
			IList<BaselineModel> baselines = new List<BaselineModel>();

			// The list is filled completely inside the using block, so every row has been read
			// before the session is disposed.
			using (OracleSession2 _dbHelper = new OracleSession2(aProfile))
			{
				using (OracleDataReader dr = _dbHelper.ExecuteReader(OracleQueries.BASELINE_GET, new OracleParameter[0]))
				{

					while (dr.Read())
					{
						BaselineModel baseline = CreateBaseline(dr);
						baselines.Add(baseline);
					}
				}

				return baselines;
			}
		}

		/// <summary>
		/// Creates baseline model from given DB object
		/// </summary>
		/// <param name="aDataReader">OracleDataReader</param>
		/// <returns>Baseline model</returns>
		BaselineModel CreateBaseline(OracleDataReader aDataReader)
		{
			// Flag columns count as true only for the exact text "YES"; NULL, "NO" or any other
			// text gives false. Numeric and date columns use "as", so a NULL, or a value of
			// another runtime type such as a boxed int, becomes null instead of throwing.
			return new BaselineModel()
			{
				SIGNATURE = GetReaderValue(aDataReader, "SIGNATURE") as decimal?,
				SQL_HANDLE = GetReaderValue(aDataReader, "SQL_HANDLE") as string,
				SQL_TEXT = GetReaderValue(aDataReader, "SQL_TEXT") as string,
				PLAN_NAME = GetReaderValue(aDataReader, "PLAN_NAME") as string,
				CREATOR = GetReaderValue(aDataReader, "CREATOR") as string,
				ORIGIN = GetReaderValue(aDataReader, "ORIGIN") as string,
				PARSING_SCHEMA_NAME = GetReaderValue(aDataReader, "PARSING_SCHEMA_NAME") as string,
				DESCRIPTION = GetReaderValue(aDataReader, "DESCRIPTION") as string,
				VERSION = GetReaderValue(aDataReader, "VERSION") as string,
				CREATED = GetReaderValue(aDataReader, "CREATED") as DateTime?,
				LAST_MODIFIED = GetReaderValue(aDataReader, "LAST_MODIFIED") as DateTime?,
				LAST_EXECUTED = GetReaderValue(aDataReader, "LAST_EXECUTED") as DateTime?,
				LAST_VERIFIED = GetReaderValue(aDataReader, "LAST_VERIFIED") as DateTime?,
				ENABLED = GetReaderValue(aDataReader, "ENABLED") as string == "YES",
				ACCEPTED = GetReaderValue(aDataReader, "ACCEPTED") as string == "YES",
				FIXED = GetReaderValue(aDataReader, "FIXED") as string == "YES",
				AUTOPURGE = GetReaderValue(aDataReader, "AUTOPURGE") as string == "YES",
				ADAPTIVE = GetReaderValue(aDataReader, "ADAPTIVE") as string == "YES",
				OPTIMIZER_COST = GetReaderValue(aDataReader, "OPTIMIZER_COST") as decimal?,
				MODULE = GetReaderValue(aDataReader, "MODULE") as string,
				ACTION = GetReaderValue(aDataReader, "ACTION") as string,
				EXECUTIONS = GetReaderValue(aDataReader, "EXECUTIONS") as decimal?,
				ELAPSED_TIME = GetReaderValue(aDataReader, "ELAPSED_TIME") as decimal?,
				CPU_TIME = GetReaderValue(aDataReader, "CPU_TIME") as decimal?,
				BUFFER_GETS = GetReaderValue(aDataReader, "BUFFER_GETS") as decimal?,
				DISK_READS = GetReaderValue(aDataReader, "DISK_READS") as decimal?,
				DIRECT_WRITES = GetReaderValue(aDataReader, "DIRECT_WRITES") as decimal?,
				ROWS_PROCESSED = GetReaderValue(aDataReader, "ROWS_PROCESSED") as decimal?,
				FETCHES = GetReaderValue(aDataReader, "FETCHES") as decimal?,
				END_OF_FETCH_COUNT = GetReaderValue(aDataReader, "END_OF_FETCH_COUNT") as decimal?
			};
		}

		/// <summary>
		/// GetOrdinal throws if the query result has no column with this name, so every column that
		/// CreateBaseline reads must be present in the result.
		/// </summary>
		private object GetReaderValue(OracleDataReader aDataReader, string aColumnName)
		{
			int idx = aDataReader.GetOrdinal(aColumnName);
			// Turns a DBNull into a plain null so that the "as" casts in the caller give null or
			// false.
			return (aDataReader.IsDBNull(idx)) ? null : aDataReader.GetValue(idx);
		}

		/// <summary>
		/// Gets baseline plan as a string
		/// </summary>
		/// <param name="aProfile">Connection profile</param>
		/// <param name="aSQLHandle">Sql handle</param>
		/// <param name="aPlanName">Plan name</param>
		/// <returns>Baseline plan as string</returns>
		public string GetBaselinePlan(ConnectionProfile aProfile, string aSQLHandle, string aPlanName)
		{
			using (OracleSession2 _dbHelper = new OracleSession2(aProfile))
			{
				StringBuilder _originalPlanStringBuilder = new StringBuilder();
				// Handle and plan name are written into the SQL text itself, not passed as bind
				// parameters, which is why both go through EscapeLiteral first. No OracleParameter
				// values are supplied.
				using (OracleDataReader dr = _dbHelper.ExecuteReader(String.Format(OracleQueries.BASELINE_PLAN_GET_WITH_PLANNAME_SQLHANDLE_PLANTABLE, BaselineColumnNames.PLANTABLE_OUTPUT, EscapeLiteral(aSQLHandle), EscapeLiteral(aPlanName)), new OracleParameter[0]))
				{
					while (dr.Read())
					{
						// The ordinal is looked up again on every row even though it stays the
						// same for the whole reader.
						int idx = dr.GetOrdinal(BaselineColumnNames.PLANTABLE_OUTPUT);
						if (!dr.IsDBNull(idx))
						{
							//Each plan row is appended with a new line character.
							_originalPlanStringBuilder.AppendLine(dr.GetValue(idx).ToString());
						}
					}
				}

				// Returns an empty string when there are no rows or every output value is NULL.
				return _originalPlanStringBuilder.ToString();
			}
		}

		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. it's
		/// becomes it''s. Null stays null, and String.Format then writes it as empty text.
		/// </summary>
		private static string EscapeLiteral(string aValue)
		{
			return aValue == null ? null : aValue.Replace("'", "''");
		}

		/// <summary>
		/// Drops baseline object from database
		/// </summary>
		/// <param name="aProfile">Connection profile</param>
		/// <param name="aSQLHandle">Sql Handle</param>
		/// <param name="aPlanName">Plan name</param>
		/// <returns>True if deletion is succeeded</returns>
		public bool DropBaseline(ConnectionProfile aProfile, int aSQLHandle, string aPlanName)
		{
			using (OracleSession2 _dbHelper = new OracleSession2(aProfile))
			{
				// The session is disposed after dropBaseline returns, so the drop must finish
				// within this call.
				return dropBaseline(_dbHelper, aSQLHandle, aPlanName);
			}
		}

		/// <summary>
		/// Drops baseline object from database
		/// </summary>
		/// <param name="aSession">Connection session</param>
		/// <param name="aSQLHandle">Sql Handle</param>
		/// <param name="aPlanName">Plan name</param>
		/// <returns>True if deletion is succeeded</returns>
		public bool DropBaseline(OracleSession aSession, int aSQLHandle, string aPlanName)
		{
			// Uses the caller's session and does not dispose it, so the caller keeps ownership of
			// the connection.
			return dropBaseline(aSession.DBHelper, aSQLHandle, aPlanName);
		}

		#endregion
	}
}
