using System.Collections.Generic;

using gudusoft.gsqlparser;

using Zallevio.Common.Business;
using Zallevio.Connection.Oracle;

namespace Zallevio.Module.Common.Business.Parser {

    /// <summary>
    /// Parse overloads differ in their parameter lists, and each returns a different result through
    /// its out parameters.
    /// </summary>
    public interface ISQLParser {
        /// <summary>
        /// The top statement.
        /// </summary>
        TCustomSqlStatement TopStatement { get; }

        /// <summary>
        /// Parses the specified SQL text and returns a value indicating whether it has GROUP BY.
        /// </summary>
        /// <param name="aSQLText">The SQL text.</param>
        /// <param name="oHasGroupBy"><c>true</c> if has GROUP BY; otherwise, <c>false</c>.</param>
        /// <param name="oExistedHints">Existed Hints.</param>
        void Parse(string aSQLText, out bool oHasGroupBy, out IList<string> oExistedHints);

        /// <summary>
        /// Alter scripts arrive as a read-only collection, so this parameter's type offers no way
        /// to add to them.
        /// </summary>
        void Parse(string aSQLText, string aParsingSchema, IReadOnlyCollection<string> aAlterScripts, ConnectionProfile aConnProfile, out List<DBObject> aDBObjects);

        /// <summary>
        /// Parses the specified SQL text.
        /// </summary>
        /// <param name="aSQLText">The SQL text.</param>
        /// <param name="aSqlStmts">[out] Sql statements.</param>
        void Parse(string aSQLText, out TLzStatementList aSqlStmts);
        /// <summary>
        /// global:: resolves PlanAnalysis from the root namespace, not from any nearer namespace
        /// with the same name.
        /// </summary>
        void Parse(string aSQLText, string aParsingSchema, ConnectionProfile aConnProfile, out global::PlanAnalysis.IndexedObjectGroupList aQueryBlocks);

        void Parse(string aSQLText, out string aFormattedSqlText);

        void Parse(string aSQLText);
        /// <summary>
        /// This overload yields DBObjectBase items, while the schema-aware overload yields DBObject
        /// items.
        /// </summary>
        void Parse(string aSQLText, out List<DBObjectBase> aDBObjectList);

        /// <summary>
        /// Gets the SQL statements by the specified hints.
        /// </summary>
        /// <param name="aSQLText">The SQL text.</param>
        /// <param name="aHints">The hints.</param>
        IList<TCustomSqlStatement> GetSqlStatementsByHint(string aSQLText, params string[] aHints);
    }
}
