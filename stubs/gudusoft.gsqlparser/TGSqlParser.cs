// Stand-in for gudusoft.gsqlparser (General SQL Parser), written from the program's calls:
// the parser front (SqlText -> Parse / PrettyPrint -> SqlStatements, SourceTokenList, FormattedSqlText).
using System;
using System.Text;

namespace gudusoft.gsqlparser
{
    public enum TDbVendor
    {
        DbVOracle,
    }

    public class TSqlText
    {
        public string Text { get; set; } = string.Empty;
    }

    public class TGSqlParser
    {
        public TGSqlParser(TDbVendor vendor) { }

        public TSqlText SqlText { get; } = new TSqlText();
        public TSqlText FormattedSqlText { get; } = new TSqlText();
        public TLzStatementList SqlStatements { get; private set; } = new TLzStatementList();

        /// <summary>Every token of the text, whitespace and comments included.</summary>
        public TSourceTokenList SourceTokenList { get; private set; } = new TSourceTokenList();

        /// <summary>The syntax error of the last Parse, with its line and column; empty after a good parse.</summary>
        public string ErrorMessages { get; private set; } = string.Empty;

        /// <summary>Parses SqlText; 0 when every statement parsed, non-zero on a syntax error (then SqlStatements is empty).</summary>
        public int Parse()
        {
            SqlStatements = new TLzStatementList();
            ErrorMessages = string.Empty;
            SourceTokenList = SqlLexer.Tokenize(SqlText.Text ?? string.Empty, out string lexError);
            try
            {
                if (lexError != null) throw new SqlSyntaxError(lexError);
                var statements = new SqlParserCore(SourceTokenList).ParseScript();
                if (statements.Count == 0) throw new SqlSyntaxError("no SQL statement");
                SqlStatements.Statements.AddRange(statements);
                return 0;
            }
            catch (SqlSyntaxError e)
            {
                ErrorMessages = e.Message;
                return 1;
            }
        }

        /// <summary>
        /// Parses SqlText and lays it out in FormattedSqlText: keywords upper-cased, each clause on its own line,
        /// AND / OR of a condition and joins on indented lines, sub-queries indented by depth. On a syntax error the
        /// text is left as it was and the result is non-zero.
        /// </summary>
        public int PrettyPrint()
        {
            int result = Parse();
            FormattedSqlText.Text = result == 0 ? Format(SourceTokenList) : SqlText.Text;
            return result;
        }

        private static string Format(TSourceTokenList tokens)
        {
            var sb = new StringBuilder();
            TSourceToken prev = null;
            int indent = 0;
            foreach (var t in tokens)
            {
                if ((t.TokenType == ETokenType.ttWhiteSpace && !t.Verbatim) || t.AsText.Length == 0) continue;
                if (prev != null && !(t.Verbatim && prev.Verbatim))
                {
                    bool statementEnd = prev.AsText == ";" || prev.AsText == "/" && prev.BreakBefore;
                    if (t.BreakBefore || t.Verbatim || statementEnd || prev.TokenType == ETokenType.ttSimpleComment)
                    {
                        if (t.BreakBefore) indent = t.Indent;
                        else if (statementEnd) indent = 0;
                        sb.Append(Environment.NewLine).Append(' ', indent);
                    }
                    else if (NeedsSpace(prev, t)) sb.Append(' ');
                }
                sb.Append(t.TokenType == ETokenType.ettKeyword && !t.Verbatim ? t.Upper : t.AsText);
                prev = t;
            }
            return sb.ToString();
        }

        private static bool NeedsSpace(TSourceToken prev, TSourceToken t)
        {
            string a = prev.AsText, b = t.AsText;
            if (b == "," || b == ")" || b == ";" || b == "." || b == "@" || a == "(" || a == "." || a == "@" || prev.Sign) return false;
            if (b == "(") return prev.TokenType != ETokenType.ttIdentifier;
            return true;
        }
    }
}
