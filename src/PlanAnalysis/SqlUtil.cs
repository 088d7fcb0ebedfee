/*
 * Analyses Oracle SQL text with the General SQL Parser, either to find which table column each
 * bind variable is compared against or to rewrite and classify a statement. ExtractBindVariables
 * gets the bind names, the where-clause comparisons and the referenced database objects from a
 * SqlStatementParser. For each comparison, it treats one side as the bind variable and passes the
 * other side to GetColumnInfo. GetColumnInfo tests a fixed sequence of token-shape predicates to
 * split that side into owner, table and column. ReplaceIdentifiers, NormalizeLiteralText and
 * GetStatementType each parse the text with a new TGSqlParser, throw on a failed parse, and work
 * only with the first parsed statement.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using gudusoft.gsqlparser;
using Zallevio.Common.Business;
using OracleDataAccess;

namespace PlanAnalysis
{
    public static class SqlUtil
    {
        /// <summary>
        /// Message of the exception that the three TGSqlParser-based methods throw when Parse
        /// returns a nonzero result.
        /// </summary>
        private static readonly string parseErrorMessage = "C1~C19";

        /// <summary>
        /// Collects every token from the node's start token to its end token, both inclusive, by
        /// reading the start token's container at consecutive positions. This assumes both tokens
        /// sit in the same container and that the start position is not after the end position.
        /// </summary>
        private static List<TSourceToken> GetTokenList(TLz_Node node)
        {
            List<TSourceToken> tokenList = new List<TSourceToken>();
            TSourceToken startToken = node.StartToken;
            TSourceToken endToken = node.EndToken;
            TSourceTokenList container = startToken.Container;
            for (int i = startToken.posinlist; i <= endToken.posinlist; i++)
            {
                tokenList.Add(container.get_SourceTokens(i));
            }
            return tokenList;
        }

        /// <summary>
        /// Matches at least six tokens where index 2 is a column object, index 3 is an asterisk
        /// token and index 5 is a table-variable object. Indexes 0, 1 and 4 are not examined.
        /// </summary>
        private static bool IsLeadingTableColumn(List<TSourceToken> tokenList)
        {
            if (tokenList.Count() >= 6)
            {
                if (tokenList[2].DBObjType == EDBObjectType.Column)
                {
                    if (tokenList[3].TokenType == ETokenType.Asterisk)
                    {
                        return tokenList[5].DBObjType == EDBObjectType.TableVariable;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks the last three tokens: third-from-last is a column object, second-from-last is an
        /// asterisk token, and the last is a table-variable object. With exactly seven tokens,
        /// these are indexes 4, 5 and 6.
        /// </summary>
        private static bool IsTrailingOwnerTableColumn(List<TSourceToken> tokenList)
        {
            int tokenCount = tokenList.Count();
            if (tokenCount >= 7)
            {
                if (tokenList[tokenCount - 3].DBObjType == EDBObjectType.Column)
                {
                    if (tokenList[tokenCount - 2].TokenType == ETokenType.Asterisk)
                    {
                        return tokenList[tokenCount - 1].DBObjType == EDBObjectType.TableVariable;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same positions as IsLeadingTableColumn, but index 3 must be a dot token instead of an
        /// asterisk.
        /// </summary>
        private static bool IsLeadingAliasColumn(List<TSourceToken> tokenList)
        {
            if (tokenList.Count() >= 6)
            {
                if (tokenList[2].DBObjType == EDBObjectType.Column)
                {
                    if (tokenList[3].TokenType == ETokenType.Dot)
                    {
                        return tokenList[5].DBObjType == EDBObjectType.TableVariable;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same trailing positions as IsTrailingOwnerTableColumn, but the second-from-last token
        /// must be a dot instead of an asterisk.
        /// </summary>
        private static bool IsTrailingAliasColumn(List<TSourceToken> tokenList)
        {
            int tokenCount = tokenList.Count();
            if (tokenCount >= 7)
            {
                if (tokenList[tokenCount - 3].DBObjType == EDBObjectType.Column)
                {
                    if (tokenList[tokenCount - 2].TokenType == ETokenType.Dot)
                    {
                        return tokenList[tokenCount - 1].DBObjType == EDBObjectType.TableVariable;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Splits an expression node into owner, table and column. The branches are tried in order
        /// and the first match wins, so a node that fits several shapes is read by the earliest
        /// one. If nothing matches, all three outputs are empty strings. If a parent token or alias
        /// lookup is missing, the affected output is null instead.
        /// </summary>
        private static void GetColumnInfo(TLz_Node node, List<DBObjectBase> dbObjects, out string owner, out string tbl_name, out string col_name)
        {
            List<TSourceToken> tokenList = GetTokenList(node);
            // When the start token is itself a database object token, it is the column, its parent
            // is the table and the table's parent is the owner.
            if (SqlStatementParser.IsDbObjectToken(node.StartToken))
            {
                TSourceToken tableToken = node.StartToken.ParentToken;
                owner = tableToken?.ParentToken?.AsText;
                tbl_name = node.StartToken.ParentToken?.AsText;
                col_name = node.StartToken.AsText;
            }
            else if (IsLeadingAliasColumn(tokenList))
            {
                string variableName = node.StartToken.AsText;
                // The alias is compared to the start token's text with case-sensitive equality. If
                // no object matches, owner and table are null.
                DBObjectBase dbObject = dbObjects.Where(p => p.Alias == variableName).FirstOrDefault();
                owner = dbObject?.Owner;
                tbl_name = dbObject?.Name;
                col_name = tokenList[3].AsText;
            }
            else if (IsLeadingTableColumn(tokenList))
            {
                owner = node.StartToken.ParentToken?.AsText;
                tbl_name = node.StartToken.AsText;
                col_name = tokenList[2].AsText;
            }
            else if (IsTrailingAliasColumn(tokenList))
            {
                string variableName = tokenList[tokenList.Count() - 1].AsText;
                // Same alias lookup as above, keyed on the last token's text.
                DBObjectBase dbObject = dbObjects.Where(p => p.Alias == variableName).FirstOrDefault();
                owner = dbObject?.Owner;
                tbl_name = dbObject?.Name;
                col_name = tokenList[tokenList.Count() - 3].AsText;

            }
            else if (IsTrailingOwnerTableColumn(tokenList))
            {
                owner = tokenList[tokenList.Count() - 3].ParentToken?.AsText;
                tbl_name = tokenList[tokenList.Count() - 3].AsText;
                col_name = node.EndToken.AsText;
            }
            else if (SqlStatementParser.IsDbObjectToken(node.EndToken))
            {
                // Last resort before the empty fallback: the end token is the column, read the
                // same way as the start-token case.
                owner = node.EndToken.ParentToken?.ParentToken?.AsText;
                tbl_name = node.EndToken.ParentToken?.AsText;
                col_name = node.EndToken.AsText;
            }
            else
            {
                col_name = string.Empty;
                tbl_name = string.Empty;
                owner = string.Empty;

            }
        }

        /// <summary>
        /// Returns one entry per bind name the parser reports, in that order. Entries are enriched
        /// with column details only where a where-clause comparison involves them. An empty name
        /// list returns an empty list without examining any expressions.
        /// </summary>
        public static IList<BindVariableInfo> ExtractBindVariables(string sqlText)
        {
            List<BindVariableInfo> list = new List<BindVariableInfo>();

            List<DBObjectBase> copy;
            SqlStatementParser syntexChecker = new SqlStatementParser();
            // Parse fills copy with the statement's database objects. GetColumnInfo searches them
            // to resolve aliases.
            syntexChecker.Parse(sqlText, out copy);

            IList<string> names = syntexChecker.GetSourceTokenTexts();

            if (CollectionHelper.IsEmpty(names))
            {
                return list;
            }

            foreach (string name in names)
            {
                list.Add(new BindVariableInfo(name));
            }

            var expList = syntexChecker.GetWhereExpressions();
            foreach (var assign in expList)
            {
                string variableName;
                string owner = string.Empty;
                string tbl_name = string.Empty;
                string col_name = string.Empty;
                // The left side is tested first, so if both sides pass HasTokenType, the left is
                // taken as the bind variable.
                if (SqlStatementParser.HasTokenType(assign.lexpr.StartToken))
                {
                    variableName = assign.lexpr.StartToken.AsText;
                    GetColumnInfo(assign.rexpr, copy, out owner, out tbl_name, out col_name);
                }
                else if (SqlStatementParser.HasTokenType(assign.rexpr.StartToken))
                {
                    variableName = assign.rexpr.StartToken.AsText;
                    GetColumnInfo(assign.lexpr, copy, out owner, out tbl_name, out col_name);
                }
                else
                {
                    // Comparisons with no bind-variable side are skipped, so entries never touched
                    // here keep null column, table and owner.
                    continue;
                }


                // Matches case-insensitively by upper-casing both names. First throws if no entry
                // matches. If a variable appears in several comparisons, the later comparison
                // overwrites the earlier values.
                BindVariableInfo assignEditorJoin = list.First(p => p.BindVarName.ToUpper() == variableName.ToUpper());
                assignEditorJoin.ColumnName = IdentifierNormalizer.NormalizeIdentifier(col_name);
                assignEditorJoin.TableName = IdentifierNormalizer.NormalizeIdentifier(tbl_name);
                assignEditorJoin.OwnerName = IdentifierNormalizer.NormalizeIdentifier(owner);
            }

            return list;

        }

        /// <summary>
        /// Swaps common-name and keyword tokens for the dictionary value keyed by the token's
        /// upper-cased text, so only upper-case keys can ever match. A null dictionary returns the
        /// input unchanged without parsing.
        /// </summary>
        public static string ReplaceIdentifiers(string sqlText, Dictionary<string, string> replacements)
        {
            if( replacements == null)
            {
                return sqlText;
            }

            TGSqlParser sqlParser = new TGSqlParser(TDbVendor.DbVOracle);
            sqlParser.SqlText.Text = sqlText;
            if (sqlParser.Parse() != 0)
            {
                throw new Exception(parseErrorMessage);

            }

            foreach(TSourceToken token in sqlParser.SourceTokenList)
            {
                if( (token.TokenType == ETokenType.ettCommonName ) || (token.TokenType == ETokenType.ettKeyword) )
                {
                    string replaceValue = string.Empty;
                    if (replacements.Keys.Contains(token.AsText.ToUpper()))
                    {
                        replaceValue = replacements[token.AsText.ToUpper()];
                    }
                    // A null or empty replacement value leaves the token as written, so an empty
                    // mapping cannot delete an identifier.
                    if (!string.IsNullOrEmpty(replaceValue))
                    {
                        token.AsText = replaceValue;
                    }
                }
            }

            // Only the first statement's text is returned, so any later statements in the input
            // are dropped from the result.
            return sqlParser.SqlStatements.get_Statements(0).AsText;
        }

        /// <summary>
        /// Rewrites tokens of the default-value-indicator type by replacing each brace with a
        /// double quote, so {abc} becomes "abc". Other tokens are left as they are, and the first
        /// statement's rebuilt text is returned.
        /// </summary>
        public static string NormalizeLiteralText(string sqlText)
        {
            TGSqlParser sqlParser = new TGSqlParser(TDbVendor.DbVOracle);
            sqlParser.SqlText.Text = sqlText;
            if (sqlParser.Parse() != 0)
            {
                throw new Exception(parseErrorMessage);

            }

            foreach (TSourceToken token in sqlParser.SourceTokenList)
            {
                if (token.TokenType == ETokenType.ettDefaultValueIndicator)
                {
                    token.AsText = token.AsText.Replace("{", "\"").Replace("}", "\"");
                }
            }

            return sqlParser.SqlStatements.get_Statements(0).AsText;
        }

        /// <summary>
        /// Reports the statement type of the first parsed statement. Parse failure throws the same
        /// exception as the other parser-based methods.
        /// </summary>
        public static TSqlStatementType GetStatementType(string sqlText)
        {
            TGSqlParser sqlParser = new TGSqlParser(TDbVendor.DbVOracle);
            sqlParser.SqlText.Text = sqlText;
            if (sqlParser.Parse() != 0)
            {
                throw new Exception(parseErrorMessage);
            }
            return  sqlParser.SqlStatements.get_Statements(0).SqlStatementType;
        }

        /// <summary>
        /// Result row for ExtractBindVariables. The name is fixed at construction, while column,
        /// table and owner are settable so they can be filled in after the bind names are listed.
        /// </summary>
        public class BindVariableInfo
        {
            private readonly string bindVarName;
            private string columnName;
            private string tableName;
            private string ownerName;

            /// <summary>
            /// Chains to the name-only constructor, then assigns the column details through the
            /// property setters.
            /// </summary>
            public BindVariableInfo(string bindVarName, string columnName, string tableName, string ownerName) : this(bindVarName)
            {
                ColumnName = columnName;
                TableName = tableName;
                OwnerName = ownerName;
            }

            public BindVariableInfo(string bindVarName)
            {
                this.bindVarName = bindVarName;
            }

            public string BindVarName
            {
                get { return bindVarName; }
            }

            public string ColumnName
            {
                get { return columnName; }
                set { columnName = value; }
            }

            public string TableName
            {
                get { return tableName; }
                set { tableName = value; }
            }

            public string OwnerName
            {
                get { return ownerName; }
                set { ownerName = value; }
            }

            /// <summary>
            /// True only when both TableName and ColumnName are non-empty; OwnerName is not
            /// checked. For example, table "EMP" with an empty column gives false.
            /// </summary>
            public bool IsTableReference
            {
                get
                {
                    if (!string.IsNullOrEmpty(TableName))
                    {
                        return !string.IsNullOrEmpty(ColumnName);
                    }
                    return false;
                }
            }

            /// <summary>
            /// Equal only when all four strings match with case-sensitive equality. Two nulls count
            /// as equal, but null and empty do not.
            /// </summary>
            public override bool Equals(object obj)
            {
                BindVariableInfo other = obj as BindVariableInfo;
                if (other == null)
                {
                    return false;
                }
                if (BindVarName == other.BindVarName)
                {
                    if (ColumnName == other.ColumnName)
                    {
                        if (TableName == other.TableName)
                        {
                            return OwnerName == other.OwnerName;
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// A constant hash keeps equal instances hashing alike even after their mutable
            /// properties change, at the cost of every instance sharing one hash bucket.
            /// </summary>
            public override int GetHashCode()
            {
                return 0;
            }
        }
    }
}
