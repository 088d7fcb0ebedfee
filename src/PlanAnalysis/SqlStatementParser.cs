/*
 * Parses Oracle SQL with one TGSqlParser instance and walks the statement tree it builds, to find
 * hints, GROUP BY clauses, WHERE-clause functions and the database objects a query depends on.
 * Almost every public entry point first calls ParseText, which loads the text into the shared
 * parser and records the default schema. Later reads go through
 * parser.SqlStatements.Statements[0], so each result reflects whichever text was parsed last. The
 * recursive traversals handle a statement's own Tables before descending depth-first into child
 * statements, passing order counters by ref. Views are expanded by parsing their definition with a
 * fresh SqlStatementParser, using the view's owner as the default schema.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using gudusoft.gsqlparser;
using Zallevio.Common.Business;
using OracleDataAccess;
using Zallevio.Connection.Oracle;
using Zallevio.DatabaseFeatureWrapper.Oracle;
using Zallevio.Module.Common.Business;
using Zallevio.Module.Common.Business.Parser;
using Oracle.ManagedDataAccess.Client;

namespace PlanAnalysis
{
    internal class SqlStatementParser : ISQLParser
    {
        #region Members

        /// <summary>
        /// Shared, mutable parse state: every Parse or ParseText call replaces its text and
        /// statement tree, so one instance must not serve overlapping calls.
        /// </summary>
        TGSqlParser parser;
        string _originSqlText;// 不带格式化的原始 SQL Text
        /// <summary>
        /// Owner used for table references written without an owner; ParseText sets it to an empty
        /// string unless a schema is passed.
        /// </summary>
        string _sqlParserSchema;
        /// <summary>
        /// Fixed message for the exception ParseText throws when the parser reports a nonzero
        /// result; the parser's own error details are not included.
        /// </summary>
        static readonly string _errMsg = "SQL Parser Error";
        /// <summary>
        /// Filled by the TableFoundFunction callback while GetWhereExpressions traverses
        /// expressions, and replaced with a new list at the start of each such call.
        /// </summary>
        List<TLzCustomExpression> _whereClauseHasFunction = new List<TLzCustomExpression>();
        #endregion

        #region Constructor&Distructor

        public SqlStatementParser()
        {
            parser = new TGSqlParser(TDbVendor.DbVOracle);
        }
        #endregion

        #region Functions for IParser

        /// <summary>
        /// Sets the text and pretty-prints directly instead of going through ParseText, so the
        /// parse-result check is skipped and the schema from an earlier call stays stored.
        /// </summary>
        public void Parse(string aSQLText, out string aFormattedSqlText)
        {
            parser.SqlText.Text = aSQLText;
            int i = parser.PrettyPrint();
            aFormattedSqlText = parser.FormattedSqlText.Text;
        }

        public void Parse(string aSQLText, out bool oHasGroupBy, out IList<string> oExistedHints)
        {
            oHasGroupBy = false;
            oExistedHints = new List<string>();

            ParseText(aSQLText);
            // Only the first parsed statement and its descendants are examined; any further
            // statements in the text are ignored.
            oHasGroupBy = HasGroupByClause(parser.SqlStatements.Statements[0]);
            oExistedHints = GetExistedHints(parser.SqlStatements.Statements[0]);
        }

        public void Parse(string aSQLText, string aParsingSchema, ConnectionProfile aConnProfile, out IndexedObjectGroupList aQueryBlocks)
        {
            // The schema given here becomes the owner of every unqualified table in the query
            // blocks built next.
            ParseText(aSQLText, aParsingSchema);
            aQueryBlocks = GetQueryBlocks(aConnProfile);
        }

        /// <summary>
        /// 解析带hint的SQL语句并获取查询依赖的对象
        /// </summary>
        /// <param name="aSQLText">Original SQL clause with Hint</param>
        /// <param name="aParsingSchema">表的名字</param>
        /// <param name="alterScripts">Alter SQLs correlated with aSQLText</param>
        /// <param name="aConnProfile">连接设置</param>
        /// <param name="dbObjects">SQL语句解析的对象</param>
        public void Parse(string aSQLText, string aParsingSchema, IReadOnlyCollection<string> alterScripts, ConnectionProfile aConnProfile, out List<DBObject> dbObjects)
        {
            List<DBObjectWithHint> oDBObjectWithHint;
            ParseWithHints(aSQLText, aParsingSchema, alterScripts, aConnProfile, out oDBObjectWithHint);

            // Produces a new list typed as the base class, holding the same DBObjectWithHint
            // elements in traversal order.
            dbObjects = oDBObjectWithHint.Cast<DBObject>().ToList();
        }

        //解析SQL语句并且放入parse类中
        public void Parse(string aSQLText)
        {
            ParseText(aSQLText);
        }

        //解析SQL语句并且放入parse类中，并且返回sql
        public void Parse(string aSQLText, out TLzStatementList aSqlStatements)
        {
            ParseText(aSQLText);
            aSqlStatements = parser.SqlStatements;
        }

        public void Parse(string aSQLText, out List<DBObjectBase> aDBObjectList)
        {
            ParseText(aSQLText);
            List<DBObjectBase> dblist = GetDBObjectList();
            aDBObjectList = dblist;
        }
        #endregion
        

        #region Functions for SQLParser


        /// <param name="aHints">Hints of select ... query block, not include subquery /*+ ... */</param>
        public IList<TCustomSqlStatement> GetSqlStatementsByHint(string aSQLText, params string[] aHints)
        {
            // Matching is exact, case-insensitive equality against the statement's whole hint
            // text, so a statement with two hints matches only an argument holding both. Results
            // list descendants in depth-first order, then the top statement last.
            ParseText(aSQLText);
            List<TCustomSqlStatement> sqlList = new List<TCustomSqlStatement>();
            List<TCustomSqlStatement> subSqlList = GetSubSqlStatements<TCustomSqlStatement>(parser.SqlStatements.Statements[0]);
            subSqlList.Add(TopStatement);
            foreach (var statement in subSqlList)
            {
                if (aHints.ToList().Exists(x=> string.Equals(statement.OracleHint, x, StringComparison.OrdinalIgnoreCase)))
                {
                    sqlList.Add(statement);
                }
            }
            return sqlList;
        }

        public TCustomSqlStatement TopStatement
        {
            // Reads the first statement of the most recent parse; it is not refreshed by the
            // formatting-only Parse overload.
            get { return parser.SqlStatements.Statements[0]; }
        }
        #endregion

        #region - Private Method -

        /// <summary>
        /// 确认TSelectSqlStatement是否有Group by语句
        /// </summary>
        /// <param name="pSqlStatement">TSelectSqlStatement类型</param>
        private bool HasGroupByClause(TCustomSqlStatement pSqlStatement)
        {
            // Nested SELECTs are gathered first, then the top statement is added if it is a
            // SELECT. For example, an INSERT ... SELECT ... GROUP BY returns true through its
            // nested SELECT.
            List<TSelectSqlStatement> ilist = GetSubSqlStatements<TSelectSqlStatement>(pSqlStatement);

            if (pSqlStatement is TSelectSqlStatement)
            {
                ilist.Add(pSqlStatement as TSelectSqlStatement);
            }
            
            return ilist.Any(x => x.GroupbyClause != null);
        }
        
        /// <summary>
        /// 根据顶层语句获取Hint串
        /// </summary>
        /// <param name="pSqlStatement"></param>
        private List<string> GetExistedHints(TCustomSqlStatement pSqlStatement)
        {
            // Order is the top statement's hint first, then descendant hints in depth-first order;
            // statements with empty or null hints add nothing.
            List<string> ilist = new List<string>();

            //判断是否有顶层hint
            if (!string.IsNullOrEmpty(pSqlStatement.OracleHint))
            {
                ilist.Add(pSqlStatement.OracleHint);
            }
            
            var subSqlList = GetSubSqlStatements<TCustomSqlStatement>(pSqlStatement);
            foreach (var item in subSqlList)
            {
                if (!string.IsNullOrEmpty(item.OracleHint))
                {
                    ilist.Add(item.OracleHint);
                }
            }
            return ilist;
        }

        /// <summary>
        /// 获取所有依赖对象
        /// 解析带hint的SQL语句并获取查询依赖的对象
        /// </summary>
        /// <param name="aSQLText">Original SQL clause with Hint</param>
        /// <param name="aParsingSchema">表的名字</param>
        /// <param name="alterScripts">Alter Table Statements correlated with aSQLText</param>
        /// <param name="aConnProfile">连接设置</param>
        /// <param name="oDBObjectWithHint">SQL语句解析的对象</param>
        internal void ParseWithHints(string aSQLText, string aParsingSchema, IReadOnlyCollection<string> alterScripts, ConnectionProfile aConnProfile, out List<DBObjectWithHint> oDBObjectWithHint)
        {
            oDBObjectWithHint = null;

            //parsing SQL clause

            ParseText(aSQLText, aParsingSchema);

            //get table list with hint, and hint recur
            oDBObjectWithHint = GetTableWithHints(alterScripts, aConnProfile);
        }

        private List<DBObjectWithHint> GetTableWithHints(IReadOnlyCollection<string> alterScripts, ConnectionProfile aConnProfile)
        {
            // One counter spans the whole statement tree. Objects inside an expanded view get
            // their own numbering from 0 via the recursive parser.
            int order = 0;
            List<DBObjectWithHint> dbObjects = new List<DBObjectWithHint>();

            //query block for top query
            GetTablesByTraversal(parser.SqlStatements.Statements[0], ref order, dbObjects, alterScripts, aConnProfile);

            return dbObjects;
        }

        private void GetTablesByTraversal(TCustomSqlStatement pSqlStatement, ref int iOrder, List<DBObjectWithHint> DBObjects, IReadOnlyCollection<string> alterScripts, ConnectionProfile aConnProfile)
        {
            // Order example: a top statement with tables A and B and a subquery on C yields orders
            // 0, 1, 2. Each table is paired only with the hint of the statement that lists it, not
            // with hints of enclosing statements.
            foreach (var table in pSqlStatement.Tables)
            {
                DBObjectWithHint dbObjWithHint = GetDBObject(table, iOrder, pSqlStatement.OracleHint, alterScripts, aConnProfile);
                
                DBObjects.Add(dbObjWithHint);

                iOrder = iOrder + 1;
            }

            for (int i = 0; i < pSqlStatement.ChildNodes.Count(); i += 1)
            {
                if (pSqlStatement.ChildNodes[i] is TCustomSqlStatement)
                {
                    GetTablesByTraversal((TCustomSqlStatement)pSqlStatement.ChildNodes[i], ref iOrder,
                        DBObjects, alterScripts, aConnProfile);
                }
            }
        }

        private DBObjectWithHint GetDBObject(TLzTable pTable, int iOrder, string tableHints, IReadOnlyCollection<string> alterScripts, ConnectionProfile aConnProfile)
        {
            // Each table opens its own session. A view's recursive expansion runs inside this
            // using block, so nested sessions stay open at the same time until the outermost table
            // is done.
            using (DatabaseSession worker = new DatabaseSession(aConnProfile))
            {
                string tableOwner;
                if (string.IsNullOrEmpty(pTable.TableOwner))
                {
                    tableOwner = IdentifierNormalizer.NormalizeIdentifier(_sqlParserSchema);
                }
                else
                {
                    tableOwner = IdentifierNormalizer.NormalizeIdentifier(pTable.TableOwner);
                }
                string tableName = IdentifierNormalizer.NormalizeIdentifier(pTable.TableName);
                DBObjectType objType = ModuleDataHeper.GetObjectType(worker, tableOwner, tableName);

                bool isInmemory = false;
                List<Partition> partitions = new List<Partition>();
                // In-memory status and partitions are looked up only for tables and materialized
                // views; every other type keeps false and an empty partition list.
                if (objType == DBObjectType.Table || objType == DBObjectType.MaterializedView)
                {
                    isInmemory = ModuleDataHeper.IsInmemoryTable(worker, tableOwner, tableName, out partitions);
                }
                string tableAlias = IdentifierNormalizer.NormalizeIdentifier(pTable.TableAlias);

                DBObjectWithHint dbObjWithHint = new DBObjectWithHint(iOrder, tableOwner, tableName, tableAlias, objType, isInmemory, partitions);
                
                //sql hint
                string hint = AnalyzeHints(tableHints, dbObjWithHint);
                // Hint is assigned only for a non-empty result; otherwise the object keeps
                // whatever its constructor set.
                if (!string.IsNullOrEmpty(hint))
                {
                    dbObjWithHint.Hint = hint;
                }

                ////数据库视图
                if (objType == DBObjectType.View)
                {
                    string viewSql = ModuleDataHeper.GetViewText(worker, tableOwner, tableName);

                    // A separate parser instance keeps this instance's parse tree and schema
                    // intact while the view text is parsed; views nested inside views are expanded
                    // the same way, recursively.
                    SqlStatementParser sqlParser = new SqlStatementParser();
                    sqlParser.ParseText(viewSql, tableOwner);
                    var baseObject = sqlParser.GetTableWithHints(alterScripts, aConnProfile);

                    dbObjWithHint.AddToBaseObjects(baseObject);
                }
                return dbObjWithHint;
            }

        }

        private string AnalyzeHints(string pHints, DBObjectWithHint pDBObjectWithHint)
        {
            // No hint clause is built when the statement has no hint or the object type could not
            // be resolved (Undefined). Otherwise the hint text is rewritten against the object's
            // qualified name.
            if (string.IsNullOrEmpty(pHints))
            {
                return null;
            }

            if (pDBObjectWithHint.Type == DBObjectType.Undefined)
            {
                return null;
            }

            return OracleHintRewriter.BuildHintClauses(pHints, DbObjectExtensions.BuildQualifiedName(pDBObjectWithHint));
        }

        /// <summary>
        /// 获取各内部元素的信息
        /// </summary>
        /// <param name="aConnProfile"></param>
        private IndexedObjectGroupList GetQueryBlocks(ConnectionProfile aConnProfile)
        {
            IndexedObjectGroupList rtnObj = new IndexedObjectGroupList();

            //查询块
            int orderOfQueryBlock = 0;
            int orderOfTable = 0;
            // Query-block and table counters both start at 0 and are shared across the whole
            // traversal of the top statement.
            GetQueryBlocksByTraversal(parser.SqlStatements.Statements[0], ref orderOfQueryBlock, ref orderOfTable, rtnObj, aConnProfile);

            return rtnObj;
        }

        private void GetQueryBlocksByTraversal(TCustomSqlStatement pSqlStatement, ref int orderOfQueryBlock, ref int iOrderOfTable, IndexedObjectGroupList oQueryBlocks, ConnectionProfile aConnProfile)
        {
            List<DBObjectWithIndex> dbObjects = new List<DBObjectWithIndex>();

            foreach (var table in pSqlStatement.Tables)
            {
                DBObjectWithIndex dbObj = GetDubObj(table, iOrderOfTable, aConnProfile);
                dbObjects.Add(dbObj);
    
                iOrderOfTable = iOrderOfTable + 1;
            }
            // Only statements that list at least one table form a block, so table-less statements
            // consume no block number. Example: a top statement on T1, a subquery with no tables,
            // and a nested subquery on T2 and T3 give blocks 0 and 1 and table orders 0, 1, 2.
            if (dbObjects.Count > 0)
            {
                var queryBlock = new IndexedObjectGroup(orderOfQueryBlock, dbObjects);
                oQueryBlocks.Add(queryBlock);

                orderOfQueryBlock = orderOfQueryBlock + 1;
            }
            
            for (int i = 0; i < pSqlStatement.ChildNodes.Count(); i += 1)
            {
                if (pSqlStatement.ChildNodes[i] is TCustomSqlStatement)
                {
                    GetQueryBlocksByTraversal((TCustomSqlStatement)pSqlStatement.ChildNodes[i], ref orderOfQueryBlock, ref iOrderOfTable, oQueryBlocks, aConnProfile);
                }
            }
        }

        private DBObjectWithIndex GetDubObj(TLzTable pTable, int iOrderOfTable, ConnectionProfile aConnProfile)
        {
            // Same owner-fallback and normalization rules as GetDBObject, but each table here
            // carries its index list rather than hint, in-memory or partition data.
            using (DatabaseSession worker = new DatabaseSession(aConnProfile))
            {
                string tableOwner;
                if(string.IsNullOrEmpty(pTable.TableOwner))
                {
                    tableOwner = IdentifierNormalizer.NormalizeIdentifier(_sqlParserSchema);
                }
                else
                {
                    tableOwner = IdentifierNormalizer.NormalizeIdentifier(pTable.TableOwner);
                }
                string tableName = IdentifierNormalizer.NormalizeIdentifier(pTable.TableName);
                DBObjectType objType = ModuleDataHeper.GetObjectType(worker, tableOwner, tableName);
                string tableAlias = IdentifierNormalizer.NormalizeIdentifier(pTable.TableAlias);

                // Indexes are requested for every object type, including views and undefined
                // objects.
                var dbObjWithIndex = new DBObjectWithIndex(tableOwner, tableName, tableAlias, objType, ModuleDataHeper.GetIndexes(worker, tableOwner, tableName));

                //数据库视图
                if (objType == DBObjectType.View)
                {
                    string viewSql = ModuleDataHeper.GetViewText(worker, tableOwner, tableName);

                    SqlStatementParser sqlParser = new SqlStatementParser();
                    sqlParser.ParseText(viewSql, tableOwner);

                    // The view's query blocks are flattened: each block's objects are appended to
                    // the base objects, so the block boundaries inside the view are lost.
                    var baseObject = sqlParser.GetQueryBlocks(aConnProfile);//no hints

                    foreach (var item in baseObject)
                    {
                        dbObjWithIndex.AddToBaseObjects(item.DBObjects);
                    }
                }
                return dbObjWithIndex;
            }
        }

        /// <summary>
        /// Text and schema are stored before parsing, so after a failed parse these fields hold the
        /// rejected input.
        /// </summary>
        private void ParseText(string aSQLText, string aParsingSchema = "")
        {
            _originSqlText = aSQLText;
            parser.SqlText.Text = aSQLText;//set the current text
            _sqlParserSchema = aParsingSchema;
            // parse the SQL string
            if (parser.Parse() != 0)
            {
                throw new Exception(_errMsg);
            }
        }

        /// <summary>
        /// Depth-first pre-order collection that excludes pSqlStatement itself. Recursion descends
        /// only through child nodes that are statements, so a T node reachable only through a
        /// non-statement node is not found. The cast goes through object because T has no
        /// constraint.
        /// </summary>
        private List<T> GetSubSqlStatements<T>(TCustomSqlStatement pSqlStatement)
        {
            List<T> ilist = new List<T>();

            // A null child list yields an empty result rather than an exception.
            if(pSqlStatement.ChildNodes == null)
            {
                return ilist;
            }

            for (int i = 0; i < pSqlStatement.ChildNodes.Count(); i += 1)
            {
                if (pSqlStatement.ChildNodes[i] is T)
                {
                    ilist.Add((T)(object)pSqlStatement.ChildNodes[i]);
                }
                if (pSqlStatement.ChildNodes[i] is TCustomSqlStatement)
                {
                    ilist.AddRange(GetSubSqlStatements<T>((TCustomSqlStatement)pSqlStatement.ChildNodes[i]));
                }
            }

            
            return ilist;
        }

        public IList<string> GetSourceTokenTexts()
        {
            //关键字
            var list = TopStatement.SourceTokenList;
            // Keeps only keyword and SQL*Plus-constant tokens from the top statement, in source
            // order, returning their text.
            var items = (from n in list
                         where n.TokenType == ETokenType.ttsqlplusConst ||
                         n.TokenType == ETokenType.ttkeyword
                         select n.AsText);

            return items.ToList();
        }

        /// <summary>
        /// Returns the function-call expressions found inside the WHERE clauses, not the clauses
        /// themselves. The top statement's WHERE clause is handled first, then each descendant
        /// statement's in depth-first order.
        /// </summary>
        public IList<TLzCustomExpression> GetWhereExpressions()
        {
            List<TLzCustomExpression> rtnList = new List<TLzCustomExpression>();

            #region A. WHERE语句
            //1. TopStatement
            TLzCustomExpression whereClause1 = TopStatement.WhereClause;
            if (whereClause1 != null)
            {
                rtnList.Add(whereClause1);
            }

            //2. all Subquery Statement
            foreach (var select in GetSubSqlStatements<TCustomSqlStatement>(TopStatement))
            {
                TLzCustomExpression whereClause = select.WhereClause;
                if (whereClause != null)
                {
                    rtnList.Add(whereClause);
                }
            }
            #endregion

            // Reset so results from a previous call do not accumulate.
            _whereClauseHasFunction = new List<TLzCustomExpression>();
            foreach (var expr in rtnList)
            {
                expr.PreOrderTraverse(TableFoundFunction);
            }

            return _whereClauseHasFunction;
        }

        /// <summary>
        /// Traversal callback: adds any expression whose operator is a function call to
        /// _whereClauseHasFunction, and returns true for every node.
        /// </summary>
        private bool TableFoundFunction(TLz_Node pNode, bool isLeafNode)
        {
            if (!(pNode is TLzCustomExpression))
            {
                return true;
            }

            TLzCustomExpression expr = (TLzCustomExpression)pNode;
            if(expr.oper == EExpressionType.function_t)
            {
                _whereClauseHasFunction.Add(expr);
            }

            return true;
        }

        #region CalciteParserCommonLib

        public static bool IsDbObjectToken(TSourceToken token)
        {
            return (token.DBObjType == TObjectName.ctHint);
        }

        public static bool HasTokenType(TSourceToken token)
        {
            return (token.TokenType == ETokenType.ttsqlplusConst);
        }
        #endregion

        /// <summary>
        /// Unlike the hint and index traversals, this uses the raw owner, name and alias from the
        /// parse tree, with no normalization, no schema fallback, no database lookup and no view
        /// expansion.
        /// </summary>
        private List<DBObjectBase> GetDBObjectList()
        {
            List<DBObjectBase> rtnList = new List<DBObjectBase>();
            GetDBObjectListByTraversal(parser.SqlStatements.Statements[0], ref rtnList);

            return rtnList;
        }

        private void GetDBObjectListByTraversal(TCustomSqlStatement pSqlStatement, ref List<DBObjectBase> dbObjects)
        {
            foreach (var table in pSqlStatement.Tables)
            {
                var newItem = new DBObjectBase
                {
                    Owner = table.TableOwner,
                    Name = table.TableName,
                    Alias = table.TableAlias
                };
                dbObjects.Add(newItem);
            }

            for (int i = 0; i < pSqlStatement.ChildNodes.Count(); i += 1)
            {
                if (pSqlStatement.ChildNodes[i] is TCustomSqlStatement)
                {
                    GetDBObjectListByTraversal((TCustomSqlStatement)pSqlStatement.ChildNodes[i], ref dbObjects);
                }
            }
        }

        #endregion
    }
}
