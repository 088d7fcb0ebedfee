/*
 * Runs statementText through session.ExecuteWithStatistics and turns the returned output
 * parameters into one PlanRunResult. CaptureStats creates thirty output parameters, each named
 * after the result property it will fill, and passes them with the cancellation token to the
 * session. It then parses each returned value into the result. Six of the values are multiplied by
 * LookupValue on the way in, and SQL NULLs in the Int64 parameters become zero before parsing. A
 * finished result goes to the source callback; any exception along the way is logged and handed to
 * the sink callback rather than rethrown.
 */
using System;
using System.Data;
using System.Linq;

using Oracle.ManagedDataAccess.Client;

namespace PlanAnalysis
{
    public partial class DatabaseStatistics
    {
        private partial class CaptureContainer
        {
            /// <summary>
            /// Works from the container's session, statementText, cancellation, LookupValue, source
            /// and sink. Nothing is returned, so the outcome reaches the caller only through one of
            /// the two callbacks.
            /// </summary>
            public void CaptureStats(object state)
            {
                // Everything from building the parameters through the source callback sits in this
                // try. A failed execute, a bad parse or an exception thrown by source itself all
                // end in the catch, and the partly filled result is dropped.
                try
                {
                    // The result is created first so that the property lambdas below can name its
                    // members. Its fields are assigned only after the statement has run.
                    var result = new PlanRunResult();

                    // Each output parameter takes its name from ExpressionHelper.GetPropertyName
                    // applied to the result property it feeds, which keeps the parameter name and
                    // its target property tied together.
                    var responseTimeParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.ResponseTime),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var elapsedTimeParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.ElapsedTime),
                        OracleDbType.Int64, ParameterDirection.Output);

                    // Unlike the Int64 parameters, the SQL id is a Varchar2 output, so it gets an
                    // explicit size of 4000 for the returned text and starts from an empty string.
                    // It is also outside the NULL-to-zero pass below, because that pass touches
                    // only Int64 parameters.
                    var sqlIdParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<string>(
                            () => result.SQLID),
                        OracleDbType.Varchar2, 4000, string.Empty, ParameterDirection.Output);

                    var rowCountParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.RowCount),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var logicalReadsParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.LogicalReads),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var cpuUsedParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.CPUUsedByThisSession),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var consistentGetsParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.ConsistentGets),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var physicalReadsParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.PhysicalReads),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var consistentChangesParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.ConsistentChanges),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var tableScanShortParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.TableScanShortTables),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var tableScanLongParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.TableScanLongTables),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var tableScanRowsParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.TablesSanRows),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var tableScanBlocksParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.TablesSanBlocks),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var fetchByRowIdParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.TableFetchByRowId),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var fetchContinueParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.TableFetchContinue),
                        OracleDbType.Int64, ParameterDirection.Output);

                    // The nine in-memory scan counters from here to imPrunedParameter are the ones
                    // that are read later with their own NullFetched check.
                    var imNoMemcompressParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.IMScanCUsNoMemcompress),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var imForDmlParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.IMScanCUsForDml),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var imQueryLowParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.IMScanCUsForQueryLow),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var imQueryHighParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.IMScanCUsForQueryHigh),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var imCapacityLowParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.IMScanCUsForCapacityLow),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var imCapacityHighParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.IMScanCUsForCapacityHigh),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var imRowsParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.IMScanRows),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var imRowsValidParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.IMScanRowsValid),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var imPrunedParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.IMScanCUsPruned),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var parseTimeCpuParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.ParseTimeCPU),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var parseTimeElapsedParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.ParseTimeElapsed),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var memorySortsParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.MemorySorts),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var diskSortsParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.DiskSorts),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var rowsSortsParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.RowsSorts),
                        OracleDbType.Int64, ParameterDirection.Output);

                    var dbTimeParameter = new OracleParameter(
                        ExpressionHelper.GetPropertyName<long>(
                            () => result.DBTime),
                        OracleDbType.Int64, ParameterDirection.Output);

                    // The array holds all thirty parameters once each. It is both what the
                    // statement receives and what the NULL pass scans, so a parameter created
                    // above but left out of it would never be filled. Here rowCount comes before
                    // sqlId, which differs from the declaration order above.
                    OracleParameter[] parameters =
                    {
                        responseTimeParameter, elapsedTimeParameter, rowCountParameter, sqlIdParameter
                        , logicalReadsParameter, cpuUsedParameter, consistentGetsParameter
                        , physicalReadsParameter, consistentChangesParameter, tableScanShortParameter
                        , tableScanLongParameter, tableScanRowsParameter, tableScanBlocksParameter
                        , fetchByRowIdParameter, fetchContinueParameter, imNoMemcompressParameter
                        , imForDmlParameter, imQueryLowParameter, imQueryHighParameter
                        , imCapacityLowParameter, imCapacityHighParameter, imRowsParameter
                        , imRowsValidParameter, imPrunedParameter, parseTimeCpuParameter
                        , parseTimeElapsedParameter, memorySortsParameter, diskSortsParameter
                        , rowsSortsParameter, dbTimeParameter
                    };

                    // Runs statementText with the cancellation token and the output parameters.
                    // Values are read from the parameters only after this returns. If it ends in
                    // an exception, control goes straight to the catch and no result is reported.
                    session.ExecuteWithStatistics(cancellation.Token, statementText, parameters);

                    // a statistic the server does not keep comes back NULL (the block's delta): it counts as 0, as the in-memory ones do
                    foreach (var nullParameter in parameters.Where(p => p.Status == OracleParameterStatus.NullFetched && p.OracleDbType == OracleDbType.Int64))
                    {
                        // Replacing the value with the int 0 makes the later Value.ToString()
                        // yield "0", so long.Parse gives 0 instead of failing on the text of a
                        // null. For example, a NULL PhysicalReads ends up as 0 in the result.
                        nullParameter.Value = 0;
                    }

                    // Value is turned into text and parsed rather than cast, so any value type
                    // works as long as its text is a plain integer. A fractional or out-of-range
                    // figure makes long.Parse throw, and the whole capture ends in the catch. The
                    // response time is then multiplied by LookupValue: a raw 250 with LookupValue
                    // 10 becomes 2500.
                    result.ResponseTime = long.Parse(responseTimeParameter.Value.ToString())
                                          * LookupValue;

                    result.ElapsedTime = long.Parse(elapsedTimeParameter.Value.ToString())
                                         * LookupValue;

                    // The raw SQL id text goes through ExtractObjectName before it is stored. The
                    // zeroing pass does not cover this parameter, so its text is used as returned.
                    result.SQLID = ExtractObjectName(sqlIdParameter.Value.ToString());

                    // The counters from here to TableFetchContinue are stored as returned, without
                    // LookupValue scaling.
                    result.RowCount = long.Parse(rowCountParameter.Value.ToString());

                    result.LogicalReads = long.Parse(logicalReadsParameter.Value.ToString());

                    result.CPUUsedByThisSession = long.Parse(cpuUsedParameter.Value.ToString())
                                                  * LookupValue;

                    result.ConsistentGets = long.Parse(consistentGetsParameter.Value.ToString());

                    result.PhysicalReads = long.Parse(physicalReadsParameter.Value.ToString());

                    result.ConsistentChanges = long.Parse(consistentChangesParameter.Value.ToString());

                    result.TableScanShortTables = long.Parse(tableScanShortParameter.Value.ToString());

                    result.TableScanLongTables = long.Parse(tableScanLongParameter.Value.ToString());

                    result.TablesSanRows = long.Parse(tableScanRowsParameter.Value.ToString());

                    result.TablesSanBlocks = long.Parse(tableScanBlocksParameter.Value.ToString());

                    result.TableFetchByRowId = long.Parse(fetchByRowIdParameter.Value.ToString());

                    result.TableFetchContinue = long.Parse(fetchContinueParameter.Value.ToString());

                    // For the in-memory counters NullFetched is checked again and mapped straight
                    // to 0, so a NULL becomes zero whether or not the earlier pass changed Value.
                    result.IMScanCUsNoMemcompress = imNoMemcompressParameter.Status ==
                        OracleParameterStatus.NullFetched
                        ? 0
                        : long.Parse(imNoMemcompressParameter.Value.ToString());

                    // The ?. turns a null Value into a null string. long.Parse(null) throws
                    // ArgumentNullException, which the catch handles like any other parse failure.
                    result.IMScanCUsForDml = imForDmlParameter.Status ==
                        OracleParameterStatus.NullFetched
                        ? 0
                        : long.Parse(imForDmlParameter.Value?.ToString());

                    result.IMScanCUsForQueryLow = imQueryLowParameter.Status ==
                        OracleParameterStatus.NullFetched
                        ? 0
                        : long.Parse(imQueryLowParameter.Value.ToString());

                    result.IMScanCUsForQueryHigh = imQueryHighParameter.Status ==
                        OracleParameterStatus.NullFetched
                        ? 0
                        : long.Parse(imQueryHighParameter.Value.ToString());

                    result.IMScanCUsForCapacityLow = imCapacityLowParameter.Status ==
                        OracleParameterStatus.NullFetched
                        ? 0
                        : long.Parse(imCapacityLowParameter.Value.ToString());

                    result.IMScanCUsForCapacityHigh = imCapacityHighParameter.Status ==
                        OracleParameterStatus.NullFetched
                        ? 0
                        : long.Parse(imCapacityHighParameter.Value.ToString());

                    result.IMScanRows = imRowsParameter.Status == OracleParameterStatus.NullFetched
                        ? 0
                        : long.Parse(imRowsParameter.Value.ToString());

                    result.IMScanRowsValid = imRowsValidParameter.Status == OracleParameterStatus.NullFetched
                        ? 0
                        : long.Parse(imRowsValidParameter.Value.ToString());

                    result.IMScanCUsPruned = imPrunedParameter.Status == OracleParameterStatus.NullFetched
                        ? 0
                        : long.Parse(imPrunedParameter.Value.ToString());

                    // Both parse-time figures are scaled by LookupValue, as are the response,
                    // elapsed, CPU and DB time values. The sort counters that follow are not
                    // scaled.
                    result.ParseTimeCPU = long.Parse(parseTimeCpuParameter.Value.ToString())
                                          * LookupValue;

                    result.ParseTimeElapsed = long.Parse(parseTimeElapsedParameter.Value.ToString())
                                              * LookupValue;

                    result.MemorySorts = long.Parse(memorySortsParameter.Value.ToString());

                    result.DiskSorts = long.Parse(diskSortsParameter.Value.ToString());

                    result.RowsSorts = long.Parse(rowsSortsParameter.Value.ToString());

                    result.DBTime = long.Parse(dbTimeParameter.Value.ToString())
                                    * LookupValue;

                    // The finished result reaches the caller only here, and when source is null it
                    // is dropped without notice. An exception thrown inside source is caught below
                    // and sent to sink after the result has already been delivered.
                    source?.Invoke(result);
                }
                catch (Exception ex)
                {
                    // Logs under the Database category with an empty message, so the exception
                    // itself carries all the detail.
                    ErrorLogger
                        .Instance
                        .LogException(
                            ex, LogCategory.Database, string.Empty);
                    // sink is optional as well. With no sink, the failure is only logged.
                    sink?.Invoke(ex);
                }
            }
        }
    }
}
