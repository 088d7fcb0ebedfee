/*
 * Turns a test run's SQL into a wrapped statement, runs a measurement under a timer, and converts
 * the captured run figures into plan statistics. BuildStatement chooses by statement type:
 * explain, select, insert and update text is wrapped directly. Any other text first goes through
 * GetColumnInfos, which prepares a table named from TestRunName and ParameterName, explains the
 * SQL into it and reads back column descriptions for the wrapper. RunWithTimeout drives
 * CaptureContainer while a timer calling OnTimeout can end the run, and it reports how the run
 * stopped through the request's AbortType.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using Zallevio.ConnectionManager.Interfaces;
using Zallevio.DatabaseFeatureWrapper.Oracle;
using Zallevio.Infrastructure.Business;
using Zallevio.Infrastructure.Interface;
using Zallevio.Module.Common.Business;
using Zallevio.Module.Common.Business.DataModel;
using System.Threading;
using Zallevio.Module.Common.Interface;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
using gudusoft.gsqlparser;
using Zallevio.Connection.Oracle;

namespace PlanAnalysis
{
    public partial class DatabaseStatistics
    {
        /// <summary>
        /// Copies each measured counter from the run result into a new PlanStatistic one field at a
        /// time, so a counter added to both types is only carried over once a line is added here.
        /// </summary>
        private static PlanStatistic ToPlanStatistic(PlanRunResult dr)
        {
            var ps = new PlanStatistic();
            ps.RowCount = dr.RowCount;
            ps.ResponseTime = dr.ResponseTime;
            ps.ElapsedTime = dr.ElapsedTime;
            ps.LogicalReads = dr.LogicalReads;
            ps.CPUUsedByThisSession = dr.CPUUsedByThisSession;
            ps.ConsistentGets = dr.ConsistentGets;
            ps.PhysicalReads = dr.PhysicalReads;
            ps.ConsistentChanges = dr.ConsistentChanges;
            ps.TableScanShortTables = dr.TableScanShortTables;
            ps.TableScanLongTables = dr.TableScanLongTables;
            ps.TablesScanRows = dr.TablesSanRows;
            ps.TablesScanBlocks = dr.TablesSanBlocks;
            ps.TableFetchByRowId = dr.TableFetchByRowId;
            ps.TableFetchContinue = dr.TableFetchContinue;
            ps.IMScanCUsNoMemcompress = dr.IMScanCUsNoMemcompress;
            ps.IMScanCUsForDml = dr.IMScanCUsForDml;
            ps.IMScanCUsForQueryLow = dr.IMScanCUsForQueryLow;
            ps.IMScanCUsForQueryHigh = dr.IMScanCUsForQueryHigh;
            ps.IMScanCUsForCapacityLow = dr.IMScanCUsForCapacityLow;
            ps.IMScanCUsForCapacityHigh = dr.IMScanCUsForCapacityHigh;
            ps.IMScanRows = dr.IMScanRows;
            ps.IMScanRowsValid = dr.IMScanRowsValid;
            ps.IMScanCUsPruned = dr.IMScanCUsPruned;
            ps.ParseTimeCPU = dr.ParseTimeCPU;
            ps.ParseTimeElapsed = dr.ParseTimeElapsed;
            ps.MemorySorts = dr.MemorySorts;
            ps.DiskSorts = dr.DiskSorts;
            ps.RowsSorts = dr.RowsSorts;
            ps.DBTime = dr.DBTime;
            return ps;
        }

        /// <summary>
        /// Returns the captured result, or null when the token was cancelled; any other failure
        /// cancels the shared token and is rethrown.
        /// </summary>
        private static PlanRunResult RunWithTimeout(ref PlanRunRequest context, long measurementCount, CancellationTokenSource tokenSource)
        {
            // The two callbacks handed to the container write into this object, so its fields hold
            // whatever the run reported.
            OutcomeCapture outcome = new OutcomeCapture();
            outcome.Result = null;
            outcome.Error = null;

            CaptureContainer container = new CaptureContainer(context.Helper
                , context.SQLText
                , tokenSource
                , new StatisticsCallback(outcome.OnStatistics)
                , new ErrorCallback(outcome.OnError));

            Timer allWaitTimer = null;

            try
            {
                // The first timeout fires after measurementCount milliseconds. The request is the
                // timer state that OnTimeout receives.
                allWaitTimer = new Timer(new TimerCallback(OnTimeout), context, measurementCount, (long)EmbeddedBinaryReader.ReadInt32(1916));

                // The outcome is read right after this call returns, so the success or error
                // callback must have run by then.
                container.CaptureStats(null);

                if (outcome.Error != null)
                {
                    throw outcome.Error;
                }

                return outcome.Result;
            }
            catch (Exception ex)
            {
                ErrorLogger.Instance.Write(ex, LogCategory.Error, String.Empty);

                // Cancellation is treated as a normal stop, not a failure. An AbortType of
                // TerminatedByCriteria is left as it is, and any other value becomes UserAborted.
                if (tokenSource.IsCancellationRequested)
                {
                    if (context.AbortType != TestRunAbortType.TerminatedByCriteria)
                    {
                        context.AbortType = TestRunAbortType.UserAborted;
                    }
                    return null;
                }

                // Cancels the shared token before rethrowing so that other work watching the same
                // source also stops.
                tokenSource.Cancel();
                throw ex;
            }
            finally
            {
                if (allWaitTimer != null)
                {
                    // Dispose(WaitHandle) returns true and later signals the event once pending
                    // callbacks finish. Waiting on it means OnTimeout cannot still be running or
                    // start after this method returns.
                    using (var timerDone = new ManualResetEvent(false))
                    {
                        if (allWaitTimer.Dispose(timerDone))
                        {
                            timerDone.WaitOne();
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Marks the request as ended by criteria before raising Terminated, so a catch block that
        /// sees the cancellation finds TerminatedByCriteria already set.
        /// </summary>
        private static void OnTimeout(object state)
        {
            PlanRunRequest context = (PlanRunRequest)state;
            context.AbortType = TestRunAbortType.TerminatedByCriteria;
            context.Terminated?.Invoke();
        }

        private static string ExtractObjectName(string connectionString)
        {
            if (String.IsNullOrEmpty(connectionString))
            {
                throw new ArgumentException("dblink string is null");
            }

            string result = connectionString;

            string[] splits = result.Split(new char[] { '@' });

            // Single throws when there is no non-empty part, or more than one, so "x@y" fails.
            String name = splits.Single(p => p.Length > 0);
            string[] ssplits = name.Split(new char[] { '.' });
            return ssplits.Last();
        }

        private static PlanViewerSource LoadActualPlan(DatabaseSession helper, string sqlId)
        {
            String plan;
            IEnumerable<PlanStep> source;
            OraclePlanHelper.GetActualPlan(helper, sqlId, out plan, out source);

            // Returns null when the plan text is empty or no steps came back, so callers must
            // handle a missing plan.
            if (String.IsNullOrEmpty(plan) || source == null)
            {
                return null;
            }

            return new PlanViewerSource(plan, source);
        }

        public static string BuildStatement(DatabaseSession helper, string sqlText, List<string> binds, List<BindVariable> bindArgu, TestRunExecuteMode mode)
        {
            string statementFull;
            TSqlStatementType sqlType = SqlUtil.GetStatementType(sqlText);

            // Explain, select, insert and update text is wrapped as it is. Every other type needs
            // column descriptions taken from an explain, which has to go through the database.
            if (sqlType == TSqlStatementType.sstExplain || sqlType == TSqlStatementType.sstSelect
                || sqlType == TSqlStatementType.sstInsert || sqlType == TSqlStatementType.sstUpdate)
            {
                statementFull = BuildDirectStatement(sqlText, binds, bindArgu, mode);
            }
            else
            {
                statementFull = BuildPlanStatement(helper, sqlText, binds, bindArgu, mode);
            }
            return statementFull;

        }

        /// <summary>
        /// Default mode replaces bind names through the position map and fills the three-slot
        /// InsertSql template. Any other mode normalizes literals, adds a USING list and fills the
        /// four-slot UpdateSql template.
        /// </summary>
        private static string BuildDirectStatement(string sqlText, List<string> binds, List<BindVariable> bindArgu, TestRunExecuteMode mode)
        {
            string declarations = BuildBindDeclarations(bindArgu);
            string assignments = BuildBindAssignments(bindArgu);
            string statement = String.Empty;
            Dictionary<string, string> replaceList = MapBindNamesToPositions(bindArgu);

            if (mode == default(TestRunExecuteMode))
            {
                sqlText = SqlUtil.ReplaceIdentifiers(sqlText, replaceList);
                sqlText = TrimTerminator(sqlText);
                statement = String.Format(InsertSql, declarations, assignments, sqlText);
            }
            else
            {
                string usingList = JoinBindNames(binds, replaceList);
                sqlText = SqlUtil.NormalizeLiteralText(sqlText);
                sqlText = TrimTerminator(sqlText);
                statement = String.Format(UpdateSql, declarations, assignments, sqlText, usingList);
            }
            return statement;
        }

        /// <summary>
        /// Trims whitespace and removes one trailing semicolon so the text can be embedded in a
        /// template. " x; " becomes "x", but "x;;" becomes "x;".
        /// </summary>
        private static string TrimTerminator(string sql)
        {
            sql = sql.Trim();
            if (sql.EndsWith(";"))
            {
                sql = sql.Remove(sql.Length - 1, 1);
            }
            return sql;
        }

        /// <summary>
        /// Same two-mode split as BuildDirectStatement, but it first explains the SQL to get column
        /// definitions. The column count sets the position list, and the declare block combines
        /// column and bind declarations.
        /// </summary>
        private static string BuildPlanStatement(DatabaseSession helper, string sqlText, List<string> binds, List<BindVariable> bindArgu, TestRunExecuteMode mode)
        {
            List<ColumnDefinition> columns = GetColumnInfos(helper, sqlText);
            string columnDefinitions = BuildColumnDefinitions(columns);
            string positions = BuildPositionList(columns.Count);
            string declarations = BuildBindDeclarations(bindArgu);
            string assignments = BuildBindAssignments(bindArgu);
            // This declare block is shared by both modes, and each template receives it as its
            // first argument.
            string declareBlock = String.Format(ResourceStrings.DecodeString(25782), columnDefinitions, declarations);
            string statement = String.Empty;
            Dictionary<string, string> replaceList = MapBindNamesToPositions(bindArgu);

            if (mode == default(TestRunExecuteMode))
            {
                sqlText = SqlUtil.ReplaceIdentifiers(sqlText, replaceList);
                sqlText = TrimTerminator(sqlText);
                statement = String.Format(DeleteSql, declareBlock, sqlText, assignments, positions);
            }
            else
            {
                string usingList = JoinBindNames(binds, replaceList);
                sqlText = SqlUtil.NormalizeLiteralText(sqlText);
                sqlText = TrimTerminator(sqlText);
                statement = String.Format(SelectSql, declareBlock, assignments, sqlText, usingList, positions);
            }
            return statement;
        }

        /// <summary>
        /// A null map yields null rather than an empty list. Bind names are upper-cased before
        /// lookup, so a name with no matching key throws KeyNotFoundException.
        /// </summary>
        private static string JoinBindNames(List<string> binds, Dictionary<string, string> replaceList)
        {
            if (replaceList == null)
            {
                return null;
            }

            string statementNoSpace = String.Empty;

            // For binds "a" and "b", mapped as A→v1 and B→v2, the loop builds "v1, v2" with no
            // comma after the last entry, and the result becomes " USING v1, v2". An empty bind
            // list gives an empty string with no USING.
            for (int i = 1; i <= binds.Count; i++)
            {
                if (i == binds.Count)
                {
                    statementNoSpace += replaceList[binds[i - 1].ToUpper()];
                }
                else
                {
                    statementNoSpace += replaceList[binds[i - 1].ToUpper()] + ", ";
                }
            }
            if (!String.IsNullOrEmpty(statementNoSpace))
            {
                statementNoSpace = String.Format(" USING {0}", statementNoSpace);
            }
            return statementNoSpace;
        }

        private static bool PlanTableExists(DatabaseSession helper)
        {
            return ModuleDataHeper.TableExists(helper, helper.TestRunName, ParameterName);
        }

        private static void CreatePlanTable(DatabaseSession helper)
        {
            string query = String.Format(ResourceStrings.DecodeString(25816), helper.TestRunName, ParameterName);
            int createCount = helper.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Removes every row from the run's table so that a new explain does not mix with earlier
        /// rows.
        /// </summary>
        private static void ClearPlanTable(DatabaseSession helper)
        {
            string query = "DELETE FROM " + String.Format(ResourceStrings.DecodeString(5460), helper.TestRunName, ParameterName);
            TableStatsGatherer.ExecuteNonQueryWithYield(helper, query);
        }

        /// <summary>
        /// Literal text is normalized before being placed into the explain query, the same way as
        /// in the non-default build modes.
        /// </summary>
        private static void ExplainStatement(DatabaseSession helper, string sqlText)
        {
            sqlText = SqlUtil.NormalizeLiteralText(sqlText);
            string query = String.Format(ResourceStrings.DecodeString(26786), sqlText, helper.TestRunName, ParameterName);
            int explainCount = helper.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Reads the twelve fields by position, so the column order of the query must match these
        /// ordinals. Any NULL among the integer columns makes GetInt32 throw.
        /// </summary>
        private static List<ColumnDefinition> ReadColumnInfos(DatabaseSession helper)
        {
            List<ColumnDefinition> p_query_block = new List<ColumnDefinition>();

            string query = String.Format(ResourceStrings.DecodeString(28900), helper.TestRunName, ParameterName);

            using (OracleDataReader reader = helper.ExecuteReader(query, new OracleParameter[0]))
            {
                while (reader.Read())
                {
                    ColumnDefinition pqb = new ColumnDefinition
                    {
                        Col_Type = reader.GetInt32(0),
                        Col_Max_len = reader.GetInt32(1),
                        Col_Name = reader.GetOracleString(2).ToString(),
                        Col_Name_Len = reader.GetInt32(3),
                        Col_Schema_Name = reader.GetOracleString(4).ToString(),
                        Col_Schema_Name_Len = reader.GetInt32(5),
                        Col_Precision = reader.GetInt32(6),
                        Col_Scale = reader.GetInt32(7),
                        Col_Charsetid = reader.GetInt32(8),
                        Col_Charsetform = reader.GetInt32(9),
                        Col_Type_Name = reader.GetOracleString(10).ToString(),
                        Col_Type_Name_Len = reader.GetInt32(11)
                    };
                    p_query_block.Add(pqb);
                }
            }
            return p_query_block;
        }

        /// <summary>
        /// Creates the table on first use and empties it on later calls, then explains the SQL and
        /// reads its column descriptions. This order keeps the read limited to rows from this
        /// explain.
        /// </summary>
        private static List<ColumnDefinition> GetColumnInfos(DatabaseSession helper, string sqlText)
        {
            if (!PlanTableExists(helper))
            {
                CreatePlanTable(helper);
            }
            else
            {
                ClearPlanTable(helper);
            }

            ExplainStatement(helper, sqlText);

            return ReadColumnInfos(helper);
        }
    }
}
