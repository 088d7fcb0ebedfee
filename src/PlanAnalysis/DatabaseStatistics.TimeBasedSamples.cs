/*
 * Runs a SQL plan measurement several times and reduces the samples to one PlanRunResult.
 * CollectSamples counts down from the requested repeat count, updates the shared request with the
 * current index, takes one sample through RunWithTimeout and checks the cancellation source after
 * each sample. Depending on repeat, it either returns the final sample as it stands or builds a
 * new result whose metrics are the rounded-up averages of all samples. The sample list is cleared
 * on every exit path, including cancellation.
 */
namespace PlanAnalysis
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    /// <summary>
    /// The class represents to performance evaluation execution of SQL
    /// </summary>
    public partial class DatabaseStatistics
    {
        #region Methods

        /// <summary>
        /// Performs the loop.
        /// </summary>
        /// <param name="statistics">The performance statistics.</param>
        /// <param name="repeat">The execution.</param>
        /// <param name="sqlId">The SQL identifier.</param>
        /// <param name="tokenSource">The cancellation token source.</param>
        /// <returns>Return last time of performance statistcs, or the average of all runs.</returns>
        private static PlanRunResult CollectSamples(PlanRunRequest statistics, int repeat, long sqlId, CancellationTokenSource tokenSource)
        {
            // Holds one PlanRunResult per completed iteration, in the order they were taken; the
            // final result is built only from this list.
            var resultList = new List<PlanRunResult>();

            // The finally block below runs whether the method returns a result or throws,
            // including the cancellation exception raised inside the loop.
            try
            {
                // Counts down from repeat. The lower bound and the step both come from
                // EmbeddedBinaryReader, so the number of samples depends on those values and on
                // repeat. If repeat does not exceed the bound, the loop body never runs.
                for (int index = repeat; index > EmbeddedBinaryReader.ReadInt32(1908); index -= EmbeddedBinaryReader.ReadInt32(1904))
                {
                    // Passes the current countdown index to the request before each sample, so the
                    // run sees which iteration it belongs to.
                    statistics.UpdateRunTimes(index);

                    // Both branches take one sample and append it to the list. statistics is
                    // passed by ref, so RunWithTimeout may replace the request, and later
                    // iterations and the AbortType read below use whatever it leaves there.
                    if (index == EmbeddedBinaryReader.ReadInt32(1900))
                    {
                        var beginResult = RunWithTimeout(ref statistics, sqlId, tokenSource);
                        resultList.Add(beginResult);
                    }
                    else
                    {
                        var loopResult = RunWithTimeout(ref statistics, sqlId, tokenSource);
                        resultList.Add(loopResult);
                    }

                    // Cancellation is checked only after a sample has been appended, so a run in
                    // progress finishes before the method aborts. The exception message carries
                    // the request's AbortType as text.
                    if (tokenSource.IsCancellationRequested)
                    {
                        throw new OperationCanceledException(statistics.AbortType.ToString());
                    }
                }

                // With repeat at or below the value read here, the last sample is returned
                // unchanged and no averaging takes place. If the loop produced no samples, Last
                // throws InvalidOperationException.
                if (repeat <= EmbeddedBinaryReader.ReadInt32(1912))
                {
                    return resultList.Last();
                }

                // Every metric is the mean over all samples, rounded up, for example ElapsedTime
                // samples 10, 11 and 13 average to 11.33 and become 12. SQLID is not averaged; it
                // is copied from the last sample.
                return new PlanRunResult()
                         {
                             ElapsedTime =
                                 (long)Math.Ceiling(resultList.Average(entity => entity.ElapsedTime)),
                             ResponseTime =
                                 (long)Math.Ceiling(resultList.Average(entity => entity.ResponseTime)),
                             RowCount =
                                 (long)Math.Ceiling(resultList.Average(entity => entity.RowCount)),
                             SQLID = resultList.Last().SQLID,
                             LogicalReads =
                                 (long)Math.Ceiling(resultList.Average(entity => entity.LogicalReads)),
                             CPUUsedByThisSession =
                                 (long)Math.Ceiling(resultList.Average(entity => entity.CPUUsedByThisSession)),
                             ConsistentGets =
                                 (long)Math.Ceiling(resultList.Average(entity => entity.ConsistentGets)),
                             PhysicalReads =
                                 (long)Math.Ceiling(resultList.Average(entity => entity.PhysicalReads)),
                             ConsistentChanges =
                                 (long)Math.Ceiling(resultList.Average(entity => entity.ConsistentChanges)),
                             TableScanShortTables =
                                   (long)Math.Ceiling(resultList.Average(entity => entity.TableScanShortTables)),
                             TableScanLongTables =
                                    (long)Math.Ceiling(resultList.Average(entity => entity.TableScanLongTables)),
                             TablesSanRows =
                                   (long)Math.Ceiling(resultList.Average(entity => entity.TablesSanRows)),
                             TablesSanBlocks =
                                 (long)Math.Ceiling(resultList.Average(entity => entity.TablesSanBlocks)),
                             TableFetchByRowId =
                                    (long)Math.Ceiling(resultList.Average(entity => entity.TableFetchByRowId)),
                             TableFetchContinue = (long)Math.Ceiling(resultList.Average(entity => entity.TableFetchContinue)),
                             IMScanCUsNoMemcompress = (long)Math.Ceiling(resultList.Average(entity => entity.IMScanCUsNoMemcompress)),
                             IMScanCUsForDml =
                                    (long)Math.Ceiling(resultList.Average(entity => entity.IMScanCUsForDml)),
                             IMScanCUsForQueryLow = (long)Math.Ceiling(resultList.Average(entity => entity.IMScanCUsForQueryLow)),
                             IMScanCUsForQueryHigh = (long)Math.Ceiling(resultList.Average(entity => entity.IMScanCUsForQueryHigh)),
                             IMScanCUsForCapacityLow = (long)Math.Ceiling(resultList.Average(entity => entity.IMScanCUsForCapacityLow)),
                             IMScanCUsForCapacityHigh = (long)Math.Ceiling(resultList.Average(entity => entity.IMScanCUsForCapacityHigh)),
                             IMScanRows = (long)Math.Ceiling(resultList.Average(entity => entity.IMScanRows)),
                             IMScanRowsValid = (long)Math.Ceiling(resultList.Average(entity => entity.IMScanRowsValid)),
                             IMScanCUsPruned = (long)Math.Ceiling(resultList.Average(entity => entity.IMScanCUsPruned)),
                             ParseTimeCPU =
                                 (long)Math.Ceiling(resultList.Average(entity => entity.ParseTimeCPU)),
                             ParseTimeElapsed =
                                 (long)Math.Ceiling(resultList.Average(entity => entity.ParseTimeElapsed)),
                             MemorySorts =
                                 (long)Math.Ceiling(resultList.Average(entity => entity.MemorySorts)),
                             DiskSorts =
                                 (long)Math.Ceiling(resultList.Average(entity => entity.DiskSorts)),
                             RowsSorts =
                                 (long)Math.Ceiling(resultList.Average(entity => entity.RowsSorts)),
                             DBTime =
                                 (long)Math.Ceiling(resultList.Average(entity => entity.DBTime))
                         };
            }
            finally
            {
                // Clearing the list does not affect the returned object, which is either a new
                // instance or a reference to the last sample taken from the list.
                resultList.Clear();
            }
        }
        #endregion
    }
}
