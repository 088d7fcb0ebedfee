// Stand-in for gudusoft.gsqlparser (General SQL Parser), written from the program's calls:
// source tokens (text settable and reflected in the statement's text), their kinds, and the tokenizer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace gudusoft.gsqlparser
{
    /// <summary>Token kinds. The program reads them under several names; the aliases say which kind each name is.</summary>
    public enum ETokenType
    {
        ttUnknown,
        ttWhiteSpace,
        ttSimpleComment,     // -- ...   (--+ right after a statement keyword is a hint)
        ttBracketedComment,  // /* ... */ (/*+ right after a statement keyword is a hint)
        ttIdentifier,        // names, quoted or not
        ettKeyword,          // SQL keywords
        ttNumber,
        ttString,            // '...', N'...', q'[...]'
        ttsqlplusConst,      // bind variable :name / :1
        ttkeyword,           // substitution variable &name / &&name (taken as a bind variable too)
        ettDefaultValueIndicator, // {name}
        Dot,
        Asterisk,
        ttSymbol,            // other operators and punctuation
        ettCommonName = ttsqlplusConst,
    }

    /// <summary>What a name token stands for, set by the parser.</summary>
    public enum EDBObjectType
    {
        Unknown,
        Schema,
        Table,
        TableVariable,  // a table alias (correlation name)
        Column,
        ColumnAlias,
        Function,
    }

    public class TObjectName
    {
        /// <summary>The object type of a column reference; its ParentToken is its table's name token.</summary>
        public const EDBObjectType ctHint = EDBObjectType.Column;
    }

    public class TSourceToken
    {
        private string _text;

        internal TSourceToken(string text, ETokenType type)
        {
            _text = text;
            TokenType = type;
        }

        public string AsText
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }

        public ETokenType TokenType { get; internal set; }
        public EDBObjectType DBObjType { get; internal set; }
        public TSourceTokenList Container { get; internal set; }
        public int posinlist { get; internal set; }
        public TSourceToken ParentToken { get; internal set; }

        internal string Upper => _text.ToUpperInvariant();
        internal bool IsWord => TokenType == ETokenType.ttIdentifier || TokenType == ETokenType.ettKeyword;
        internal bool IsSpace => TokenType == ETokenType.ttWhiteSpace || TokenType == ETokenType.ttSimpleComment || TokenType == ETokenType.ttBracketedComment;
        internal bool IsHintText => _text.StartsWith("/*+", StringComparison.Ordinal) || _text.StartsWith("--+", StringComparison.Ordinal);

        // layout marks set by the parser for the pretty-printer
        internal bool BreakBefore;
        internal int Indent;
        internal bool Verbatim;
        internal bool Sign; // a unary + or -, printed next to its operand
    }

    public class TSourceTokenList : IEnumerable<TSourceToken>
    {
        private readonly List<TSourceToken> _items = new List<TSourceToken>();

        internal TSourceTokenList() { }

        internal TSourceTokenList(IEnumerable<TSourceToken> items)
        {
            _items.AddRange(items);
        }

        public int Count => _items.Count;

        public TSourceToken get_SourceTokens(int index) => _items[index];

        internal void Add(TSourceToken token)
        {
            token.Container = this;
            token.posinlist = _items.Count;
            _items.Add(token);
        }

        internal void Insert(int index, params TSourceToken[] tokens)
        {
            _items.InsertRange(index, tokens);
            for (int i = index; i < _items.Count; i++)
            {
                _items[i].Container = this;
                _items[i].posinlist = i;
            }
        }

        internal string TextOf(TSourceToken start, TSourceToken end)
        {
            var sb = new StringBuilder();
            for (int i = start.posinlist; i <= end.posinlist; i++)
            {
                sb.Append(_items[i].AsText);
            }
            return sb.ToString();
        }

        public IEnumerator<TSourceToken> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Splits Oracle SQL text into tokens; whitespace and comments are kept, so the tokens give back the text.</summary>
    internal static class SqlLexer
    {
        internal static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "ALL", "ALTER", "AND", "ANY", "AS", "ASC", "BEGIN", "BETWEEN", "BLOCK", "BULK", "BY", "CASE", "COLLECT",
            "COMMENT", "COMMIT", "CONNECT", "CREATE", "CROSS", "CURSOR", "DATE", "DECLARE", "DEFAULT", "DELETE",
            "DESC", "DISTINCT", "DROP", "ELSE", "END", "ERRORS", "ESCAPE", "EXCEPT", "EXISTS", "EXPLAIN", "FETCH",
            "FIRST", "FOR", "FROM", "FULL", "GRANT", "GROUP", "GROUPING", "HAVING", "IN", "INNER", "INSERT",
            "INTERSECT", "INTERVAL", "INTO", "IS", "JOIN", "KEEP", "LAST", "LEFT", "LIKE", "LIKE2", "LIKE4",
            "LIKEC", "LOCK", "LOCKED", "LOG", "MATCHED", "MERGE", "MINUS", "NATURAL", "NEXT", "NOCYCLE", "NOT",
            "NOWAIT", "NULL", "NULLS", "OF", "OFFSET", "ON", "ONLY", "OR", "ORDER", "OUTER", "OVER", "PARTITION",
            "PERCENT", "PIVOT", "PLAN", "PRIOR", "REJECT", "RETURNING", "REVOKE", "RIGHT", "ROLLBACK", "ROW",
            "ROWS", "SAMPLE", "SAVEPOINT", "SEED", "SELECT", "SET", "SETS", "SIBLINGS", "SKIP", "SOME", "START",
            "SUBPARTITION", "TABLE", "THEN", "TIES", "TIMESTAMP", "TO", "TRUNCATE", "UNION", "UNIQUE", "UNPIVOT",
            "UPDATE", "USING", "VALUES", "VERSIONS", "WAIT", "WHEN", "WHERE", "WITH", "WITHIN",
        };

        internal static TSourceTokenList Tokenize(string text, out string error)
        {
            error = null;
            var list = new TSourceTokenList();
            int i = 0, n = text.Length;
            while (i < n)
            {
                char c = text[i];
                char d = i + 1 < n ? text[i + 1] : '\0';
                int start = i;
                ETokenType type;
                if (char.IsWhiteSpace(c))
                {
                    while (i < n && char.IsWhiteSpace(text[i])) i++;
                    type = ETokenType.ttWhiteSpace;
                }
                else if (c == '-' && d == '-')
                {
                    while (i < n && text[i] != '\n' && text[i] != '\r') i++;
                    type = ETokenType.ttSimpleComment;
                }
                else if (c == '/' && d == '*')
                {
                    int e = text.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    if (e < 0) { error = error ?? Where(text, i) + "unterminated comment"; e = n - 2; }
                    i = e + 2;
                    type = ETokenType.ttBracketedComment;
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && d == '\'') || IsQQuote(text, i))
                {
                    i = ReadString(text, i, ref error);
                    type = ETokenType.ttString;
                }
                else if (c == '"')
                {
                    int e = text.IndexOf('"', i + 1);
                    if (e < 0) { error = error ?? Where(text, i) + "unterminated quoted name"; e = n - 1; }
                    i = e + 1;
                    type = ETokenType.ttIdentifier;
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    while (i < n && IsNameChar(text[i])) i++;
                    type = Keywords.Contains(text.Substring(start, i - start)) ? ETokenType.ettKeyword : ETokenType.ttIdentifier;
                }
                else if (char.IsDigit(c) || (c == '.' && char.IsDigit(d)))
                {
                    i = ReadNumber(text, i);
                    type = ETokenType.ttNumber;
                }
                else if (c == ':' && (IsNameChar(d) || d == '"'))
                {
                    i++;
                    if (text[i] == '"') { int e = text.IndexOf('"', i + 1); i = e < 0 ? n : e + 1; }
                    else while (i < n && IsNameChar(text[i])) i++;
                    type = ETokenType.ttsqlplusConst;
                }
                else if (c == '&' && (IsNameChar(d) || d == '&'))
                {
                    i += d == '&' ? 2 : 1;
                    while (i < n && IsNameChar(text[i])) i++;
                    type = ETokenType.ttkeyword;
                }
                else if (c == '{')
                {
                    int e = text.IndexOf('}', i + 1);
                    if (e < 0) { error = error ?? Where(text, i) + "unterminated {"; e = n - 1; }
                    i = e + 1;
                    type = ETokenType.ettDefaultValueIndicator;
                }
                else
                {
                    string two = text.Substring(i, Math.Min(2, n - i));
                    i += Array.IndexOf(TwoCharSymbols, two) >= 0 ? 2 : 1;
                    type = c == '.' ? ETokenType.Dot : c == '*' && i - start == 1 ? ETokenType.Asterisk
                        : "(),;+-*/=<>|@%!^~?[]:".IndexOf(c) >= 0 ? ETokenType.ttSymbol : ETokenType.ttUnknown;
                }
                list.Add(new TSourceToken(text.Substring(start, i - start), type));
            }
            return list;
        }

        private static readonly string[] TwoCharSymbols = { "||", "<=", ">=", "<>", "!=", "^=", "~=", "=>", ":=", "**", ".." };

        internal static bool IsNameChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#';

        private static bool IsQQuote(string text, int i)
        {
            int j = i;
            if (j < text.Length && (text[j] == 'N' || text[j] == 'n')) j++;
            return j + 2 < text.Length && (text[j] == 'q' || text[j] == 'Q') && text[j + 1] == '\'';
        }

        private static int ReadString(string text, int i, ref string error)
        {
            int n = text.Length, start = i;
            if (text[i] == 'N' || text[i] == 'n') i++;
            if (text[i] == 'q' || text[i] == 'Q')
            {
                char open = text[i + 2];
                char close = open == '[' ? ']' : open == '(' ? ')' : open == '{' ? '}' : open == '<' ? '>' : open;
                int e = text.IndexOf(close.ToString() + "'", i + 3, StringComparison.Ordinal);
                if (e < 0) { error = error ?? Where(text, start) + "unterminated string"; return n; }
                return e + 2;
            }
            i++;
            while (i < n)
            {
                if (text[i] == '\'')
                {
                    if (i + 1 < n && text[i + 1] == '\'') { i += 2; continue; }
                    return i + 1;
                }
                i++;
            }
            error = error ?? Where(text, start) + "unterminated string";
            return n;
        }

        private static int ReadNumber(string text, int i)
        {
            int n = text.Length;
            while (i < n && char.IsDigit(text[i])) i++;
            if (i < n && text[i] == '.' && !(i + 1 < n && text[i + 1] == '.'))
            {
                i++;
                while (i < n && char.IsDigit(text[i])) i++;
            }
            if (i + 1 < n && (text[i] == 'e' || text[i] == 'E') && (char.IsDigit(text[i + 1]) || ((text[i + 1] == '+' || text[i + 1] == '-') && i + 2 < n && char.IsDigit(text[i + 2]))))
            {
                i += 2;
                while (i < n && char.IsDigit(text[i])) i++;
            }
            if (i < n && "fFdD".IndexOf(text[i]) >= 0 && !(i + 1 < n && IsNameChar(text[i + 1]))) i++;
            return i;
        }

        internal static string Where(string text, int offset)
        {
            int line = 1, col = 1;
            for (int k = 0; k < offset && k < text.Length; k++)
            {
                if (text[k] == '\n') { line++; col = 1; } else col++;
            }
            return string.Format("line {0}, column {1}: ", line, col);
        }
    }
}
