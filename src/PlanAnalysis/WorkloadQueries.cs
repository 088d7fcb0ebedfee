/*
 * Extension methods that build Oracle SQL text from decoded resource strings, run it on a new
 * DatabaseSession per call and map the rows into workload model objects. Covered are SQL command
 * types, schema and table names, SGA statistics, AWR snapshots, AWR statistic names and AWR
 * statistics. InitializeWorkload is the heavier path: for each SQL item it gets an estimated plan,
 * gathers the distinct database objects the statement touches and fills their segment size and
 * in-memory flag through FillSegmentInfo. A segment list is shared across every statement of that
 * run and reported through the parameter's callbacks. Caller-supplied filter text is quote-escaped
 * before it is spliced into a query, while snapshot ids and time values are inserted as given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zallevio.Common.Business;
using Zallevio.Common.Business.DataModel;
using Zallevio.Connection.Oracle.Utils;
using Zallevio.ConnectionManager.Interfaces;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
using Zallevio.Infrastructure.Business;
using Zallevio.Module.Common.Business;
using Zallevio.Module.Common.Business.DataModel;
using Zallevio.Module.Common.Business.DataModel.SQLWorkload;
using Zallevio.Module.Common.Business.Parser;
using Zallevio.Module.Common.Interface;

namespace PlanAnalysis
{
    /// <summary>
    /// Stateless apart from one cached resource string, so every method can be called
    /// independently; each opens and disposes its own session.
    /// </summary>
    public static class WorkloadQueries
    {
        /// <summary>
        /// Decoded once when the type initializes and inserted into the command-type query as its
        /// first format argument.
        /// </summary>
        private static readonly string TuningActivityTaskName = ResourceStrings.DecodeString(25146);

        /// <summary>
        /// Joins the names of every SupportCommandTypes member, each wrapped by the same per-item
        /// format, into one list for the query, then reorders the mapped rows to match the enum.
        /// </summary>
        public static IList<SQLCommandType> GetSqlCommandTypes(this IConnectionDataModel connectionModel)
        {
            var commandNames = Enum.GetNames(typeof(SupportCommandTypes));
            var separator = ResourceStrings.DecodeString(13106);
            var commandList = string.Join(separator, commandNames.Select(name => string.Format(ResourceStrings.DecodeString(45939), name)));

            var query = string.Format(ResourceStrings.DecodeString(13109), TuningActivityTaskName, commandList);

            using (var session = new DatabaseSession(connectionModel.Connection))
            {
                using (var reader = session.ExecuteReader(query))
                {
                    return OrderBySupportedTypes(reader.ToDotnetObjectList<SQLCommandType>());
                }
            }
        }

        /// <summary>
        /// Walks the enum names and picks, case-insensitively, the row whose CommandName matches.
        /// The output therefore has exactly one entry per enum name and follows enum order rather
        /// than query order.
        /// </summary>
        private static List<SQLCommandType> OrderBySupportedTypes(IList<SQLCommandType> commandTypes)
        {
            var result = new List<SQLCommandType>();
            foreach (var commandName in EnumParser.GetNames<SupportCommandTypes>())
            {
                // A name with no matching row adds a null entry. Two matching rows make
                // SingleOrDefault throw InvalidOperationException.
                var commandType = commandTypes.SingleOrDefault(type => type.CommandName.ToUpper() == commandName.ToUpper());
                result.Add(commandType);
            }
            return result;
        }

        /// <summary>
        /// Returns an empty list when the reader is null or has no rows. Only the first column of
        /// each row is read.
        /// </summary>
        public static IList<string> GetSchemaNames(this IConnectionDataModel connectionModel)
        {
            var names = new List<string>();
            using (var session = new DatabaseSession(connectionModel.Connection))
            {
                // The session's excluded-schema list is formatted into the query, so those schemas
                // are left out by the database rather than filtered here.
                var query = string.Format(ResourceStrings.DecodeString(13172), DatabaseSession.ExcludedSchemaList);
                using (var reader = session.ExecuteReader(query))
                {
                    if (reader != null)
                    {
                        if (reader.HasRows)
                        {
                            while (reader.Read())
                            {
                                names.Add(reader.GetString(0));
                            }
                        }
                    }
                }
            }
            return names;
        }

        /// <summary>
        /// Same reading pattern as GetSchemaNames, but the query is a fixed resource string with no
        /// arguments.
        /// </summary>
        public static IList<string> GetTableNames(this IConnectionDataModel connectionModel)
        {
            var names = new List<string>();
            using (var session = new DatabaseSession(connectionModel.Connection))
            {
                using (var reader = session.ExecuteReader(ResourceStrings.DecodeString(13380)))
                {
                    if (reader != null && reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            names.Add(reader.GetString(0));
                        }
                    }
                }
            }
            return names;
        }

        /// <summary>
        /// 查询结果（SQL语句列表）
        /// </summary>
        public static IList<SQLStatistics_SGA> GetSgaStatistics(this IConnectionDataModel connectionModel, string firstFilter, string secondFilter, string thirdFilter)
        {
            // Starts from a base query and appends one fragment per filter that is neither null
            // nor empty, so passing no filters runs the base query unchanged.
            var queryBuilder = new StringBuilder(ResourceStrings.DecodeString(15134));

            if (!string.IsNullOrEmpty(firstFilter))
            {
                // Each filter value goes through EscapeLiteral first, so a value such as O'Brien
                // is inserted as O''Brien.
                queryBuilder.AppendFormat(ResourceStrings.DecodeString(19892), EscapeLiteral(firstFilter));
            }
            if (!string.IsNullOrEmpty(secondFilter))
            {
                queryBuilder.AppendFormat(ResourceStrings.DecodeString(19909), EscapeLiteral(secondFilter));
            }
            if (!string.IsNullOrEmpty(thirdFilter))
            {
                queryBuilder.AppendFormat(ResourceStrings.DecodeString(19936), EscapeLiteral(thirdFilter));
            }
            using (var session = new DatabaseSession(connectionModel.Connection))
            {
                using (var reader = session.ExecuteReader(queryBuilder.ToString()))
                {
                    return reader.ToDotnetObjectList<SQLStatistics_SGA>();
                }
            }
        }

        /// <summary>
        /// Doubles every single quote, which is how a quote is written inside an Oracle string
        /// literal. Throws NullReferenceException on null, which the callers avoid by checking
        /// IsNullOrEmpty first.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Builds the query in three layers: an inner format with the snapshot ids, an optional
        /// time condition, then an outer format wrapping the whole inner text. snapshotIds is
        /// inserted verbatim.
        /// </summary>
        public static IList<SQLSnapshot_AWR> GetAwrSnapshots(this IConnectionDataModel connectionModel, string snapshotIds, SnapshotFilterType filterType, DateTime withinTime, DateTime rangeStart, DateTime rangeEnd)
        {
            if (string.IsNullOrEmpty(snapshotIds))
            {
                // Null and empty are both rejected with ArgumentNullException, even though an
                // empty string is not null.
                throw new ArgumentNullException(ResourceStrings.DecodeString(19989));
            }
            var timeCondition = BuildTimeRangeCondition(filterType, withinTime, rangeStart, rangeEnd);

            var queryBuilder = new StringBuilder(string.Format(ResourceStrings.DecodeString(20008), snapshotIds));
            // Filter types other than WithIn and WithInRange yield an empty condition, so no time
            // clause is added at all.
            if (!string.IsNullOrEmpty(timeCondition))
            {
                queryBuilder.AppendFormat(ResourceStrings.DecodeString(20043), timeCondition);
            }
            var query = string.Format(ResourceStrings.DecodeString(20062), queryBuilder.ToString());

            using (var session = new DatabaseSession(connectionModel.Connection))
            {
                using (var reader = session.ExecuteReader(query))
                {
                    return reader.ToDotnetObjectList<SQLSnapshot_AWR>();
                }
            }
        }

        /// <summary>
        /// 拼接timerange中的where 条件
        /// </summary>
        private static string BuildTimeRangeCondition(SnapshotFilterType filterType, DateTime withinTime, DateTime rangeStart, DateTime rangeEnd)
        {
            // Dates are rendered as text with one shared format string, so the start, end and
            // within values all use the same layout. Any other SnapshotFilterType leaves the
            // builder empty.
            var conditionBuilder = new StringBuilder();
            switch (filterType)
            {
                case SnapshotFilterType.WithIn:
                    {
                        conditionBuilder.AppendFormat(ResourceStrings.DecodeString(21224), withinTime.ToString(ResourceStrings.DecodeString(21610)));
                    }
                    break;
                case SnapshotFilterType.WithInRange:
                    {
                        conditionBuilder.AppendFormat(ResourceStrings.DecodeString(21631), rangeStart.ToString(ResourceStrings.DecodeString(21610)), rangeEnd.ToString(ResourceStrings.DecodeString(21610)));
                    }
                    break;
            }
            return conditionBuilder.ToString();
        }

        public static IList<StatisticName_AWR> GetAwrStatisticNames(this IConnectionDataModel connectionModel)
        {
            // Every listed statistic name maps to false, and these keys also become the IN-style
            // list the query is restricted to.
            Dictionary<string, bool> deltaByStatName = new Dictionary<string, bool>
            {
                {ResourceStrings.DecodeString(22141),false},
                {ResourceStrings.DecodeString(22190),false},
                {ResourceStrings.DecodeString(22205),false},
                {ResourceStrings.DecodeString(22256),false},
                {ResourceStrings.DecodeString(22285),false},
                {ResourceStrings.DecodeString(22324),false},
                {ResourceStrings.DecodeString(22377),false},
                {ResourceStrings.DecodeString(22408),false},
            };
            // Keys are quoted with the same per-item format and separator used for command names.
            var statNameList = string.Join(ResourceStrings.DecodeString(13106), deltaByStatName.Select(pair => string.Format(ResourceStrings.DecodeString(45939), pair.Key)));
            using (var session = new DatabaseSession(connectionModel.Connection))
            {
                using (var reader = session.ExecuteReader(string.Format(ResourceStrings.DecodeString(22449), statNameList)))
                {
                    var statisticNames = reader.ToDotnetObjectList<StatisticName_AWR>();
                    // Applies the dictionary's flags to the mapped rows. Rows whose STAT_NAME is
                    // not a key keep whatever IsDelta value mapping gave them.
                    MarkDeltaStatistics(ref statisticNames, deltaByStatName);

                    return statisticNames;
                }
            }
        }

        /// <summary>
        /// Matches STAT_NAME exactly (case-sensitive dictionary lookup) and copies the flag. The
        /// ref parameter is only iterated, and each item is changed in place.
        /// </summary>
        private static void MarkDeltaStatistics(ref IList<StatisticName_AWR> statisticNames, Dictionary<string, bool> deltaByStatName)
        {
            foreach (var statisticName in statisticNames)
            {
                if (deltaByStatName.Keys.Contains(statisticName.STAT_NAME))
                {
                    statisticName.IsDelta = deltaByStatName[statisticName.STAT_NAME];
                }
            }
        }

        /// <summary>
        /// 这是快照对应的一组性能指标
        /// </summary>
        public static IList<SQLStatistics_AWR> GetAwrStatistics(this IConnectionDataModel connectionModel, IList<Range<decimal>> snapshotRanges)
        {
            // System user names are read from the database on every call and passed into the WHERE
            // filter.
            var systemUsers = ConnectionHelper.GetAllSystemUsers(connectionModel.Connection);
            var systemUserNames = systemUsers.Select(user => user.UserName);
            // The filter comes back as a StringBuilder. A prefix is inserted at position 0 only
            // when it is non-empty, so an empty filter adds nothing to the inner query.
            var filterBuilder = BuildStatisticsFilter(snapshotRanges, systemUserNames);
            if (filterBuilder.Length > 0)
            {
                filterBuilder.Insert(0, ResourceStrings.DecodeString(22677));
            }

            var query = string.Format(ResourceStrings.DecodeString(22692), filterBuilder);

            var commandNames = Enum.GetNames(typeof(SupportCommandTypes));
            var separator = ResourceStrings.DecodeString(13106);
            var commandList = string.Join(separator, commandNames.Select(name => string.Format(ResourceStrings.DecodeString(45939), name)));

            // The inner query is wrapped a second time together with the quoted
            // SupportCommandTypes list, so both the snapshot and user filters and the command-type
            // restriction apply.
            query = string.Format(ResourceStrings.DecodeString(24808), query, commandList);

            using (var session = new DatabaseSession(connectionModel.Connection))
            {
                using (var reader = session.ExecuteReader(query))
                {
                    return reader.ToDotnetObjectList<SQLStatistics_AWR>();
                }
            }
        }

        /// <summary>
        /// Builds the WHERE body in order: snapshot ranges, system-user list, excluded schemas,
        /// then a fixed closing fragment. A joining separator is appended between clauses whenever
        /// the builder already holds text.
        /// </summary>
        private static StringBuilder BuildStatisticsFilter(IList<Range<decimal>> snapshotRanges, IEnumerable<string> systemUserNames)
        {
            var filterBuilder = new StringBuilder();
            if (snapshotRanges != null)
            {
                // For two ranges (1,5) and (8,9) this produces fragment(1,5), the range separator,
                // then fragment(8,9). A null or empty list skips ranges entirely, so no joining
                // separator precedes the user clause.
                if (snapshotRanges.Count() > 0)
                {
                    foreach (var range in snapshotRanges)
                    {
                        if (filterBuilder.Length > 0)
                        {
                            filterBuilder.Append(ResourceStrings.DecodeString(24867));
                        }
                        filterBuilder.AppendFormat(ResourceStrings.DecodeString(24876), range.MinValue, range.MaxValue);
                    }
                }
            }
            if (filterBuilder.Length > 0)
            {
                filterBuilder.Append(ResourceStrings.DecodeString(24931));
            }

            // User names are quoted and joined like the other lists. An empty user list still
            // formats the clause, with an empty list inside it.
            filterBuilder.AppendFormat(ResourceStrings.DecodeString(24942), string.Join(ResourceStrings.DecodeString(13106), systemUserNames.Select(userName => string.Format(ResourceStrings.DecodeString(45939), userName))));
            if (filterBuilder.Length > 0)
            {
                filterBuilder.AppendFormat(ResourceStrings.DecodeString(24931));
            }

            filterBuilder.AppendFormat(ResourceStrings.DecodeString(25007), DatabaseSession.ExcludedSchemaList);
            if (filterBuilder.Length > 0)
            {
                filterBuilder.AppendFormat(ResourceStrings.DecodeString(24931));
            }
            filterBuilder.Append(ResourceStrings.DecodeString(25040));

            return filterBuilder;
        }

        /// <summary>
        /// 1 initialize workload
        /// 目的是获取所有 db object
        /// </summary>
        public static WorkloadInitializationResult InitializeWorkload(object state)
        {
            string planText = null;
            // state must be an InitializeSQLsParameter, otherwise the cast throws
            // InvalidCastException. The object signature lets it be passed as a generic state
            // argument.
            var parameter = (InitializeSQLsParameter)state;
            var sqlObjectItems = new List<SQLObjectItem>();
            var systemUserNames = ConnectionHelper.GetSystemUserNames(parameter.Connection);
            var segments = new List<DBSegment>();
            // One session serves every statement in the list and is disposed only after the loop.
            using (var session = new DatabaseSession(parameter.Connection))
            {
                // Progress starts at 70 and is raised before the try block. It therefore advances
                // and is reported even for statements later marked invalid.
                var progress = 70;
                var validSqlCount = 0;
                foreach (var sqlItem in parameter.SQLList)
                {
                    progress += EmbeddedBinaryReader.ReadInt32(1808);
                    parameter.UpdateInitializeStatusCallBack(progress);
                    try
                    {
                        PlanViewerSource planSource;
                        IEnumerable<PlanStep> planSteps = null;

                        OraclePlanHelper.GetEstimatePlan(session, parameter.PlanTableFullName, sqlItem.Statistics.SQLText, sqlItem.Statistics.ParsingSchema, out planText, out planSteps, null);
                        // A null step list marks the item invalid and moves on without touching
                        // objects or segments.
                        if (planSteps == null)
                        {
                            parameter.UpdateInvalidSqlMessage(sqlItem, InvalidReasons.InValidSQLPlan, null);
                            continue;
                        }

                        PlanCosts planCosts;
                        PlanCostExtensions.BuildPlanSummary(planText, planSteps, out planCosts, out planSource);

                        List<DBObjectWithHint> leafObjects = null;
                        // Leaf objects may be null; then dbObjects stays empty.
                        leafObjects = DbObjectFlattener.GetLeafDbObjects(parameter.Connection, sqlItem.Statistics.SQLText, sqlItem.Statistics.ParsingSchema, null, true);
                        List<DBObjectBase> dbObjects = new List<DBObjectBase>();
                        leafObjects?.ForEach(leafObject =>
                        {
                            DBObjectBase dbObject = new DBObjectBase(leafObject.Owner, leafObject.Name, leafObject.Type, leafObject.Size, leafObject.IsInmemory, leafObject.Partitions);
                            // Removes duplicates by UniqueIdentifierString so an object referenced
                            // several times in one statement appears once.
                            if (!dbObjects.Any(existing => existing.UniqueIdentifierString == dbObject.UniqueIdentifierString))
                            {
                                dbObjects.Add(dbObject);
                            }
                        });
                        // All is true for an empty list, so a statement with no resolved objects
                        // is also reported as ContainsSysObject and skipped.
                        if (dbObjects.All(dbObject => systemUserNames.Contains(dbObject.Owner)))
                        {
                            parameter.UpdateInvalidSqlMessage(sqlItem, InvalidReasons.ContainsSysObject, null);
                            continue;
                        }
                        else if (parameter.IsExcludeSystemObjects)
                        {
                            // Only reached when at least one object has a non-system owner, so the
                            // filtered list is never empty here.
                            dbObjects = dbObjects.Where(dbObject => systemUserNames.Contains(dbObject.Owner) == false).ToList();
                        }

                        // May throw when an object has no segment and is not an existing table.
                        // The catch below then marks the statement invalid, but segments added
                        // earlier in that call remain in the shared list.
                        FillSegmentInfo(session, dbObjects, ref segments);

                        var sqlObjectItem = new SQLObjectItem(sqlItem.ID, dbObjects, planCosts);

                        //save plan to local file for template
                        sqlObjectItem.SavePlanStatisticToLocal((planPath) => parameter.SavePlanToLocal(planPath, planSource));

                        sqlObjectItems.Add(sqlObjectItem);

                        validSqlCount += 1;
                        parameter.UpdateValidSQLCountCallBack(validSqlCount);
                        // Reports the number of distinct segments gathered across all statements
                        // so far, not just this statement's objects.
                        parameter.UpdateTotalDBObjectsCallBack(segments.Count);
                        // Clears the statistics cache on the shared session whenever the running
                        // progress value is a multiple of 10.
                        if (progress % 10 == 0)
                        {
                            //强制清空一次缓存数据
                            TableStatsGatherer.ClearCache(session);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure in the steps above is recorded as an invalid plan with the
                        // exception message and logged under the connection's name. The loop then
                        // continues with the next statement.
                        parameter.UpdateInvalidSqlMessage(sqlItem, InvalidReasons.InValidSQLPlan, ex.Message);
                        ErrorLogger.Instance.LogError(ex, LogCategory.Workload, parameter.Connection.Name);
                    }
                }
            }
            return new WorkloadInitializationResult(sqlObjectItems, segments);
        }

        /// <summary>
        /// segments acts as a cache keyed by Owner and Name across all statements of one
        /// initialization. Known objects copy size and in-memory flag from it; new ones are looked
        /// up and appended.
        /// </summary>
        private static void FillSegmentInfo(DatabaseSession session, List<DBObjectBase> dbObjects, ref List<DBSegment> segments)
        {
            foreach (var dbObject in dbObjects)
            {
                if (segments.Any(segment => segment.Owner == dbObject.Owner && segment.Name == dbObject.Name))
                {
                    // Single throws if two cached segments share Owner and Name, which the
                    // append-only-when-absent logic below avoids.
                    var knownSegment = segments.Single(segment => segment.Owner == dbObject.Owner && segment.Name == dbObject.Name);
                    dbObject.Size = knownSegment.Size;
                    dbObject.IsInmemory = knownSegment.IMOptions.EnableInmemory;
                }
                else
                {
                    DBSegment foundSegment = DbSegmentLoader.FindSegment(session, dbObject.Owner, dbObject.Name);
                    if (foundSegment == null)
                    {
                        // When no segment exists but the table does, a placeholder segment with
                        // zero sizes and default InmemoryOptions is created, so the object is
                        // counted with size 0.
                        if (ModuleDataHeper.TableExists(session, dbObject.Owner, dbObject.Name))
                        {
                            string typeName = EnumParser.ToEnumString<DBObjectType>(dbObject.Type);
                            InmemoryOptions inmemoryOptions = new InmemoryOptions();
                            foundSegment = new DBSegment(dbObject.Owner, dbObject.Name, null, typeName, 0, 0, 0, inmemoryOptions);
                        }
                    }
                    if (foundSegment == null)
                    {
                        // Neither a segment nor a table was found. The thrown exception names the
                        // owner and object and is caught per statement by InitializeWorkload.
                        throw new Exception(string.Format(ResourceStrings.DecodeString(25081), dbObject.Owner, dbObject.Name));
                    }
                    dbObject.Size = foundSegment.Size;
                    dbObject.IsInmemory = foundSegment.IMOptions.EnableInmemory;
                    segments.Add(foundSegment);

                }
            }
        }
    }
}
