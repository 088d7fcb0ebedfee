/*
 * Runs an in-memory populate for one segment on a worker task and reports the outcome through the
 * caller's callbacks. Populate starts ProcessPopulateWorker and blocks until it ends, then passes
 * OutPutAction either null or the worker's error text. The worker first reads INMEMORY_STATUS
 * through QueryPopulateStatus and returns early if the segment is already POPULATED. Otherwise it
 * runs the object's populate script and, when IsPopulateData is set, calls the lock procedure and
 * polls the status in Worker. Status changes go to UpdatedAction, which is invoked without a null
 * check, while OutPutAction may be null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Oracle.ManagedDataAccess.Client;
using Zallevio.Common.Business;
using Zallevio.Module.Common.Business.DataModel;
using Zallevio.Module.Common.Business.DataModel.Inmemory;
using Zallevio.Module.Common.Business.Interfaces;

namespace PlanAnalysis
{
    public static class PopulateRunner
    {
        /// <summary>
        /// Outcome handed back from the worker task. A result with IsCompleted false and no
        /// ErrMessage, as after cancellation, reaches OutPutAction as a null message, the same
        /// value sent on success.
        /// </summary>
        private class PopulateResult
        {
            public bool IsCompleted { get; set; }
            public string ErrMessage { get; set; }
        };

        #region Populate In memory

        /// <summary>
        /// Synchronous entry point: the calling thread waits on the task, so this returns only
        /// after the worker has finished or the wait has thrown.
        /// </summary>
        public static void Populate(PopulateObjectParameter parmt)
        {
            using (var task = new Task<PopulateResult>(ProcessPopulateWorker, parmt))
            {
                try
                {
                    // The Task constructor leaves the task unstarted, so Start must come before
                    // Wait. Wait rethrows a worker exception wrapped in AggregateException, which
                    // lands in the catch below.
                    task.Start();
                    task.Wait();

                    if (task.Result.IsCompleted)
                    {
                        parmt.OutPutAction?.Invoke(null);
                    }
                    else
                    {
                        parmt.OutPutAction?.Invoke(task.Result.ErrMessage);
                    }
                }
                catch (Exception e)
                {
                    // On this path only the log is written; OutPutAction is not invoked.
                    ErrorLogger.Instance.Log(e, LogCategory.Inmemory, string.Empty);

                    // Spins until the task reaches a final state, because disposing a Task that
                    // has not completed throws InvalidOperationException when the using block
                    // ends.
                    while (task.Status != TaskStatus.RanToCompletion && task.Status != TaskStatus.Canceled && task.Status != TaskStatus.Faulted)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the task thread with the parameter object passed as state. Each early error exit
        /// reports ERROR to UpdatedAction with size and row count of 1, and stores the same text in
        /// ErrMessage.
        /// </summary>
        private static PopulateResult ProcessPopulateWorker(object state)
        {
            PopulateObjectParameter parmt = (PopulateObjectParameter)state;
            PopulateResult processExecute = new PopulateResult();

            #region Check if object is populated to fast return

            string err;
            // Fast path: a segment already POPULATED reports its current size and row count and
            // completes without running the script. Any other status, or no row at all, falls
            // through to the populate.
            PopulateStatus? populateStatus = QueryPopulateStatus(parmt.DBHelper, parmt.PopulateObject, out long row_count, out long current_size, out err);

            if (populateStatus != null)
            {
                if (populateStatus == PopulateStatus.POPULATED)
                {
                    parmt.UpdatedAction(parmt.PopulateObject, PopulateStatus.POPULATED, current_size, row_count, null);
                    processExecute.IsCompleted = true;

                    return processExecute;
                }
            }

            // QueryPopulateStatus returns null whenever it sets an error, so this only catches a
            // failed status query, and it stops before the script runs.
            if (!string.IsNullOrEmpty(err))
            {
                parmt.UpdatedAction(parmt.PopulateObject, PopulateStatus.ERROR, 1, 1, err);
                processExecute.ErrMessage = err;
                return processExecute;
            }

            #endregion

            // Cancellation before the script leaves both IsCompleted and ErrMessage unset.
            if (parmt.Token.IsCancellationRequested)
                return processExecute;

            parmt.OutPutAction?.Invoke($"Start populate {parmt.PopulateObject.Segment.Owner}.{parmt.PopulateObject.Segment.Name} ...");

            if (!ExecPopulateObject(parmt, out err))
            {
                parmt.UpdatedAction(parmt.PopulateObject, PopulateStatus.ERROR, 1, 1, err);
                processExecute.ErrMessage = err;
                return processExecute;
            }

            // Without IsPopulateData, running the script alone counts as success, with no lock
            // call or status polling.
            if (parmt.PopulateObject.IsPopulateData)
            {
                if (!ExecLock(parmt, out err))
                {
                    parmt.UpdatedAction(parmt.PopulateObject, PopulateStatus.ERROR, 1, 1, err);
                    processExecute.ErrMessage = err;
                    return processExecute;
                }

                //thực hiện worker tạo statistic
                if (Worker(parmt, parmt.Token))
                {
                    processExecute.IsCompleted = true;
                }
                else
                {
                    processExecute.IsCompleted = false;
                    // A failed Worker only produces a message when the object's Status is 0.
                    // Otherwise ErrMessage stays null, even after Worker has reported ERROR.
                    if (parmt.PopulateObject.Status == 0)
                    {
                        processExecute.ErrMessage =
                            $"Cannot get inmemory statistics for object {parmt.PopulateObject.Segment.Owner}.{parmt.PopulateObject.Segment.Name}";
                    }
                }
            }
            else
            {
                processExecute.IsCompleted = true;
            }


            return processExecute;
        }

        /// <summary>
        /// Calls the lock procedure with owner, segment name and partition, sending an empty
        /// partition name as null. The parameter array is built outside the try, so a null Owner or
        /// Name throws out of this method instead of returning false.
        /// </summary>
        private static bool ExecLock(PopulateObjectParameter parmt, out string errMsg)
        {
            OracleParameter[] param = new OracleParameter[3]
            {
                new OracleParameter("pOwner", OracleDbType.Varchar2, parmt.PopulateObject.Segment.Owner.Length, parmt.PopulateObject.Segment.Owner,ParameterDirection.Input ),
                new OracleParameter("pSegmentName", OracleDbType.Varchar2, parmt.PopulateObject.Segment.Name.Length,parmt.PopulateObject.Segment.Name,ParameterDirection.Input),
                new OracleParameter("pSegmentPartition", OracleDbType.Varchar2, string.IsNullOrEmpty(parmt.PopulateObject.Segment.PartitionName)?null: parmt.PopulateObject.Segment.PartitionName,ParameterDirection.Input),
            };

            try
            {
                var res = parmt.DBHelper.ExecuteNonQuery("INMGO_PCK_LOCKMANAGER.INMGO_POP_INMEMORY_LOCK_ON", param);
                // Only a return of -1 counts as success. Any other count is reported as a failure
                // that names the procedure.
                if (res != -1)
                {
                    errMsg = string.Format("Cannot populate inmemory with script: {0}", "INMGO_PCK_LOCKMANAGER.INMGO_POP_INMEMORY_LOCK_ON");
                    return false;
                }

                errMsg = null;
                return true;

            }
            catch (Exception e)
            {
                errMsg = e.Message;
                return false;
            }


        }

        /// <summary>
        /// Executes the object's Script as given, with no parameters. Success again requires
        /// ExecuteNonQuery to return -1, and an exception's message becomes errMsg.
        /// </summary>
        private static bool ExecPopulateObject(PopulateObjectParameter parmt, out string errMsg)
        {
            try
            {

                var iRes = parmt.DBHelper.ExecuteNonQuery(parmt.PopulateObject.Script);
                if (iRes != -1)
                {
                    errMsg = $"Cannot populate inmemory with script: {parmt.PopulateObject.Script}";
                    return false;

                }

                errMsg = null;
                return true;
            }
            catch (Exception e)
            {
                errMsg = e.Message;
                return false;

            }
        }

        /// <summary>
        /// Polls the status at most three times, sleeping 5 seconds between passes. When no pass
        /// resolves, count goes 3→2 (sleep), 2→1 (sleep), 1→0, and the third pass reports POPULATED
        /// with 0, 0 and "populating" and returns true, after about 10 seconds of sleep. A resolved
        /// status returns at once.
        /// </summary>
        private static bool Worker(PopulateObjectParameter parmt, CancellationToken token)
        {

            int count = 3;

            while (true)
            {
                // On cancellation it asks the database side to stop, tells OutPutAction, and
                // breaks out of the loop to the final return true.
                if (token.IsCancellationRequested)
                {
                    StopPopulatingStatus(parmt.PopulateObject.Segment, parmt.DBHelper);
                    parmt.OutPutAction?.Invoke("cancellation populate");
                    break;
                }

                PopulateStatus? populateStatus =
                    QueryPopulateStatus(parmt.DBHelper, parmt.PopulateObject, out long row_count,
                        out long current_size, out var errMes);

                // A failed status query is reported as ERROR and ends polling with false.
                if (!string.IsNullOrEmpty(errMes))
                {
                    parmt.UpdatedAction(parmt.PopulateObject, PopulateStatus.ERROR, 1, 1, errMes);
                    return false;
                }

                if (populateStatus != null)
                {
                    // Each status read is forwarded first. POPULATED returns true and
                    // NON_POPULATED returns false. POPULATING is followed by a second update
                    // marking POPULATED with 1, 1 and "populating", and returns true. Any other
                    // value falls through to the retry countdown.
                    parmt.UpdatedAction(parmt.PopulateObject, populateStatus.Value, current_size, row_count, null);

                    if (populateStatus == PopulateStatus.POPULATED)
                    {
                        return true;
                    }
                    else if (populateStatus == PopulateStatus.NON_POPULATED)
                    {
                        return false;
                    }
                    else if (populateStatus == PopulateStatus.POPULATING)
                    {
                        parmt.UpdatedAction(parmt.PopulateObject, PopulateStatus.POPULATED, 1, 1, "populating");
                        return true;
                    }
                }
                else //Cannot get populate status
                {
                    // No matching row was found. When the flag is false,
                    // TMP_INMEMORY_UNLOCK_STATUS is consulted, and a nonzero populate count ends
                    // polling as populated with 0, 0. CheckOtherProcessPopulating's own flag
                    // shortcut therefore never applies from this caller.
                    if (!parmt.DBHelper.Immogo_Term_Ins_SEG_Stt)
                    {
                        if (CheckOtherProcessPopulating(parmt.DBHelper))
                        {
                            parmt.UpdatedAction(parmt.PopulateObject, PopulateStatus.POPULATED, 0, 0, "populating");
                            return true;
                        }
                    }
                }

                count -= 1;
                if (count == 0)
                {
                    parmt.UpdatedAction(parmt.PopulateObject, PopulateStatus.POPULATED, 0, 0, "populating");
                    return true;
                }
                Thread.Sleep(5000);
            }



            return true;
        }

        #endregion

        #region Utility

        /// <summary>
        /// Builds a parameterized query that matches owner, name and type exactly. It returns null
        /// with error left null when no row matches, and null with error set when anything throws,
        /// including a failed parse of a column.
        /// </summary>
        public static PopulateStatus? QueryPopulateStatus(DatabaseSession DBHelper, IPopulateObjectsStatistic populateObject, out long rowCount, out long current_size, out string error)
        {
            long store_size = 0;
            rowCount = 0;
            current_size = 0;

            PopulateStatus? populateStatus = null;
            error = null;
            try
            {
                var script = @"SELECT STATUS, ROWS_COUNT, STORE_SIZE FROM INMEMORY_STATUS WHERE SEGMENT_OWNER = :p_owner AND SEGMENT_NAME = :p_name AND SEGMENT_TYPE = :p_type";

                List<OracleParameter> arrParams = new List<OracleParameter>();
                arrParams.Add(new OracleParameter("p_owner", OracleDbType.Varchar2, populateObject.Segment.Owner, ParameterDirection.Input));
                arrParams.Add(new OracleParameter("p_name", OracleDbType.Varchar2, populateObject.Segment.Name, ParameterDirection.Input));

                arrParams.Add(new OracleParameter("p_type", OracleDbType.Varchar2, populateObject.Segment.Type, ParameterDirection.Input));
                var dataObjType = EnumParser.ConvertTo<DBObjectType>(populateObject.Segment.Type);
                // Partition rows are filtered by the upper-cased PartitionName, so for these two
                // types a null PartitionName throws and comes back as an error.
                if (dataObjType == DBObjectType.TABLE_PARTITION || dataObjType == DBObjectType.TABLE_SUBPARTITION)
                {
                    script += " AND SEGMENT_PARTITION = :p_partition";
                    arrParams.Add(new OracleParameter("p_partition", OracleDbType.Varchar2, populateObject.Segment.PartitionName.ToUpper(), ParameterDirection.Input));
                }

                // IM option filters are added only when the object does not use its options as a
                // filter. Each option that is not None is compared upper-cased against the
                // upper-cased column.
                if (!(populateObject.UseIMOptionsAsFilterWhenCheckIMStatus))
                {
                    if (populateObject.Priority != InmemoryPriority.None)
                    {
                        script += " AND upper(IM_PRIORITY) = :p_priority";
                        arrParams.Add(new OracleParameter("p_priority", OracleDbType.Varchar2, InmemoryOptionsUtils.InmemoryPriorityToString(populateObject.Priority).ToUpper(), ParameterDirection.Input));
                    }

                    if (populateObject.Distribute != InmemoryDistribute.None)
                    {
                        script += " AND upper(IM_DISTRIBUTE) = :p_distribute";
                        arrParams.Add(new OracleParameter("p_distribute", OracleDbType.Varchar2, InmemoryOptionsUtils.InmemoryDistributeToString(populateObject.Distribute).ToUpper(), ParameterDirection.Input));
                    }

                    if (populateObject.Duplicate != InmemoryDuplicate.None)
                    {
                        script += " AND upper(IM_DUPLICATE) = :p_duplicate";
                        arrParams.Add(new OracleParameter("p_duplicate", OracleDbType.Varchar2, InmemoryOptionsUtils.InmemoryDuplicateToString(populateObject.Duplicate).ToUpper(), ParameterDirection.Input));
                    }

                    if (populateObject.Compression != InmemoryCompression.None)
                    {
                        script += " AND upper(IM_COMPRESSION) = :p_compression";
                        arrParams.Add(new OracleParameter("p_compression", OracleDbType.Varchar2, InmemoryOptionsUtils.InmemoryCompressionToString(populateObject.Compression).ToUpper(), ParameterDirection.Input));
                    }
                }

                using (var dr = DBHelper.ExecuteReader(script, arrParams.ToArray()))
                {
                    if (dr != null)
                    {
                        if (dr.HasRows)
                        {
                            // Only the first row is read. current_size takes ROWS_COUNT and
                            // rowCount takes ROWS_COUNT minus STORE_SIZE. For example, ROWS_COUNT
                            // 1000 and STORE_SIZE 400 give current_size 1000 and rowCount 600. A
                            // DBNull column becomes an empty string, long.Parse throws, and the
                            // catch turns it into an error.
                            if (dr.Read())
                            {
                                populateStatus = EnumParser.Parse<PopulateStatus>(dr["STATUS"].ToString());
                                current_size = long.Parse(dr["ROWS_COUNT"].ToString());
                                store_size = long.Parse(dr["STORE_SIZE"].ToString());
                                rowCount = current_size - store_size;
                            }
                        }
                    }


                    return populateStatus;
                }

            }
            catch (Exception e)
            {
                error = e.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns true when the session flag is set. Otherwise it returns whether the first
        /// POPULATE_CNT is nonzero, and false for a null reader or an empty table. Exceptions are
        /// not caught here, so they propagate out of Worker and the task to Populate's catch.
        /// </summary>
        private static bool CheckOtherProcessPopulating(DatabaseSession DBHelper)
        {
            if (DBHelper.Immogo_Term_Ins_SEG_Stt)
                return true;
            using (var dr = DBHelper.ExecuteReader("select POPULATE_CNT FROM TMP_INMEMORY_UNLOCK_STATUS", new OracleParameter[0]))
            {
                if (dr != null)
                {
                    if (dr.HasRows)
                    {
                        if (dr.Read())
                        {
                            return dr.GetInt32(0) != 0;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Formats a hint script for "owner.name" with the segment's object type and partition,
        /// passing false as the first argument, and hands it to DbObjectFlattener.ExpandName on the
        /// same session.
        /// </summary>
        private static void StopPopulatingStatus(BaseSegment segment, DatabaseSession DBHelper)
        {
            var objectName = string.Format("{0}.{1}", segment.Owner, segment.Name);
            var dataObjType = EnumParser.ConvertTo<DBObjectType>(segment.Type);
            var script = HintFormatter.FormatObjectHint(false, dataObjType, objectName, segment.PartitionName, null);

            DbObjectFlattener.ExpandName(DBHelper, script);
        }

        #endregion


    }
}
