/*
 * Rewrites the Oracle hint text of a parsed SQL statement and its nested statements from a set of
 * per-table hint entries. GetPages indexes the entries by object path, then walks every table in
 * the statement tree through TableVisitor, which raises TableFound with a running table index. The
 * handler picks the entries whose path begins with that index, adjusts the hint and writes it back
 * to the statement that owns the table. Entries flagged by HasInmemoryChanged also add names to
 * two lists, which are cleared at the start of each call and handed back through out parameters,
 * and the rewritten SQL text is returned.
 */
using gudusoft.gsqlparser;
using System;
using System.Collections.Generic;
using System.Linq;
using Zallevio.Module.Common.Business.DataModel;
using Zallevio.Module.Common.Business.Parser;

namespace PlanAnalysis
{
    /// <summary>
    /// 语句修改帮助类
    /// </summary>
    internal class PageCache
    {
        TCustomSqlStatement aCurrentStatement;
        TableVisitor aVisitCustomStatementEachTable;
        /// <summary>
        /// Rebuilt on every GetPages call, and read only by the handler while the walk runs.
        /// </summary>
        Dictionary<DBObjectPath, DBObjectWithHint> aPathWithHintDictionary;
        /// <summary>
        /// The out parameters hand back these same list objects, so a later GetPages call on this
        /// instance clears what an earlier caller received.
        /// </summary>
        List<String> relativeUpdateFieldHintList = new List<String>();
        List<String> relativeInsertFieldHintList = new List<String>();

        public PageCache(TCustomSqlStatement currentStatement)
        {
            aCurrentStatement = currentStatement;
            aVisitCustomStatementEachTable = new TableVisitor(currentStatement);
        }

        /// <summary>
        /// 修改语句对象
        /// </summary>
        /// <param name="aPathWithHintDictionaryWrapper">路径-提示内容</param>
        /// <param name="relativeUpdateFieldHintList">和激活提示有关的赋值字段提示信息</param>
        /// <param name="relativeInsertFieldHintList">和激活提示有关的插入字段提示信息</param>
        /// <returns></returns>
        public String GetPages(List<DBObjectWithHint> aPathWithHintDictionaryWrapper, out List<String> relativeUpdateFieldHintList, out List<String> relativeInsertFieldHintList)
        {
            aPathWithHintDictionary = HintFormatter.ToPathDictionary(aPathWithHintDictionaryWrapper);
            this.relativeUpdateFieldHintList.Clear();
            this.relativeInsertFieldHintList.Clear();

            // The handler is attached only while Visit runs, so repeated calls do not stack
            // handlers. Removing it with a new delegate works because delegates compare equal by
            // target and method.
            aVisitCustomStatementEachTable.TableFound += new TableFoundHandler(TraversalStatementEachTable);
            aVisitCustomStatementEachTable.Visit();
            aVisitCustomStatementEachTable.TableFound -= new TableFoundHandler(TraversalStatementEachTable);

            relativeUpdateFieldHintList = this.relativeUpdateFieldHintList;
            relativeInsertFieldHintList = this.relativeInsertFieldHintList;

            // AsText reflects the OracleHint values that the handler assigned during the walk.
            return aCurrentStatement.AsText;
        }

        /// <summary>
        /// 轮询语句中每个表的提示
        /// </summary>
        /// <param name="statement"></param>
        /// <param name="tableId"></param>
        /// <param name="owner"></param>
        /// <param name="tableName"></param>
        private void TraversalStatementEachTable(TCustomSqlStatement statement, int tableId, string owner, string tableName)
        {
            int aCurrentTableId = tableId;
            // The path's first element is compared with the zero-based index produced by
            // TableVisitor, so only entries for the table just reported are processed.
            List<KeyValuePair<DBObjectPath, DBObjectWithHint>> aTemporaryItemList = aPathWithHintDictionary.Where((aPathWithHint) => aPathWithHint.Key.First() == aCurrentTableId).ToList();

            foreach (KeyValuePair<DBObjectPath, DBObjectWithHint> aPathWithHintPair in aTemporaryItemList)
            {
                bool isModified = false;
                // The hint is read again for each entry, so a change written back by an earlier
                // entry for the same statement is kept when the next entry edits it.
                String aStatementHint = statement.OracleHint;
                String aDBObjectWithHintDatabase = DbObjectExtensions.BuildQualifiedName(aPathWithHintPair.Value);

                // The strip step runs before the append check, so that check sees the hint with
                // this object's existing patterns already taken out.
                if (HintFormatter.ContainsFormattedName(aDBObjectWithHintDatabase, aStatementHint))
                {
                    isModified = true;
                    HintFormatter.StripHintPatterns(ref aStatementHint, aDBObjectWithHintDatabase);
                }

                if (HintFormatter.MatchesHintFilter(aPathWithHintPair.Value.Hint, aStatementHint))
                {
                    isModified = true;
                    HintFormatter.AppendHintIfMissing(ref aStatementHint, aPathWithHintPair.Value.Hint);
                }

                // A hint that no step changed is not assigned, which leaves the statement's
                // OracleHint as it was.
                if (isModified)
                {
                    statement.OracleHint = aStatementHint;
                }


                if (HintFormatter.HasInmemoryChanged(aPathWithHintPair.Value))
                {
                    HintFormatter.CollectHintNames(ref relativeUpdateFieldHintList, ref relativeInsertFieldHintList, aPathWithHintPair.Value);
                }
            }
        }

        /// <summary>
        /// 遍历语句及其子语句中的每个表
        /// </summary>
        internal class TableVisitor
        {
            private TCustomSqlStatement aStatement;
            public TableFoundHandler TableFound;

            public TableVisitor(TCustomSqlStatement currentStatement)
            {
                aStatement = currentStatement;
            }

            public int Visit()
            {
                int aTableCount = 0;
                VisitStatement(aStatement, ref aTableCount);
                return aTableCount;
            }

            /// <summary>
            /// The walk is depth-first: a statement's own tables are numbered before any nested
            /// statement's, and tableCount carries on through recursion, so every id is unique in
            /// the tree. For example, a root with two tables and one child statement with one table
            /// reports ids 0 and 1, then 2, and Visit returns 3.
            /// </summary>
            private void VisitStatement(TCustomSqlStatement statement, ref int tableCount)
            {
                int i = 0;
                while (i < statement.Tables.Count())
                {
                    tableCount = tableCount + 1;
                    if (TableFound != null)
                    {
                        // tableCount has already been incremented, so subtracting one gives a
                        // zero-based id. Tables are still counted when no handler is attached.
                        TableFound(statement, tableCount - 1, statement.Tables.get_Tables(i).TableOwner, statement.Tables.get_Tables(i).TableName);
                    }
                    i += 1;
                }

                int j = 0;
                while (j < statement.ChildNodes.Count())
                {
                    // The walk descends only into child nodes that are statements; it searches no
                    // other node kinds for tables.
                    if (statement.ChildNodes.get_Items(j) is TCustomSqlStatement)
                    {
                        VisitStatement((TCustomSqlStatement)(object)statement.ChildNodes.get_Items(j), ref tableCount);
                    }
                    j += 1;
                }
            }
        }

        /// <summary>
        /// The handler receives the statement that owns the table, so it can edit that nested
        /// statement's hint directly.
        /// </summary>
        public delegate void TableFoundHandler(TCustomSqlStatement aCustomSql, int aTableId, string aOwner, string aTableName);
    }
}
