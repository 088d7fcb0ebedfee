// Stand-in for gudusoft.gsqlparser (General SQL Parser), written from the program's calls:
// a recursive-descent parser for the Oracle SQL the program handles (SELECT with WITH / set operators / sub-queries,
// INSERT, UPDATE, DELETE, MERGE, EXPLAIN PLAN); other statements are kept as plain token runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace gudusoft.gsqlparser
{
    internal class SqlSyntaxError : Exception
    {
        internal SqlSyntaxError(string message) : base(message) { }
    }

    internal sealed class SqlParserCore
    {
        // words that never stand for a name
        private static readonly HashSet<string> Reserved = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "ALL", "ALTER", "AND", "ANY", "AS", "ASC", "BETWEEN", "BY", "CASE", "CONNECT", "CREATE", "DEFAULT", "DELETE",
            "DESC", "DISTINCT", "DROP", "ELSE", "END", "EXISTS", "FOR", "FROM", "GROUP", "HAVING", "IN", "INSERT",
            "INTERSECT", "INTO", "IS", "LIKE", "LIKE2", "LIKE4", "LIKEC", "MERGE", "MINUS", "NOT", "NULL", "OF", "ON",
            "OR", "ORDER", "PRIOR", "SELECT", "SET", "SOME", "START", "THEN", "TO", "UNION", "UNIQUE", "UPDATE",
            "USING", "VALUES", "WHEN", "WHERE", "WITH",
        };

        // words that end a table reference instead of being its alias
        private static readonly HashSet<string> AliasStop = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "JOIN", "INNER", "LEFT", "RIGHT", "FULL", "CROSS", "NATURAL", "OUTER", "APPLY", "PARTITION", "SUBPARTITION",
            "SAMPLE", "PIVOT", "UNPIVOT", "VERSIONS", "FETCH", "OFFSET", "LOG", "RETURN", "RETURNING", "EXCEPT", "MODEL",
        };

        private static readonly HashSet<string> OtherStatements = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "CREATE", "ALTER", "DROP", "TRUNCATE", "GRANT", "REVOKE", "COMMENT", "COMMIT", "ROLLBACK", "SAVEPOINT",
            "LOCK", "CALL", "ANALYZE", "RENAME", "PURGE", "SET",
        };

        private static readonly string[] Comparisons = { "=", "<>", "!=", "^=", "~=", "<", ">", "<=", ">=" };

        private readonly TSourceTokenList _all;
        private readonly List<TSourceToken> _sig = new List<TSourceToken>();
        private readonly List<KeyValuePair<List<TSourceToken>, TCustomSqlStatement>> _columns = new List<KeyValuePair<List<TSourceToken>, TCustomSqlStatement>>();
        private int _p;
        private int _depth;
        private TCustomSqlStatement _cur; // the statement that owns the sub-queries and names met now

        internal SqlParserCore(TSourceTokenList all)
        {
            _all = all;
            _sig.AddRange(all.Where(t => !t.IsSpace));
        }

        #region Token helpers

        private TSourceToken Cur => Peek(0);
        private TSourceToken Prev => _sig[_p - 1];
        private TSourceToken Peek(int k) => _p + k < _sig.Count ? _sig[_p + k] : null;

        private bool Is(string word, int k = 0)
        {
            var t = Peek(k);
            return t != null && t.IsWord && string.Equals(t.AsText, word, StringComparison.OrdinalIgnoreCase);
        }

        private bool IsSym(string symbol, int k = 0)
        {
            var t = Peek(k);
            return t != null && (t.TokenType == ETokenType.ttSymbol || t.TokenType == ETokenType.Dot || t.TokenType == ETokenType.Asterisk)
                && t.AsText == symbol;
        }

        private bool IsName(int k)
        {
            var t = Peek(k);
            return t != null && (t.TokenType == ETokenType.ttIdentifier || t.TokenType == ETokenType.ettDefaultValueIndicator
                || (t.TokenType == ETokenType.ettKeyword && !Reserved.Contains(t.AsText)));
        }

        private TSourceToken Take()
        {
            if (Cur == null) throw Error("unexpected end of text");
            return _sig[_p++];
        }

        private TSourceToken Expect(string word)
        {
            if (!Is(word)) throw Error("expected " + word);
            return Take();
        }

        private TSourceToken ExpectSym(string symbol)
        {
            if (!IsSym(symbol)) throw Error("expected " + symbol);
            return Take();
        }

        private bool Accept(string word)
        {
            if (!Is(word)) return false;
            _p++;
            return true;
        }

        private bool AcceptSym(string symbol)
        {
            if (!IsSym(symbol)) return false;
            _p++;
            return true;
        }

        private TSourceToken TakeName(EDBObjectType type)
        {
            if (!IsName(0)) throw Error("expected a name");
            var t = Take();
            if (t.TokenType == ETokenType.ettKeyword) t.TokenType = ETokenType.ttIdentifier;
            t.DBObjType = type;
            return t;
        }

        private SqlSyntaxError Error(string message)
        {
            var t = Cur;
            int offset = 0;
            int upTo = t == null ? _all.Count : t.posinlist;
            for (int i = 0; i < upTo; i++) offset += _all.get_SourceTokens(i).AsText.Length;
            string text = string.Concat(_all.Select(x => x.AsText));
            return new SqlSyntaxError(SqlLexer.Where(text, offset) + message + (t == null ? "" : " near '" + t.AsText + "'"));
        }

        /// <summary>A "/" alone on its line ends a statement (SQL*Plus style).</summary>
        private bool IsTerminatorSlash(TSourceToken t)
        {
            if (t == null || t.AsText != "/" || t.TokenType != ETokenType.ttSymbol) return false;
            int i = t.posinlist;
            bool lineStart = i == 0 || (_all.get_SourceTokens(i - 1).TokenType == ETokenType.ttWhiteSpace && _all.get_SourceTokens(i - 1).AsText.Contains("\n"));
            bool lineEnd = i + 1 == _all.Count || (_all.get_SourceTokens(i + 1).TokenType == ETokenType.ttWhiteSpace && _all.get_SourceTokens(i + 1).AsText.Contains("\n"));
            return lineStart && lineEnd;
        }

        private TSourceToken Clause(TSourceToken t, int extraIndent = 0)
        {
            t.BreakBefore = true;
            t.Indent = _depth * 2 + extraIndent;
            return t;
        }

        private TSourceToken FindHint(TSourceToken keyword)
        {
            for (int i = keyword.posinlist + 1; i < _all.Count; i++)
            {
                var t = _all.get_SourceTokens(i);
                if (t.TokenType == ETokenType.ttWhiteSpace) continue;
                return (t.TokenType == ETokenType.ttBracketedComment || t.TokenType == ETokenType.ttSimpleComment) && t.IsHintText ? t : null;
            }
            return null;
        }

        private T Begin<T>(T st, TSourceToken keyword, bool hinted) where T : TCustomSqlStatement
        {
            st.StartToken = Clause(keyword);
            st.Parent = _cur;
            if (hinted)
            {
                st.HintAnchor = keyword;
                st.HintToken = FindHint(keyword);
                if (st.HintToken != null && st.HintToken.posinlist == keyword.posinlist + 2)
                {
                    st.HintSpace = _all.get_SourceTokens(keyword.posinlist + 1);
                }
            }
            _cur = st;
            return st;
        }

        private void End(TCustomSqlStatement st)
        {
            st.EndToken = Prev;
            _cur = st.Parent;
        }

        #endregion

        #region Statements

        internal List<TCustomSqlStatement> ParseScript()
        {
            var list = new List<TCustomSqlStatement>();
            while (Cur != null)
            {
                if (IsSym(";") || IsTerminatorSlash(Cur))
                {
                    Cur.BreakBefore = Cur.AsText == "/";
                    _p++;
                    continue;
                }
                list.Add(ParseStatement());
                if (Cur != null && !IsSym(";") && !IsTerminatorSlash(Cur)) throw Error("unexpected text after the statement");
            }
            ResolveColumns();
            return list;
        }

        private TCustomSqlStatement ParseStatement()
        {
            if (Is("SELECT") || Is("WITH") || IsSym("(")) return ParseQuery();
            if (Is("INSERT")) return ParseInsert();
            if (Is("UPDATE")) return ParseUpdate();
            if (Is("DELETE")) return ParseDelete();
            if (Is("MERGE")) return ParseMerge();
            if (Is("EXPLAIN")) return ParseExplain();
            if (Is("BEGIN") || Is("DECLARE")) return ParseVerbatim(TSqlStatementType.sstPlsqlBlock);
            if (Cur != null && Cur.IsWord && OtherStatements.Contains(Cur.AsText)) return ParseVerbatim(TSqlStatementType.sstUnknown);
            throw Error("not a SQL statement");
        }

        /// <summary>A PL/SQL block (up to a "/" line or the end) or another statement (up to ";"), kept as written.</summary>
        private TCustomSqlStatement ParseVerbatim(TSqlStatementType type)
        {
            var st = new TCustomSqlStatement(type) { StartToken = Take(), Parent = _cur };
            while (Cur != null && !IsTerminatorSlash(Cur) && !(type == TSqlStatementType.sstUnknown && IsSym(";"))) _p++;
            st.EndToken = Prev;
            for (int i = st.StartToken.posinlist; i <= st.EndToken.posinlist; i++) _all.get_SourceTokens(i).Verbatim = true;
            return st;
        }

        private TSelectSqlStatement ParseQuery()
        {
            var start = Cur;
            List<TSelectSqlStatement> ctes = null;
            if (Is("WITH"))
            {
                Clause(Take());
                ctes = new List<TSelectSqlStatement>();
                do
                {
                    TakeName(EDBObjectType.Table);
                    if (IsSym("(")) SkipParens();
                    Expect("AS");
                    ctes.Add(ParseSubquery(false));
                }
                while (AcceptSym(","));
            }
            TSourceToken termStart = Cur;
            var q = ParseSetExpression();
            int before = _p;
            var saved = _cur;
            _cur = q;
            if (Is("ORDER"))
            {
                Clause(Take());
                Accept("SIBLINGS");
                Expect("BY");
                ParseOrderItems();
            }
            if (Is("OFFSET"))
            {
                Clause(Take());
                ParseExpr();
                if (!Accept("ROWS")) Expect("ROW");
            }
            if (Is("FETCH"))
            {
                Clause(Take());
                if (!Accept("FIRST")) Expect("NEXT");
                if (!Is("ROW") && !Is("ROWS"))
                {
                    ParseExpr();
                    Accept("PERCENT");
                }
                if (!Accept("ROWS")) Expect("ROW");
                if (Accept("WITH")) Expect("TIES"); else Expect("ONLY");
            }
            if (Is("FOR"))
            {
                Clause(Take());
                Expect("UPDATE");
                if (Accept("OF")) ParseExprList();
                if (Accept("WAIT")) ParseExpr();
                else if (!Accept("NOWAIT") && Accept("SKIP")) Expect("LOCKED");
            }
            _cur = saved;
            if (ctes != null || _p > before)
            {
                q.StartToken = ctes != null ? start : termStart;
                q.EndToken = Prev;
            }
            if (ctes != null)
            {
                var owner = q;
                while (owner.SelectSetType != TSelectSetType.sstNone) owner = (TSelectSqlStatement)owner.ChildNodes[0];
                for (int i = ctes.Count - 1; i >= 0; i--)
                {
                    ctes[i].Parent = owner;
                    owner.ChildNodes.Insert(0, ctes[i]);
                }
            }
            return q;
        }

        private TSelectSqlStatement ParseSetExpression()
        {
            var termStart = Cur;
            var left = ParseQueryTerm();
            while (true)
            {
                TSelectSetType type;
                if (Is("UNION")) type = Is("ALL", 1) ? TSelectSetType.sstUnionAll : TSelectSetType.sstUnion;
                else if (Is("INTERSECT")) type = TSelectSetType.sstIntersect;
                else if (Is("MINUS") || Is("EXCEPT")) type = TSelectSetType.sstMinus;
                else break;
                Clause(Take());
                if (type == TSelectSetType.sstUnionAll) Take();
                var right = ParseQueryTerm();
                var node = new TSelectSqlStatement { SelectSetType = type, StartToken = termStart, EndToken = Prev, Parent = _cur };
                node.ChildNodes.Add(left);
                node.ChildNodes.Add(right);
                left = node;
            }
            return left;
        }

        private TSelectSqlStatement ParseQueryTerm()
        {
            if (!IsSym("(")) return ParseSelectBlock();
            Take();
            _depth++;
            var q = ParseQuery();
            _depth--;
            ExpectSym(")");
            return q;
        }

        private TSelectSqlStatement ParseSelectBlock()
        {
            var st = Begin(new TSelectSqlStatement(), Expect("SELECT"), true);
            if (!Accept("DISTINCT") && !Accept("UNIQUE")) Accept("ALL");
            do
            {
                if (IsSym("*"))
                {
                    Take();
                    continue;
                }
                ParseExpr();
                if (Accept("AS")) TakeName(EDBObjectType.ColumnAlias);
                else if (IsName(0) && !Is("BULK")) TakeName(EDBObjectType.ColumnAlias);
            }
            while (AcceptSym(","));
            if (Accept("BULK")) Expect("COLLECT");
            if (Is("INTO"))
            {
                Clause(Take());
                ParseExprList();
            }
            Clause(Expect("FROM"));
            do ParseJoinedTable(st); while (AcceptSym(","));
            while (true)
            {
                if (Is("WHERE"))
                {
                    Clause(Take());
                    st.WhereClause = ParseCondition();
                }
                else if ((Is("START") && Is("WITH", 1)) || (Is("CONNECT") && Is("BY", 1)))
                {
                    Clause(Take());
                    Take();
                    Accept("NOCYCLE");
                    ParseCondition();
                }
                else if (Is("GROUP") && Is("BY", 1))
                {
                    var groupBy = new TLzGroupBy { StartToken = Clause(Take()) };
                    Take();
                    do
                    {
                        if (Is("GROUPING") && Is("SETS", 1))
                        {
                            _p += 2;
                            var sets = new TLzCustomExpression { oper = EExpressionType.list_t, StartToken = Cur };
                            ParseArgs(sets);
                            sets.EndToken = Prev;
                            groupBy.Items.Add(sets);
                        }
                        else groupBy.Items.Add(ParseExpr());
                    }
                    while (AcceptSym(","));
                    groupBy.EndToken = Prev;
                    st.GroupbyClause = groupBy;
                }
                else if (Is("HAVING"))
                {
                    Clause(Take());
                    ParseCondition();
                }
                else break;
            }
            End(st);
            return st;
        }

        private TCustomSqlStatement ParseInsert()
        {
            var st = Begin(new TCustomSqlStatement(TSqlStatementType.sstInsert), Take(), true);
            bool needsQuery = true;
            if (Accept("ALL") || Accept("FIRST"))
            {
                while (true)
                {
                    if (Is("WHEN"))
                    {
                        Clause(Take());
                        ParseCondition();
                        Expect("THEN");
                    }
                    else if (Is("ELSE")) Clause(Take());
                    if (!Is("INTO")) break;
                    ParseInsertInto(st);
                }
            }
            else
            {
                needsQuery = !ParseInsertInto(st);
            }
            if (needsQuery) st.ChildNodes.Add(ParseQuery());
            ParseReturningAndErrorLog();
            End(st);
            return st;
        }

        /// <summary>INTO table [alias] [(columns)] [VALUES (...)]; true when a VALUES clause was read.</summary>
        private bool ParseInsertInto(TCustomSqlStatement st)
        {
            Clause(Expect("INTO"));
            ParseTableReference(st);
            if (IsSym("(") && !IsQueryStart(1)) SkipParens();
            if (!Is("VALUES")) return false;
            Clause(Take());
            ParseExpr();
            return true;
        }

        private TCustomSqlStatement ParseUpdate()
        {
            var st = Begin(new TCustomSqlStatement(TSqlStatementType.sstUpdate), Take(), true);
            ParseTableReference(st);
            ParseSetItems();
            if (Is("WHERE"))
            {
                Clause(Take());
                st.WhereClause = ParseCondition();
            }
            ParseReturningAndErrorLog();
            End(st);
            return st;
        }

        private void ParseSetItems()
        {
            Clause(Expect("SET"));
            do
            {
                ParseUnary();
                ExpectSym("=");
                ParseExpr();
            }
            while (AcceptSym(","));
        }

        private TCustomSqlStatement ParseDelete()
        {
            var st = Begin(new TCustomSqlStatement(TSqlStatementType.sstDelete), Take(), true);
            if (Is("FROM")) Clause(Take());
            ParseTableReference(st);
            if (Is("WHERE"))
            {
                Clause(Take());
                st.WhereClause = ParseCondition();
            }
            ParseReturningAndErrorLog();
            End(st);
            return st;
        }

        private TCustomSqlStatement ParseMerge()
        {
            var st = Begin(new TCustomSqlStatement(TSqlStatementType.sstMerge), Take(), true);
            Clause(Expect("INTO"));
            ParseTableReference(st);
            Clause(Expect("USING"));
            ParseTableReference(st);
            Clause(Expect("ON"));
            ParseCondition();
            while (Is("WHEN"))
            {
                Clause(Take());
                Accept("NOT");
                Expect("MATCHED");
                Expect("THEN");
                if (Accept("UPDATE"))
                {
                    ParseSetItems();
                }
                else
                {
                    Expect("INSERT");
                    if (IsSym("(")) SkipParens();
                    Clause(Expect("VALUES"));
                    ParseExpr();
                }
                if (Is("WHERE"))
                {
                    Clause(Take());
                    ParseCondition();
                }
                if (Is("DELETE"))
                {
                    Clause(Take());
                    Expect("WHERE");
                    ParseCondition();
                }
            }
            ParseReturningAndErrorLog();
            End(st);
            return st;
        }

        private TCustomSqlStatement ParseExplain()
        {
            var st = Begin(new TCustomSqlStatement(TSqlStatementType.sstExplain), Take(), false);
            Expect("PLAN");
            if (Accept("SET"))
            {
                TakeName(EDBObjectType.Unknown);
                ExpectSym("=");
                ParseExpr();
            }
            if (Accept("INTO"))
            {
                TakeName(EDBObjectType.Table);
                while (AcceptSym(".")) TakeName(EDBObjectType.Table);
                if (AcceptSym("@")) TakeName(EDBObjectType.Unknown);
            }
            Expect("FOR");
            if (!Is("SELECT") && !Is("WITH") && !IsSym("(") && !Is("INSERT") && !Is("UPDATE") && !Is("DELETE") && !Is("MERGE"))
            {
                throw Error("expected a SELECT, INSERT, UPDATE, DELETE or MERGE statement");
            }
            st.ChildNodes.Add(ParseStatement());
            End(st);
            return st;
        }

        private void ParseReturningAndErrorLog()
        {
            if (Is("RETURNING") || Is("RETURN"))
            {
                Clause(Take());
                ParseExprList();
                Expect("INTO");
                ParseExprList();
            }
            if (Is("LOG") && Is("ERRORS", 1))
            {
                Clause(Take());
                Take();
                if (Accept("INTO"))
                {
                    TakeName(EDBObjectType.Table);
                    while (AcceptSym(".")) TakeName(EDBObjectType.Table);
                }
                if (IsSym("(")) ParseExpr();
                if (Accept("REJECT"))
                {
                    Expect("LIMIT");
                    Take();
                }
            }
        }

        private void ParseOrderItems()
        {
            do
            {
                ParseExpr();
                if (!Accept("ASC")) Accept("DESC");
                if (Accept("NULLS") && !Accept("FIRST")) Expect("LAST");
            }
            while (AcceptSym(","));
        }

        #endregion

        #region Tables

        private bool IsQueryStart(int k) => Is("SELECT", k) || Is("WITH", k) || (IsSym("(", k) && IsQueryStart(k + 1));

        private TSelectSqlStatement ParseSubquery(bool attach)
        {
            ExpectSym("(");
            _depth++;
            var q = ParseQuery();
            _depth--;
            ExpectSym(")");
            if (attach && _cur != null) _cur.ChildNodes.Add(q);
            return q;
        }

        private void ParseJoinedTable(TCustomSqlStatement st)
        {
            ParseTableReference(st);
            while (true)
            {
                int k = Is("NATURAL") ? 1 : 0;
                if (Is("INNER", k) || Is("CROSS", k)) k++;
                else if (Is("LEFT", k) || Is("RIGHT", k) || Is("FULL", k)) k += Is("OUTER", k + 1) ? 2 : 1;
                if (Is("JOIN", k))
                {
                    Clause(Cur, 2);
                    _p += k + 1;
                    ParseTableReference(st);
                    if (Accept("ON")) ParseCondition();
                    else if (Accept("USING")) SkipParens();
                }
                else if ((Is("CROSS") || Is("OUTER")) && Is("APPLY", 1))
                {
                    Clause(Cur, 2);
                    _p += 2;
                    ParseTableReference(st);
                }
                else break;
            }
        }

        private void ParseTableReference(TCustomSqlStatement st)
        {
            TLzTable table = null;
            if (IsSym("("))
            {
                if (IsQueryStart(1)) ParseSubquery(true);
                else
                {
                    Take();
                    ParseJoinedTable(st);
                    ExpectSym(")");
                }
            }
            else if ((Is("TABLE") || Is("THE") || Is("LATERAL") || Is("XMLTABLE") || Is("JSON_TABLE")) && IsSym("(", 1))
            {
                Take();
                if (IsQueryStart(1)) ParseSubquery(true);
                else ParseArgs(new TLzCustomExpression());
            }
            else
            {
                var parts = new List<TSourceToken> { TakeName(EDBObjectType.Table) };
                while (AcceptSym(".")) parts.Add(TakeName(EDBObjectType.Table));
                table = new TLzTable { StartToken = parts[0], NameToken = parts[parts.Count - 1] };
                if (parts.Count > 1)
                {
                    table.OwnerToken = parts[parts.Count - 2];
                    table.OwnerToken.DBObjType = EDBObjectType.Schema;
                    table.NameToken.ParentToken = table.OwnerToken;
                }
                if (AcceptSym("@"))
                {
                    TakeName(EDBObjectType.Unknown);
                    while (AcceptSym(".")) TakeName(EDBObjectType.Unknown);
                }
                if (Accept("PARTITION") || Accept("SUBPARTITION"))
                {
                    Accept("FOR");
                    SkipParens();
                }
                if (Accept("SAMPLE"))
                {
                    Accept("BLOCK");
                    SkipParens();
                    if (Accept("SEED")) SkipParens();
                }
                if (Is("AS") && Is("OF", 1))
                {
                    _p += 3; // AS OF SCN|TIMESTAMP
                    ParseAdditive();
                }
                if (Accept("VERSIONS"))
                {
                    Expect("BETWEEN");
                    Take();
                    ParseAdditive();
                    Expect("AND");
                    ParseAdditive();
                }
                table.EndToken = Prev;
                st.Tables.Add(table);
            }
            var alias = TryTableAlias();
            if (table != null) table.AliasToken = alias;
            if (Accept("PIVOT") || Accept("UNPIVOT"))
            {
                Accept("XML");
                if (Accept("INCLUDE") || Accept("EXCLUDE")) Expect("NULLS");
                ExpectSym("(");
                for (int level = 1; level > 0; _p++)
                {
                    if (Cur == null) throw Error("missing )");
                    level += IsSym("(") ? 1 : IsSym(")") ? -1 : 0;
                }
                TryTableAlias();
            }
        }

        private TSourceToken TryTableAlias()
        {
            if (Is("AS") && !Is("OF", 1))
            {
                Take();
                return TakeName(EDBObjectType.TableVariable);
            }
            if (IsName(0) && !AliasStop.Contains(Cur.AsText)) return TakeName(EDBObjectType.TableVariable);
            return null;
        }

        private void SkipParens()
        {
            ParseArgs(new TLzCustomExpression());
        }

        #endregion

        #region Expressions

        private TLzCustomExpression ParseCondition()
        {
            var e = ParseExpr();
            MarkLogical(e);
            return e;
        }

        // AND / OR of a clause's condition start their own lines
        private void MarkLogical(TLzCustomExpression e)
        {
            if (e.oper != EExpressionType.logical_and_t && e.oper != EExpressionType.logical_or_t) return;
            Clause(e.OperatorToken, 2);
            MarkLogical(e.lexpr);
            MarkLogical(e.rexpr);
        }

        private void ParseExprList()
        {
            do ParseExpr(); while (AcceptSym(","));
        }

        private TLzCustomExpression ParseExpr()
        {
            var l = ParseAnd();
            while (Is("OR"))
            {
                var op = Take();
                l = Binary(EExpressionType.logical_or_t, l, op, ParseAnd());
            }
            return l;
        }

        private TLzCustomExpression ParseAnd()
        {
            var l = ParseNot();
            while (Is("AND"))
            {
                var op = Take();
                l = Binary(EExpressionType.logical_and_t, l, op, ParseNot());
            }
            return l;
        }

        private TLzCustomExpression ParseNot()
        {
            if (!Is("NOT")) return ParsePredicate();
            var op = Take();
            var e = ParseNot();
            return new TLzCustomExpression { oper = EExpressionType.logical_not_t, StartToken = op, EndToken = e.EndToken, OperatorToken = op, rexpr = e };
        }

        private TLzCustomExpression ParsePredicate()
        {
            if (Is("EXISTS"))
            {
                var op = Take();
                var sub = ParsePrimary();
                return new TLzCustomExpression { oper = EExpressionType.exists_t, StartToken = op, EndToken = sub.EndToken, OperatorToken = op, rexpr = sub };
            }
            var l = ParseAdditive();
            if (Cur != null && Cur.TokenType == ETokenType.ttSymbol && Comparisons.Contains(Cur.AsText))
            {
                var op = Take();
                if (!Accept("ANY") && !Accept("SOME")) Accept("ALL");
                return Binary(EExpressionType.comparison_t, l, op, ParseAdditive());
            }
            int k = Is("NOT") ? 1 : 0;
            if (Is("IN", k))
            {
                var op = Cur;
                _p += k + 1;
                return Binary(EExpressionType.in_t, l, op, ParsePrimary());
            }
            if (Is("BETWEEN", k))
            {
                var op = Cur;
                _p += k + 1;
                var low = ParseAdditive();
                Expect("AND");
                var high = ParseAdditive();
                var e = Binary(EExpressionType.between_t, l, op, low);
                e.Args.Add(high);
                e.EndToken = high.EndToken;
                return e;
            }
            if (Is("LIKE", k) || Is("LIKE2", k) || Is("LIKE4", k) || Is("LIKEC", k))
            {
                var op = Cur;
                _p += k + 1;
                var e = Binary(EExpressionType.comparison_t, l, op, ParseAdditive());
                if (Accept("ESCAPE"))
                {
                    e.Args.Add(ParseAdditive());
                    e.EndToken = Prev;
                }
                return e;
            }
            if (Is("IS"))
            {
                var op = Take();
                Accept("NOT");
                if (Accept("A")) Expect("SET");
                else if (Accept("OF"))
                {
                    Accept("TYPE");
                    SkipParens();
                }
                else Take(); // NULL, NAN, INFINITE, EMPTY, JSON ...
                return new TLzCustomExpression { oper = EExpressionType.is_t, StartToken = l.StartToken, EndToken = Prev, OperatorToken = op, lexpr = l };
            }
            return l;
        }

        private TLzCustomExpression ParseAdditive()
        {
            var l = ParseMultiplicative();
            while (IsSym("+") || IsSym("-") || IsSym("||"))
            {
                var op = Take();
                l = Binary(EExpressionType.arithmetic_t, l, op, ParseMultiplicative());
            }
            return l;
        }

        private TLzCustomExpression ParseMultiplicative()
        {
            var l = ParseUnary();
            while (IsSym("*") || IsSym("**") || (IsSym("/") && !IsTerminatorSlash(Cur)))
            {
                var op = Take();
                l = Binary(EExpressionType.arithmetic_t, l, op, ParseUnary());
            }
            return l;
        }

        private TLzCustomExpression ParseUnary()
        {
            if (IsSym("+") || IsSym("-") || Is("PRIOR") || Is("CONNECT_BY_ROOT"))
            {
                var op = Take();
                op.Sign = op.TokenType == ETokenType.ttSymbol;
                var e = ParseUnary();
                return new TLzCustomExpression { oper = EExpressionType.unary_t, StartToken = op, EndToken = e.EndToken, OperatorToken = op, rexpr = e };
            }
            return ParsePrimary();
        }

        private TLzCustomExpression ParsePrimary()
        {
            var t = Cur;
            if (t == null) throw Error("unexpected end of text");
            switch (t.TokenType)
            {
                case ETokenType.ttNumber:
                case ETokenType.ttString:
                case ETokenType.ttsqlplusConst:
                case ETokenType.ttkeyword:
                    return Leaf(EExpressionType.simple_constant_t, Take());
                case ETokenType.ettDefaultValueIndicator:
                    return Leaf(EExpressionType.simple_object_name_t, Take());
            }
            if (IsSym("("))
            {
                if (IsQueryStart(1))
                {
                    var open = t;
                    var q = ParseSubquery(true);
                    return new TLzCustomExpression { oper = EExpressionType.subquery_t, StartToken = open, EndToken = Prev, SubQuery = q };
                }
                var list = new TLzCustomExpression { oper = EExpressionType.list_t, StartToken = Take() };
                do list.Args.Add(ParseExpr()); while (AcceptSym(","));
                ExpectSym(")");
                list.EndToken = Prev;
                return list;
            }
            if (IsSym("*")) return Leaf(EExpressionType.simple_object_name_t, Take());
            if (Is("NULL") || Is("DEFAULT")) return Leaf(EExpressionType.simple_constant_t, Take());
            if (Is("CASE")) return ParseCase();
            if ((Is("DATE") || Is("TIMESTAMP")) && Peek(1)?.TokenType == ETokenType.ttString)
            {
                var e = Leaf(EExpressionType.simple_constant_t, Take());
                e.EndToken = Take();
                return e;
            }
            if (Is("INTERVAL") && Peek(1)?.TokenType == ETokenType.ttString)
            {
                var e = Leaf(EExpressionType.simple_constant_t, Take());
                Take();
                Take(); // DAY, MONTH ...
                if (IsSym("(")) SkipParens();
                if (Accept("TO"))
                {
                    Take();
                    if (IsSym("(")) SkipParens();
                }
                e.EndToken = Prev;
                return e;
            }
            if (Is("CURSOR") && IsSym("(", 1))
            {
                Take();
                return ParsePrimary();
            }
            if (IsName(0)) return ParseNameExpression();
            throw Error("unexpected token");
        }

        private TLzCustomExpression ParseCase()
        {
            var e = new TLzCustomExpression { oper = EExpressionType.case_t, StartToken = Take() };
            if (!Is("WHEN")) e.Args.Add(ParseExpr());
            while (Accept("WHEN"))
            {
                e.Args.Add(ParseExpr());
                Expect("THEN");
                e.Args.Add(ParseExpr());
            }
            if (Accept("ELSE")) e.Args.Add(ParseExpr());
            Expect("END");
            e.EndToken = Prev;
            return e;
        }

        /// <summary>A column reference (name chain, with outer-join marker) or a function call with its analytic tail.</summary>
        private TLzCustomExpression ParseNameExpression()
        {
            var parts = new List<TSourceToken> { TakeName(EDBObjectType.Unknown) };
            bool star = false;
            while (IsSym("."))
            {
                Take();
                if (AcceptSym("*"))
                {
                    star = true;
                    break;
                }
                if (Cur == null || !Cur.IsWord) throw Error("expected a name");
                var part = Take();
                part.TokenType = ETokenType.ttIdentifier;
                parts.Add(part);
            }
            bool outerJoin = IsSym("(") && IsSym("+", 1) && IsSym(")", 2);
            if (IsSym("(") && !star && !outerJoin)
            {
                parts[parts.Count - 1].DBObjType = EDBObjectType.Function;
                var call = new TLzCustomExpression { oper = EExpressionType.function_call_t, StartToken = parts[0] };
                ParseArgs(call);
                if (Accept("IGNORE") || Accept("RESPECT")) Expect("NULLS");
                if (Is("WITHIN") && Is("GROUP", 1))
                {
                    _p += 2;
                    ParseArgs(call);
                }
                if (Accept("KEEP")) ParseArgs(call);
                if (Accept("OVER"))
                {
                    if (IsSym("(")) ParseArgs(call); else TakeName(EDBObjectType.Unknown);
                }
                while (IsSym(".") && Peek(1)?.IsWord == true) // method of the result: f(x).getStringVal()
                {
                    _p += 2;
                    if (IsSym("(")) ParseArgs(call);
                }
                call.EndToken = Prev;
                return call;
            }
            if (!star) _columns.Add(new KeyValuePair<List<TSourceToken>, TCustomSqlStatement>(parts, _cur));
            if (outerJoin) _p += 3;
            return Leaf(EExpressionType.simple_object_name_t, parts[0], Prev);
        }

        /// <summary>
        /// A parenthesised argument list, read leniently: expressions are parsed (sub-queries become child statements),
        /// the words between them (AS, FROM, DISTINCT, ORDER BY, PARTITION BY, USING ...) are passed over.
        /// </summary>
        private void ParseArgs(TLzCustomExpression owner)
        {
            ExpectSym("(");
            while (!IsSym(")"))
            {
                if (Cur == null) throw Error("missing )");
                if (Is("SELECT"))
                {
                    var sub = new TLzCustomExpression { oper = EExpressionType.subquery_t, StartToken = Cur };
                    _depth++;
                    sub.SubQuery = ParseQuery();
                    _depth--;
                    _cur?.ChildNodes.Add(sub.SubQuery);
                    sub.EndToken = Prev;
                    owner.Args.Add(sub);
                }
                else if (IsSym("(") && !IsQueryStart(1)) ParseArgs(owner);
                else if ((Is("PARTITION") && Is("BY", 1)) || (Is("NULLS") && (Is("FIRST", 1) || Is("LAST", 1)))) _p += 2;
                else if ((Is("ROWS") || Is("RANGE") || Is("GROUPS")) && (Is("BETWEEN", 1) || Is("UNBOUNDED", 1) || Is("CURRENT", 1))) _p++;
                else if (CanStartExpression()) owner.Args.Add(ParseExpr());
                else if (IsSym(";")) throw Error("missing )");
                else Take();
            }
            Take();
        }

        private bool CanStartExpression()
        {
            var t = Cur;
            switch (t.TokenType)
            {
                case ETokenType.ttNumber:
                case ETokenType.ttString:
                case ETokenType.ttsqlplusConst:
                case ETokenType.ttkeyword:
                case ETokenType.ettDefaultValueIndicator:
                    return true;
            }
            return IsSym("(") || IsSym("+") || IsSym("-") || IsSym("*") || IsName(0)
                || Is("NOT") || Is("EXISTS") || Is("CASE") || Is("NULL") || Is("PRIOR");
        }

        private static TLzCustomExpression Leaf(EExpressionType type, TSourceToken start, TSourceToken end = null)
        {
            return new TLzCustomExpression { oper = type, StartToken = start, EndToken = end ?? start };
        }

        private static TLzCustomExpression Binary(EExpressionType type, TLzCustomExpression l, TSourceToken op, TLzCustomExpression r)
        {
            return new TLzCustomExpression { oper = type, lexpr = l, rexpr = r, OperatorToken = op, StartToken = l.StartToken, EndToken = r.EndToken };
        }

        #endregion

        #region Column resolution

        /// <summary>
        /// Marks each column reference: its last name is a Column whose ParentToken is the name token of the table it
        /// belongs to (found by alias or table name in its statement or an enclosing one, or the only table of its
        /// statement); that table token's ParentToken is its owner token when the FROM clause names one.
        /// </summary>
        private void ResolveColumns()
        {
            foreach (var pair in _columns)
            {
                var parts = pair.Key;
                var column = parts[parts.Count - 1];
                column.DBObjType = EDBObjectType.Column;
                if (parts.Count == 1)
                {
                    var tables = pair.Value?.Tables.ToList();
                    if (tables != null && tables.Count == 1) column.ParentToken = tables[0].NameToken;
                    continue;
                }
                var qualifier = parts[parts.Count - 2];
                var owner = parts.Count > 2 ? parts[parts.Count - 3] : null;
                TLzTable found = null;
                for (var scope = pair.Value; scope != null && found == null; scope = scope.Parent)
                {
                    found = scope.Tables.FirstOrDefault(t => t.AliasToken != null ? SameName(t.AliasToken, qualifier)
                        : SameName(t.NameToken, qualifier) && (owner == null || t.OwnerToken == null || SameName(t.OwnerToken, owner)));
                }
                if (found != null)
                {
                    qualifier.DBObjType = found.AliasToken != null ? EDBObjectType.TableVariable : EDBObjectType.Table;
                    column.ParentToken = found.NameToken;
                }
                else
                {
                    qualifier.DBObjType = EDBObjectType.Table;
                    column.ParentToken = qualifier;
                }
                if (owner != null)
                {
                    owner.DBObjType = EDBObjectType.Schema;
                    qualifier.ParentToken = owner;
                }
            }
        }

        private static bool SameName(TSourceToken a, TSourceToken b) => Normalize(a.AsText) == Normalize(b.AsText);

        private static string Normalize(string name) =>
            name.Length > 1 && name[0] == '"' ? name.Substring(1, name.Length - 2) : name.ToUpperInvariant();

        #endregion
    }
}
