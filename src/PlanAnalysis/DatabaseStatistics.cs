/*
 * Builds SQL text and runs commands through a DatabaseSession using Oracle parameters, taking its
 * strings from ResourceStrings.DecodeString and its numeric constants from
 * EmbeddedBinaryReader.ReadInt32. The static constructor composes four statements from one shared
 * table name, two qualifiers built around a common separator, and a value column, so all four name
 * the same target. The check and flag methods each issue one command and reduce its result to a
 * bool. RunExecutionPlan passes the caller's callbacks into a cancel context, collects run
 * samples, then converts the result into plan statistics and loads the actual plan for the SQLID
 * those runs produced.
 */
using System;
using System.Data;
using System.Threading;
using Oracle.ManagedDataAccess.Client;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
using Zallevio.Module.Common.Business.DataModel;

namespace PlanAnalysis
{
	public partial class DatabaseStatistics
	{
		/// <summary>
		/// Table name spliced into each of the four statements built in the static constructor.
		/// </summary>
		private static readonly string TableName;

		private static readonly string Separator;

		private static readonly string QualifierPrefix;

		private static readonly string ValueQualifier;

		private static readonly string ValueColumn;

		private static readonly string InsertSql;

		private static readonly string UpdateSql;

		private static readonly string DeleteSql;

		private static readonly string SelectSql;

		private static readonly string ParameterName;

		/// <summary>
		/// The only static field here that is not readonly, so code elsewhere in the partial class
		/// can reassign it after the static constructor sets it.
		/// </summary>
		private static string DefaultSchema;

		public DatabaseStatistics()
		{
		}

		/// <summary>
		/// Runs once, before the type is first used. Assignment order matters: the qualifiers read
		/// Separator, and the statements read all four shared pieces, so those pieces must be set
		/// before any statement is composed.
		/// </summary>
		static DatabaseStatistics()
		{
			DatabaseStatistics.TableName = ResourceStrings.DecodeString(30320);
			DatabaseStatistics.Separator = ResourceStrings.DecodeString(30872);
			// Both qualifiers join a fragment, Separator and the same trailing fragment, so
			// changing Separator changes both of them.
			DatabaseStatistics.QualifierPrefix = string.Concat(ResourceStrings.DecodeString(32644), DatabaseStatistics.Separator, ResourceStrings.DecodeString(32769));
			DatabaseStatistics.ValueQualifier = string.Concat(ResourceStrings.DecodeString(32774), DatabaseStatistics.Separator, ResourceStrings.DecodeString(32769));
			DatabaseStatistics.ValueColumn = ResourceStrings.DecodeString(32897);
			// The array length and every slot index come from ReadInt32, and string.Concat joins
			// the slots in index order, so the final text follows those indexes rather than the
			// order of these assignments.
			string[] parts = new string[EmbeddedBinaryReader.ReadInt32(2276)];
			parts[EmbeddedBinaryReader.ReadInt32(2280)] = ResourceStrings.DecodeString(38943);
			parts[EmbeddedBinaryReader.ReadInt32(2284)] = DatabaseStatistics.TableName;
			parts[EmbeddedBinaryReader.ReadInt32(2288)] = ResourceStrings.DecodeString(39050);
			parts[EmbeddedBinaryReader.ReadInt32(2292)] = DatabaseStatistics.QualifierPrefix;
			parts[EmbeddedBinaryReader.ReadInt32(2296)] = ResourceStrings.DecodeString(39077);
			parts[EmbeddedBinaryReader.ReadInt32(2300)] = DatabaseStatistics.ValueQualifier;
			parts[EmbeddedBinaryReader.ReadInt32(2304)] = DatabaseStatistics.ValueColumn;
			parts[EmbeddedBinaryReader.ReadInt32(2308)] = ResourceStrings.DecodeString(39813);
			DatabaseStatistics.InsertSql = string.Concat(parts);
			// Uses the same pieces and slot layout as the insert text except for two fragments,
			// the fifth and the last assigned.
			string[] strArrays = new string[EmbeddedBinaryReader.ReadInt32(2312)];
			strArrays[EmbeddedBinaryReader.ReadInt32(2316)] = ResourceStrings.DecodeString(38943);
			strArrays[EmbeddedBinaryReader.ReadInt32(2320)] = DatabaseStatistics.TableName;
			strArrays[EmbeddedBinaryReader.ReadInt32(2324)] = ResourceStrings.DecodeString(39050);
			strArrays[EmbeddedBinaryReader.ReadInt32(2328)] = DatabaseStatistics.QualifierPrefix;
			strArrays[EmbeddedBinaryReader.ReadInt32(2332)] = ResourceStrings.DecodeString(39967);
			strArrays[EmbeddedBinaryReader.ReadInt32(2336)] = DatabaseStatistics.ValueQualifier;
			strArrays[EmbeddedBinaryReader.ReadInt32(2340)] = DatabaseStatistics.ValueColumn;
			strArrays[EmbeddedBinaryReader.ReadInt32(2344)] = ResourceStrings.DecodeString(40751);
			DatabaseStatistics.UpdateSql = string.Concat(strArrays);
			// The delete and select texts share their leading and trailing fragments and differ in
			// the two fragments between the shared pieces.
			string[] strArrays1 = new string[EmbeddedBinaryReader.ReadInt32(2348)];
			strArrays1[EmbeddedBinaryReader.ReadInt32(2352)] = ResourceStrings.DecodeString(40903);
			strArrays1[EmbeddedBinaryReader.ReadInt32(2356)] = DatabaseStatistics.TableName;
			strArrays1[EmbeddedBinaryReader.ReadInt32(2360)] = ResourceStrings.DecodeString(41071);
			strArrays1[EmbeddedBinaryReader.ReadInt32(2364)] = DatabaseStatistics.QualifierPrefix;
			strArrays1[EmbeddedBinaryReader.ReadInt32(2368)] = ResourceStrings.DecodeString(41146);
			strArrays1[EmbeddedBinaryReader.ReadInt32(2372)] = DatabaseStatistics.ValueQualifier;
			strArrays1[EmbeddedBinaryReader.ReadInt32(2376)] = DatabaseStatistics.ValueColumn;
			strArrays1[EmbeddedBinaryReader.ReadInt32(2380)] = ResourceStrings.DecodeString(42284);
			DatabaseStatistics.DeleteSql = string.Concat(strArrays1);
			string[] strArrays2 = new string[EmbeddedBinaryReader.ReadInt32(2384)];
			strArrays2[EmbeddedBinaryReader.ReadInt32(2388)] = ResourceStrings.DecodeString(40903);
			strArrays2[EmbeddedBinaryReader.ReadInt32(2392)] = DatabaseStatistics.TableName;
			strArrays2[EmbeddedBinaryReader.ReadInt32(2396)] = ResourceStrings.DecodeString(42379);
			strArrays2[EmbeddedBinaryReader.ReadInt32(2400)] = DatabaseStatistics.QualifierPrefix;
			strArrays2[EmbeddedBinaryReader.ReadInt32(2404)] = ResourceStrings.DecodeString(42452);
			strArrays2[EmbeddedBinaryReader.ReadInt32(2408)] = DatabaseStatistics.ValueQualifier;
			strArrays2[EmbeddedBinaryReader.ReadInt32(2412)] = DatabaseStatistics.ValueColumn;
			strArrays2[EmbeddedBinaryReader.ReadInt32(2416)] = ResourceStrings.DecodeString(42284);
			DatabaseStatistics.SelectSql = string.Concat(strArrays2);
			DatabaseStatistics.ParameterName = ResourceStrings.DecodeString(43616);
			DatabaseStatistics.DefaultSchema = ResourceStrings.DecodeString(43655);
		}

		/// <summary>
		/// Runs one query with a single parameter and returns true when the first row of the first
		/// table holds a matching value in the named column.
		/// </summary>
		public static bool CheckRecordExists(DatabaseSession connection)
		{
			OracleParameter[] oracleParameterArray = new OracleParameter[EmbeddedBinaryReader.ReadInt32(1852)];
			// The parameter's name, value, OracleDbType and direction all come from stored values
			// rather than from the caller.
			oracleParameterArray[EmbeddedBinaryReader.ReadInt32(1856)] = new OracleParameter(ResourceStrings.DecodeString(9556), (OracleDbType)EmbeddedBinaryReader.ReadInt32(1860), ResourceStrings.DecodeString(25318), (ParameterDirection)EmbeddedBinaryReader.ReadInt32(1864));
			DataSet dataSet = connection.ExecuteDataSet(ResourceStrings.DecodeString(25351), oracleParameterArray);
			// A null dataSet or a row count at or below the stored threshold short-circuits before
			// any row is read. ToUpper applies only to the returned value, so the match ignores
			// case on that side only.
			if (dataSet != null && dataSet.Tables[EmbeddedBinaryReader.ReadInt32(1868)].Rows.Count > EmbeddedBinaryReader.ReadInt32(1872) && dataSet.Tables[EmbeddedBinaryReader.ReadInt32(1876)].Rows[EmbeddedBinaryReader.ReadInt32(1880)][ResourceStrings.DecodeString(1087)].ToString().ToUpper() == ResourceStrings.DecodeString(25464))
			{
				return true;
			}
			// The fallback is not a literal false: it is true whenever the stored value is
			// nonzero.
			return EmbeddedBinaryReader.ReadInt32(1884) != 0;
		}

		/// <summary>
		/// Formats one command template with one of two values chosen by enable and executes it, so
		/// calling this changes state rather than only reading it.
		/// </summary>
		public static bool IsFlagEnabled(DatabaseSession connection, bool enable)
		{
			string str;
			if (!enable)
			{
				str = string.Format(ResourceStrings.DecodeString(25473), ResourceStrings.DecodeString(25554));
			}
			else
			{
				str = string.Format(ResourceStrings.DecodeString(25473), ResourceStrings.DecodeString(25464));
			}
			// True only when the affected-row count equals the stored value.
			return connection.ExecuteNonQuery(str) == EmbeddedBinaryReader.ReadInt32(1888);
		}

		/// <summary>
		/// Typical and All each select their own command, and the result is true only when
		/// ExecuteNonQuery returns the stored count.
		/// </summary>
		public static bool IsStatisticsEnabled(DatabaseSession connection, StatisticsLevel level)
		{
			string empty = string.Empty;
			if (level == StatisticsLevel.Typical)
			{
				empty = ResourceStrings.DecodeString(25565);
			}
			else if (level == StatisticsLevel.All)
			{
				empty = ResourceStrings.DecodeString(25646);
			}
			return connection.ExecuteNonQuery(empty) == EmbeddedBinaryReader.ReadInt32(1896);
		}

		public static void RunExecutionPlan(DatabaseSession connection, string sqlText, long timeLimit, int runCount, CancellationTokenSource cancellationTokenSource, Action<TestRunAbortType> abortCallback, Action<int> progressCallback, out PlanViewerSource planSource, out PlanStatistic planStatistic)
		{
			// The context holds the token source and both callbacks, so that the request's
			// handlers can reach them during sampling.
			DatabaseStatistics.CancelContext cancelContext = new DatabaseStatistics.CancelContext();
			cancelContext.TokenSource = cancellationTokenSource;
			cancelContext.AbortCallback = abortCallback;
			cancelContext.ProgressCallback = progressCallback;
			// Terminated and UpdateRunTimes are bound to the context's handlers, not to the raw
			// callbacks, so every notification during sampling goes through the context.
			DatabaseStatistics.PlanRunResult planRunResult = DatabaseStatistics.CollectSamples(new DatabaseStatistics.PlanRunRequest()
			{
				Helper = connection,
				SQLText = sqlText,
				Terminated = new Action(cancelContext.OnTerminated),
				UpdateRunTimes = new Action<int>(cancelContext.OnUpdateRunTimes)
			}, runCount, timeLimit, cancelContext.TokenSource);
			// The plan must be loaded after CollectSamples, because its SQLID comes only from that
			// run's result.
			planStatistic = DatabaseStatistics.ToPlanStatistic(planRunResult);
			planSource = DatabaseStatistics.LoadActualPlan(connection, planRunResult.SQLID);
		}
	}
}
