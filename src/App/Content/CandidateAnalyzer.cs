/*
 * Searches for Oracle optimizer hints that the caller's Filter accepts for one SQL statement,
 * within a fixed budget of candidate checks. Tune clears any hints already in the text and tries
 * each query-transform hint variant. It then numbers the hints, parses the statement into
 * topStatement, and tries access-path hints built from the given table and index groups. Each
 * Filter call costs one unit of NumberOfPermitedQueue, and accepted access-path hints go to a
 * ScenarioGenerator. Its ScenariosFound batches are merged back into the statement and checked
 * again while budget remains.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using PlanAnalysis;
using Zallevio.Module.Common.Business.Parser;
using Zallevio.SQLTuning.Interfaces;

namespace App.Content
{
    /// <summary>
    /// Holds per-run state (budget, stop flag, parsed statement), so one instance serves one Tune
    /// run at a time; a second Tune call reseeds the budget but leaves isStop as it was.
    /// </summary>
    internal class CandidateAnalyzer
    {
        /// <summary>
        /// Parsed form of the numbered statement, assigned in Tune before the ScenarioGenerator
        /// starts; the ScenariosFound handler rebuilds statement text from it, so it must be set
        /// before any batch arrives.
        /// </summary>
        private gudusoft.gsqlparser.TCustomSqlStatement topStatement;
        #region public fields
        /// <summary>
        /// Judges each candidate statement text; returning true keeps the hint that produced it.
        /// When left null, zCompare treats every candidate as accepted, so every generated
        /// access-path hint is kept.
        /// </summary>
        public SqlHandler Filter;
        #endregion

        #region private fields
        /// <summary>
        /// Remaining budget of candidate checks, seeded from the option's Quota; each Filter call
        /// made by this class is followed by lowering it by one, and IsStop reports true once it is
        /// zero or below.
        /// </summary>
        int NumberOfPermitedQueue;
        /// <summary>
        /// Set only by the cancellation callback and never cleared by this class.
        /// </summary>
        bool isStop = false;
        #endregion

        #region private methods
        /// <summary>
        /// Combined stop test checked before each candidate in the builder loops. Example: no
        /// cancellation and a budget of 3 gives false; after three charged checks the budget is 0
        /// and it gives true, even without cancellation.
        /// </summary>
        private bool IsStop
        {
            get
            {
                bool result = this.isStop;
                if (NumberOfPermitedQueue <= 0)
                {
                    result = true;
                }
                return result;
            }
        }

        /// <summary>
        /// Creates and runs the best case in intelligence with elimination range.
        /// </summary>
        /// <param name="strInputSqlStmt">The string input SQL statement.</param>
        /// <param name="tableInfoList">The tables of the statement.</param>
        /// <param name="optimizingOptions">The optimizing options.</param>
        /// <param name="cts">The cancellation token source.</param>
        internal void Tune(string strInputSqlStmt, IndexedObjectGroupList tableInfoList, IIntelligenceLevelOption optimizingOptions, CancellationTokenSource cts = null)
        {
            // A Quota of zero or less makes IsStop true at once, so the transform loop returns
            // immediately and Tune exits before numbering or parsing the statement.
            this.NumberOfPermitedQueue = optimizingOptions.Quota;

            if (cts != null)
            {
                // The callback only raises isStop; loops already running see it at their next
                // IsStop test rather than being interrupted inside a Filter call. If the token is
                // already cancelled, .NET runs the callback at once during Register.
                var cancellationTokenRegistration = cts.Token.Register(OnCancelIntelligence);
            }

            // Existing hints are removed first so every variant built below starts from the
            // statement without hints of its own.
            string inputSqlStmt = OracleHintRewriter.ClearHintsFromText(strInputSqlStmt);
            // This phase spends budget but its Filter verdicts are not kept; only the access-path
            // hints gathered next reach the scenario runner.
            this.zIntelligence_CreateAndExcuteQueueCombination(inputSqlStmt, optimizingOptions);

            if (this.IsStop)
            {
                return;
            }

            // Numbering and parsing produce topStatement, which every access-path builder and the
            // ScenariosFound handler use as the base for their candidate text.
            string statementWithIntelligenceHint = OracleHintRewriter.NumberHintsAndParse(inputSqlStmt, out this.topStatement);
            List<string> hintWillAppended_Intelligence;
            // If the budget runs out or cancellation arrives while this list is built, the check
            // below returns without starting the runner, so a partial list is never handed on.
            this.zGenerateHintList_Intelligence(this.topStatement, tableInfoList, optimizingOptions, out hintWillAppended_Intelligence);

            if (this.IsStop)
            {
                return;
            }

            // The runner's limit is the remaining budget plus the number of accepted hints.
            // Example: Quota 50 with 42 checks already spent leaves 8; with 5 accepted hints the
            // runner gets 13. The same token source is passed on to it.
            ScenarioGenerator intelligenceRunner = new ScenarioGenerator(hintWillAppended_Intelligence,
                this.NumberOfPermitedQueue + hintWillAppended_Intelligence.Count, cts);
            // The handler must be attached before Start for batches raised by the run to reach it.
            intelligenceRunner.ScenariosFound += this.IntelligenceRunner_EventNewTheBestIntelligence;

            intelligenceRunner.Start();
        }

        /// <summary>
        /// Tries each query-transform hint option: for each one, OracleHintRewriter gives the
        /// statement texts carrying those hints on a freshly parsed copy of the hint-free text, and
        /// each text goes through Filter at a cost of one budget unit. This parse is separate from
        /// topStatement, which is not yet set here.
        /// </summary>
        private void zIntelligence_CreateAndExcuteQueueCombination(string inputSqlStmt, IIntelligenceLevelOption optimizingOptions)
        {
            gudusoft.gsqlparser.TLzStatementList statementList;
            Zallevio.Module.Common.Business.Parser.ISQLParser parser = Zallevio.Module.Common.Business.Parser.ParserFactory.GetOracleSQLParser();
            parser.Parse(inputSqlStmt, out statementList);

            foreach (var optimizingOption in HintFilter.GetQueryTransformHints(optimizingOptions))
            {
                // A stop detected between options ends the whole method.
                if (this.IsStop)
                {
                    return;
                }

                foreach (var hintBlock in OracleHintRewriter.GetStatementTexts(parser.TopStatement, optimizingOption.Hints))
                {
                    // Breaking here only leaves the inner loop; the IsStop test at the top of the
                    // outer loop then returns before the next option.
                    if (this.IsStop)
                    {
                        break;
                    }

                    bool yy = this.zCompare_ExecutePlan_With_CurrentExecutionPlanFromOracle(hintBlock);
                    this.NumberOfPermitedQueue--;
                }
            }
        }

        /// <summary>
        /// Expands each access-path option from HintFilter into concrete hint strings for the given
        /// tables and indexes, dispatching on the option's ExecutionPhase to one builder, and
        /// concatenates the builders' accepted hints in option order.
        /// </summary>
        private void zGenerateHintList_Intelligence(gudusoft.gsqlparser.TCustomSqlStatement topStatement, IndexedObjectGroupList tableInfoList, IIntelligenceLevelOption optimizingOptions, out List<string> listOfHint)
        {
            var listOfCase = HintFilter.GetAccessPathHints(optimizingOptions);
            List<string> viewsHints = new List<string>();
            foreach (var optimizingOption in listOfCase)
            {
                // Stopping between options leaves the hints gathered so far in the output list.
                if (this.IsStop)
                {
                    break;
                }

                List<string> specificViewHints;

                // Each case assigns specificViewHints through its builder's out parameter; a phase
                // value without a case reaches the default and throws, so a new phase coming from
                // HintFilter needs its own case here.
                switch (optimizingOption.Type)
                {
                    case ExecutionPhase.FullTable:
                        this.zCalculateSpecificHints_FullTableHint(topStatement, tableInfoList, optimizingOption.Hints, out specificViewHints);
                        break;

                    case ExecutionPhase.Partition:
                        this.zCalculateSpecificHints_PartitionHint(topStatement, tableInfoList, optimizingOption.Hints, out specificViewHints);
                        break;

                    case ExecutionPhase.IndexFastFullScan:
                        this.zCalculateSpecificHints_IndexFastFullScanHint(topStatement, tableInfoList, optimizingOption.Hints, out specificViewHints);
                        break;

                    case ExecutionPhase.Index:
                        this.zCalculateSpecificHints_IndexHint(topStatement, tableInfoList, optimizingOption.Hints, out specificViewHints);
                        break;

                    case ExecutionPhase.IndexKeySkipScan:
                        this.zCalculateSpecificHints_IndexKeySkipScanHint(topStatement, tableInfoList, optimizingOption.Hints, out specificViewHints);
                        break;

                    case ExecutionPhase.IndexCombine:
                        this.zCalculateSpecificHints_IndexCombineHint(topStatement, tableInfoList, optimizingOption.Hints, out specificViewHints);
                        break;

                    case ExecutionPhase.IndexJoin:
                        this.zCalculateSpecificHints_IndexJoinHint(topStatement, tableInfoList, optimizingOption.Hints, out specificViewHints);
                        break;
                    default:
                        throw new Exception("this type value not supported");
                }

                viewsHints.AddRange(specificViewHints);
            }

            listOfHint = viewsHints;
        }

        /// <summary>
        /// Tries the partition hint against the indexed objects of the first table group only;
        /// later groups in tableInfoList are not used. Each object yields one candidate formatted
        /// from template 43 with the hint text twice and the object's qualified name.
        /// </summary>
        private void zCalculateSpecificHints_PartitionHint(gudusoft.gsqlparser.TCustomSqlStatement topStatement, IndexedObjectGroupList tableInfoList, string hint, out List<string> listOfHint)
        {
            List<string> viewHintList = new List<string>();

            List<DBObjectWithIndex> fromClauseList = DbObjectExtensions.GetIndexedObjects(tableInfoList[0]);

            foreach (var fromClause in fromClauseList)
            {
                if (this.IsStop)
                {
                    break;
                }
                string setHint = string.Format(SqlTemplates.Get(43), hint, hint, DbObjectExtensions.BuildQualifiedName(fromClause));
                string result = OracleHintRewriter.GetPrimaryText(topStatement, setHint);

                // Only candidates the Filter accepts are kept, while the budget is charged either
                // way.
                if (this.zCompare_ExecutePlan_With_CurrentExecutionPlanFromOracle(result))
                {
                    viewHintList.Add(setHint);
                }

                this.NumberOfPermitedQueue -= 1;
            }

            listOfHint = viewHintList;
        }

        /// <summary>
        /// Builds one table-level candidate per table group in the form hint(alias); for example
        /// hint H and alias T1 give H(T1), and three tables cost at most three budget units.
        /// </summary>
        private void zCalculateSpecificHints_FullTableHint(gudusoft.gsqlparser.TCustomSqlStatement topStatement, IndexedObjectGroupList tableInfoList, string hint, out List<string> listOfHint)
        {
            List<string> viewHintList = new List<string>();

            foreach (IndexedObjectGroup tableForHint in tableInfoList)
            {
                if (this.IsStop)
                {
                    break;
                }
                string fullHint = string.Format("{0}({1})", hint, tableForHint.Alias);
                string result = OracleHintRewriter.GetPrimaryText(topStatement, fullHint);

                if (this.zCompare_ExecutePlan_With_CurrentExecutionPlanFromOracle(result))
                {
                    viewHintList.Add(fullHint);
                }

                this.NumberOfPermitedQueue -= 1;
            }

            listOfHint = viewHintList;
        }

        /// <summary>
        /// Two passes: first the table-level form hint(alias) for each table, then one candidate
        /// per indexed object of each table through template 79 with the hint, alias and qualified
        /// index name. Example: two tables with 2 and 1 indexes cost up to 2 + 3 = 5 checks.
        /// </summary>
        private void zCalculateSpecificHints_IndexFastFullScanHint(gudusoft.gsqlparser.TCustomSqlStatement topStatement, IndexedObjectGroupList tableInfoList, string hint, out List<string> listOfHint)
        {
            List<string> viewHintList = new List<string>();

            foreach (IndexedObjectGroup tableForHint in tableInfoList)
            {
                if (this.IsStop)
                {
                    break;
                }
                string fullHint = string.Format("{0}({1})", hint, tableForHint.Alias);
                string result = OracleHintRewriter.GetPrimaryText(topStatement, fullHint);

                if (this.zCompare_ExecutePlan_With_CurrentExecutionPlanFromOracle(result))
                {
                    viewHintList.Add(fullHint);
                }

                this.NumberOfPermitedQueue -= 1;
            }

            // The second pass runs only if the first left budget and no cancellation arrived;
            // IsStop is tested again per table and per index.
            foreach (IndexedObjectGroup tableWithIndex in tableInfoList)
            {
                if (this.IsStop)
                {
                    break;
                }

                foreach (DBObjectWithIndex indexForHint in DbObjectExtensions.GetIndexedObjects(tableWithIndex))
                {
                    if (this.IsStop)
                    {
                        break;
                    }
                    string indexHint = string.Format(SqlTemplates.Get(79), hint, tableWithIndex.Alias, DbObjectExtensions.BuildQualifiedName(indexForHint));
                    string result = OracleHintRewriter.GetPrimaryText(topStatement, indexHint);

                    if (this.zCompare_ExecutePlan_With_CurrentExecutionPlanFromOracle(result))
                    {
                        viewHintList.Add(indexHint);
                    }
                    this.NumberOfPermitedQueue -= 1;
                }
            }

            listOfHint = viewHintList;
        }

        /// <summary>
        /// Index-level candidates only: one template-79 text per indexed object of each table, with
        /// no table-level form.
        /// </summary>
        private void zCalculateSpecificHints_IndexHint(gudusoft.gsqlparser.TCustomSqlStatement topStatement, IndexedObjectGroupList tableInfoList, string hint, out List<string> listOfHint)
        {
            List<string> viewHintList = new List<string>();

            foreach (IndexedObjectGroup tableWithIndex in tableInfoList)
            {
                if (this.IsStop)
                {
                    break;
                }

                foreach (DBObjectWithIndex indexForHint in DbObjectExtensions.GetIndexedObjects(tableWithIndex))
                {
                    if (this.IsStop)
                    {
                        break;
                    }
                    string indexHint = string.Format(SqlTemplates.Get(79), hint, tableWithIndex.Alias, DbObjectExtensions.BuildQualifiedName(indexForHint));
                    string result = OracleHintRewriter.GetPrimaryText(topStatement, indexHint);

                    if (this.zCompare_ExecutePlan_With_CurrentExecutionPlanFromOracle(result))
                    {
                        viewHintList.Add(indexHint);
                    }
                    this.NumberOfPermitedQueue -= 1;
                }
            }

            listOfHint = viewHintList;
        }

        /// <summary>
        /// Three passes: single indexes through template 79, unordered pairs of distinct indexes on
        /// one table, and pairs of indexes drawn from two different tables through template 151.
        /// Candidate counts grow with the square of the index counts, so this builder can use up
        /// the budget quickly.
        /// </summary>
        private void zCalculateSpecificHints_IndexKeySkipScanHint(gudusoft.gsqlparser.TCustomSqlStatement topStatement, IndexedObjectGroupList tableInfoList, string hint, out List<string> listOfHint)
        {
            List<string> viewHintList = new List<string>();

            foreach (IndexedObjectGroup tableWithIndex in tableInfoList)
            {
                if (this.IsStop)
                {
                    break;
                }

                foreach (DBObjectWithIndex indexForHint in DbObjectExtensions.GetIndexedObjects(tableWithIndex))
                {
                    if (this.IsStop)
                    {
                        break;
                    }
                    string indexHint = string.Format(SqlTemplates.Get(79), hint, tableWithIndex.Alias, DbObjectExtensions.BuildQualifiedName(indexForHint));
                    string result = OracleHintRewriter.GetPrimaryText(topStatement, indexHint);

                    if (this.zCompare_ExecutePlan_With_CurrentExecutionPlanFromOracle(result))
                    {
                        viewHintList.Add(indexHint);
                    }
                    this.NumberOfPermitedQueue -= 1;
                }
            }

            foreach (IndexedObjectGroup tableWithIndex in tableInfoList)
            {
                if (this.IsStop)
                {
                    break;
                }

                List<DBObjectWithIndex> indexWithIndex = DbObjectExtensions.GetIndexedObjects(tableWithIndex);
                // Both names refer to the same list, so the inner loop walks the same indexes as
                // the outer one.
                List<DBObjectWithIndex> indexWithIndexTemp = indexWithIndex;

                int indexWithIndexIndex = 0;
                // The outer position stops one short of the end because the last index has no
                // later partner; with an empty list this is -1 and the loop does not run.
                int indexWithIndexLastIndexin = indexWithIndex.Count - 1;

                while (indexWithIndexIndex < indexWithIndexLastIndexin)
                {
                    if (this.IsStop)
                    {
                        break;
                    }
                    // Starting at the next position yields each unordered pair once. Example:
                    // indexes A, B, C give (A,B), (A,C) and (B,C), three candidates.
                    for (int indexWithIndexTempIndex = indexWithIndexIndex + 1; indexWithIndexTempIndex < indexWithIndexTemp.Count; indexWithIndexTempIndex += 1)
                    {
                        if (this.IsStop)
                        {
                            break;
                        }
                        string firstIndex = DbObjectExtensions.BuildQualifiedName(indexWithIndex[indexWithIndexIndex]);
                        string secondIndex = DbObjectExtensions.BuildQualifiedName(indexWithIndex[indexWithIndexTempIndex]);
                        // Pairs whose qualified names match are skipped and cost no budget.
                        if (firstIndex != secondIndex)
                        {
                            // Example: hint H, alias T and indexes I1 and I2 give H(T I1 I2).
                            string iks = string.Format("{0}({1} {2} {3})", hint, tableWithIndex.Alias, firstIndex, secondIndex);
                            string result = OracleHintRewriter.GetPrimaryText(topStatement, iks);

                            if (this.zCompare_ExecutePlan_With_CurrentExecutionPlanFromOracle(result))
                            {
                                viewHintList.Add(iks);
                            }
                            this.NumberOfPermitedQueue -= 1;
                        }
                    }
                    indexWithIndexIndex += 1;
                }
            }

            // Cross-table pairs: each table with each later table, then every index of the first
            // with every index of the second. Example: tables with 2 and 3 indexes give 6
            // candidates; fewer than two tables means this pass does not run.
            for (int tableWithIndexIndex = 0; tableWithIndexIndex < tableInfoList.Count - 1; tableWithIndexIndex += 1)
            {
                if (this.IsStop)
                {
                    break;
                }
                for (int tableWithIndexTemp = tableWithIndexIndex + 1; tableWithIndexTemp < tableInfoList.Count; tableWithIndexTemp += 1)
                {
                    if (this.IsStop)
                    {
                        break;
                    }

                    // The indexed-object lists are fetched again for each table pair rather than
                    // once per table.
                    List<DBObjectWithIndex> onlyTableOnlyTableWithIndexIndex = DbObjectExtensions.GetIndexedObjects(tableInfoList[tableWithIndexIndex]);
                    List<DBObjectWithIndex> onlyTableOnlyTableWithIndexIndexTemp = DbObjectExtensions.GetIndexedObjects(tableInfoList[tableWithIndexTemp]);

                    foreach (DBObjectWithIndex tableDBObjectInIndexSs in onlyTableOnlyTableWithIndexIndex)
                    {
                        if (this.IsStop)
                        {
                            break;
                        }

                        foreach (DBObjectWithIndex indexDBObjectInIndexSs in onlyTableOnlyTableWithIndexIndexTemp)
                        {
                            if (this.IsStop)
                            {
                                break;
                            }
                            string iks = string.Format(SqlTemplates.Get(151), hint, tableInfoList[tableWithIndexIndex].Alias, DbObjectExtensions.BuildQualifiedName(tableDBObjectInIndexSs), tableInfoList[tableWithIndexTemp].Alias, DbObjectExtensions.BuildQualifiedName(indexDBObjectInIndexSs));
                            string result = OracleHintRewriter.GetPrimaryText(topStatement, iks);

                            if (this.zCompare_ExecutePlan_With_CurrentExecutionPlanFromOracle(result))
                            {
                                viewHintList.Add(iks);
                            }
                            this.NumberOfPermitedQueue -= 1;
                        }
                    }
                }
            }

            listOfHint = viewHintList;
        }

        /// <summary>
        /// Same two passes as the fast-full-scan builder: hint(alias) per table, then one
        /// template-79 candidate per indexed object.
        /// </summary>
        private void zCalculateSpecificHints_IndexCombineHint(gudusoft.gsqlparser.TCustomSqlStatement topStatement, IndexedObjectGroupList tableInfoList, string hint, out List<string> listOfHint)
        {
            List<string> viewHintList = new List<string>();

            foreach (IndexedObjectGroup tableForHint in tableInfoList)
            {
                if (this.IsStop)
                {
                    break;
                }
                string fullHint = string.Format("{0}({1})", hint, tableForHint.Alias);
                string result = OracleHintRewriter.GetPrimaryText(topStatement, fullHint);

                if (this.zCompare_ExecutePlan_With_CurrentExecutionPlanFromOracle(result))
                {
                    viewHintList.Add(fullHint);
                }

                this.NumberOfPermitedQueue -= 1;
            }

            foreach (IndexedObjectGroup tableWithIndex in tableInfoList)
            {
                if (this.IsStop)
                {
                    break;
                }

                foreach (DBObjectWithIndex indexForHint in DbObjectExtensions.GetIndexedObjects(tableWithIndex))
                {
                    if (this.IsStop)
                    {
                        break;
                    }
                    string indexHint = string.Format(SqlTemplates.Get(79), hint, tableWithIndex.Alias, DbObjectExtensions.BuildQualifiedName(indexForHint));
                    string result = OracleHintRewriter.GetPrimaryText(topStatement, indexHint);

                    if (this.zCompare_ExecutePlan_With_CurrentExecutionPlanFromOracle(result))
                    {
                        viewHintList.Add(indexHint);
                    }
                    this.NumberOfPermitedQueue -= 1;
                }
            }

            listOfHint = viewHintList;
        }

        /// <summary>
        /// First pass: one template-79 candidate per indexed object. Second pass: for each indexed
        /// object, one candidate per entry in its own Indexes collection, formatted through
        /// template 196 with the hint, alias and both qualified names.
        /// </summary>
        private void zCalculateSpecificHints_IndexJoinHint(gudusoft.gsqlparser.TCustomSqlStatement topStatement, IndexedObjectGroupList tableInfoList, string hint, out List<string> listOfHint)
        {
            List<string> viewHintList = new List<string>();

            foreach (IndexedObjectGroup tableWithIndex in tableInfoList)
            {
                if (this.IsStop)
                {
                    break;
                }

                foreach (DBObjectWithIndex indexForHint in DbObjectExtensions.GetIndexedObjects(tableWithIndex))
                {
                    if (this.IsStop)
                    {
                        break;
                    }
                    string indexHint = string.Format(SqlTemplates.Get(79), hint, tableWithIndex.Alias, DbObjectExtensions.BuildQualifiedName(indexForHint));
                    string result = OracleHintRewriter.GetPrimaryText(topStatement, indexHint);

                    if (this.zCompare_ExecutePlan_With_CurrentExecutionPlanFromOracle(result))
                    {
                        viewHintList.Add(indexHint);
                    }
                    this.NumberOfPermitedQueue -= 1;
                }
            }

            foreach (IndexedObjectGroup tableWithIndex in tableInfoList)
            {
                if (this.IsStop)
                {
                    break;
                }

                foreach (DBObjectWithIndex equivalentDBObject1 in DbObjectExtensions.GetIndexedObjects(tableWithIndex))
                {
                    if (this.IsStop)
                    {
                        break;
                    }

                    // An object with an empty Indexes collection contributes nothing to this pass.
                    foreach (DBObjectWithIndex equivalentTable2 in equivalentDBObject1.Indexes)
                    {
                        if (this.IsStop)
                        {
                            break;
                        }
                        string com = string.Format(SqlTemplates.Get(196), hint, tableWithIndex.Alias, DbObjectExtensions.BuildQualifiedName(equivalentDBObject1), DbObjectExtensions.BuildQualifiedName(equivalentTable2));
                        string result = OracleHintRewriter.GetPrimaryText(topStatement, com);

                        if (this.zCompare_ExecutePlan_With_CurrentExecutionPlanFromOracle(result))
                        {
                            viewHintList.Add(com);
                        }
                        this.NumberOfPermitedQueue -= 1;
                    }
                }
            }

            listOfHint = viewHintList;
        }

        /// <summary>
        /// Runs the caller's Filter on one candidate text and returns its verdict, or true when no
        /// Filter is set. It does not charge the budget itself, so each caller lowers
        /// NumberOfPermitedQueue after calling it.
        /// </summary>
        bool zCompare_ExecutePlan_With_CurrentExecutionPlanFromOracle(string statementWithHint)
        {
            bool breaked = true;
            if (this.Filter != null)
            {
                breaked = this.Filter(statementWithHint);
            }
            return breaked;
        }
        #endregion

        /// <summary>
        /// Handles each combination the runner reports: joins its items into one hint string,
        /// applies it to topStatement and, while budget remains, passes the result through Filter.
        /// </summary>
        private void IntelligenceRunner_EventNewTheBestIntelligence(CandidateBatch bestQueueItemStatus)
        {
            // Batches with fewer than two items are ignored, so only combinations are checked
            // here.
            if (bestQueueItemStatus.Count == 0 || 
                bestQueueItemStatus.Count == 1)
            {
                return;
            }

            // Items are appended with no separator; for example H1(T1) and H2(T2) become
            // H1(T1)H2(T2).
            string query = string.Empty;
            foreach (var queryItem in bestQueueItemStatus)
            {
                query = query + queryItem;
            }

            string queryWithIntelligenceHints = OracleHintRewriter.GetPrimaryText(this.topStatement, query);

            // This handler tests the budget directly rather than IsStop, so a cancellation alone
            // does not stop these checks while budget remains.
            if (this.NumberOfPermitedQueue > 0)
            {
                this.zCompare_ExecutePlan_With_CurrentExecutionPlanFromOracle(queryWithIntelligenceHints);
                this.NumberOfPermitedQueue = NumberOfPermitedQueue - 1;
            }
        }

        /// <summary>
        /// Registered on the token in Tune, so it runs on whichever thread requests cancellation.
        /// </summary>
        private void OnCancelIntelligence()
        {
            isStop = true;
        }
    }
}
