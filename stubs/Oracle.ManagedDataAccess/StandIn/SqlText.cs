// Part of the Oracle server stand-in (Oracle's SQL handed to SQLite): splits Oracle SQL into tokens and rewrites what SQLite
// reads otherwise — :name binds, owner prefixes, the SYSDATE/USER pseudo-columns and the FULL / INDEX / NO_INDEX hints.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Oracle.ManagedDataAccess.StandIn
{
    internal enum TokenKind { Space, Comment, Hint, Word, Quoted, String, Number, Bind, Symbol }

    /// <summary>A table named in a FROM, JOIN or UPDATE clause, with its alias and the token after which an access path goes.</summary>
    internal sealed class TableRef
    {
        public string Name;
        public string Alias;
        public int After;
    }

    internal sealed class SqlText
    {
        private static readonly HashSet<string> NotAlias = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "WHERE", "JOIN", "INNER", "LEFT", "RIGHT", "FULL", "OUTER", "CROSS", "NATURAL", "ON", "USING", "GROUP", "ORDER",
            "HAVING", "UNION", "INTERSECT", "MINUS", "EXCEPT", "CONNECT", "START", "SET", "VALUES", "SELECT", "FETCH", "FOR",
            "WITH", "AS", "LIMIT", "WINDOW", "RETURNING"
        };

        private static readonly HashSet<string> EndOfFromList = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "WHERE", "GROUP", "ORDER", "HAVING", "UNION", "INTERSECT", "MINUS", "EXCEPT", "ON", "USING", "CONNECT", "START",
            "SELECT", "SET", "FETCH", "WINDOW", "LIMIT", "RETURNING"
        };

        private static readonly Regex HintCall = new Regex(@"\b(FULL|NO_INDEX|INDEX)\s*\(\s*([^\s()]+)((?:\s+[^\s()]+)*)\s*\)", RegexOptions.IgnoreCase);

        private readonly List<TokenKind> kinds = new List<TokenKind>();
        private readonly List<string> texts = new List<string>();

        public SqlText(string text)
        {
            Lex(text ?? string.Empty);
        }

        public int Count => texts.Count;

        public TokenKind Kind(int i) => kinds[i];

        public string Text(int i) => texts[i];

        /// <summary>The first keyword of the statement, in capitals.</summary>
        public string FirstWord
        {
            get
            {
                int i = NextSignificant(-1);
                return i < texts.Count && kinds[i] == TokenKind.Word ? texts[i].ToUpperInvariant() : string.Empty;
            }
        }

        /// <summary>Joins a string expression of literals ('a' || 'b'), as EXECUTE IMMEDIATE gets it; null if it is anything else.</summary>
        public static string Concatenation(string expression)
        {
            var sql = new SqlText(expression);
            var value = new StringBuilder();
            bool wantString = true;
            for (int i = 0; i < sql.Count; i++)
            {
                if (sql.kinds[i] == TokenKind.Space || sql.kinds[i] == TokenKind.Comment)
                {
                    continue;
                }
                if (wantString && sql.kinds[i] == TokenKind.String)
                {
                    value.Append(Unquote(sql.texts[i]));
                }
                else if (wantString || sql.texts[i] != "||")
                {
                    return null;
                }
                wantString = !wantString;
            }
            return wantString ? null : value.ToString();
        }

        /// <summary>The text of a string literal or quoted identifier without its quotes; a plain word unchanged.</summary>
        public static string Unquote(string token)
        {
            if (token.Length >= 2 && (token[0] == '\'' || token[0] == '"'))
            {
                string quote = token[0].ToString();
                return token.Substring(1, token.Length - 2).Replace(quote + quote, quote);
            }
            return token;
        }

        /// <summary>A name of a server package (DBMS_…) that the statement calls, or null.</summary>
        public string ServerPackage()
        {
            for (int i = 0; i < Count; i++)
            {
                if (kinds[i] == TokenKind.Word && texts[i].StartsWith("DBMS_", StringComparison.OrdinalIgnoreCase)
                    && NextSignificant(i) < Count && texts[NextSignificant(i)] == ".")
                {
                    return texts[i].ToUpperInvariant();
                }
            }
            return null;
        }

        /// <summary>
        /// The statement as SQLite reads it: binds become @p0, @p1… (their Oracle names in <paramref name="binds"/>, in order),
        /// owner prefixes of the known users go, SYSDATE and USER become calls, and (if asked) the access-path hints become
        /// NOT INDEXED / INDEXED BY on their tables.
        /// </summary>
        public string Translate(ICollection<string> owners, Func<string, string> firstIndexOf, bool applyHints,
            out List<string> binds, out List<TableRef> tables, out bool hinted)
        {
            var output = new List<string>(texts);
            binds = new List<string>();
            for (int i = 0; i < Count; i++)
            {
                int previous = PreviousSignificant(i), next = NextSignificant(i);
                bool afterDot = previous >= 0 && texts[previous] == ".";
                string nextText = next < Count ? texts[next] : string.Empty;
                if (kinds[i] == TokenKind.Bind)
                {
                    output[i] = "@p" + binds.Count;
                    binds.Add(texts[i].Substring(1));
                }
                else if ((kinds[i] == TokenKind.Word || kinds[i] == TokenKind.Quoted) && !afterDot && i + 2 < Count
                    && texts[i + 1] == "." && owners.Contains(Unquote(texts[i]).ToUpperInvariant())
                    && (kinds[i + 2] == TokenKind.Word || kinds[i + 2] == TokenKind.Quoted))
                {
                    output[i] = string.Empty;
                    output[i + 1] = string.Empty;
                }
                else if (kinds[i] == TokenKind.Word && !afterDot && nextText != "(" && nextText != "."
                    && (texts[i].Equals("SYSDATE", StringComparison.OrdinalIgnoreCase) || texts[i].Equals("USER", StringComparison.OrdinalIgnoreCase)))
                {
                    output[i] = texts[i] + "()";
                }
            }

            tables = FindTables();
            hinted = false;
            if (applyHints)
            {
                var done = new HashSet<TableRef>();
                foreach (Match hint in texts.Where((t, i) => kinds[i] == TokenKind.Hint).SelectMany(t => HintCall.Matches(t).Cast<Match>()))
                {
                    // arguments: [@query_block] table [index]; a leading query block name is passed over
                    List<string> arguments = new[] { hint.Groups[2].Value }.Concat(hint.Groups[3].Value.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)).ToList();
                    if (arguments.Count > 1 && arguments[0].StartsWith("@"))
                    {
                        arguments.RemoveAt(0);
                    }
                    string target = arguments[0].Split('@')[0];
                    target = Unquote(target.Substring(target.LastIndexOf('.') + 1));
                    TableRef table = tables.FirstOrDefault(t => string.Equals(t.Alias ?? t.Name, target, StringComparison.OrdinalIgnoreCase));
                    if (table == null || !done.Add(table))
                    {
                        continue;
                    }
                    string index = arguments.Skip(1).FirstOrDefault();
                    string path;
                    if (hint.Groups[1].Value.Equals("INDEX", StringComparison.OrdinalIgnoreCase))
                    {
                        index = index ?? firstIndexOf(table.Name);
                        path = index == null ? null : " INDEXED BY " + index;
                    }
                    else
                    {
                        path = " NOT INDEXED";
                    }
                    if (path != null)
                    {
                        output[table.After] += path;
                        hinted = true;
                    }
                }
            }
            return string.Concat(output);
        }

        private List<TableRef> FindTables()
        {
            var tables = new List<TableRef>();
            var fromList = new Stack<bool>();
            bool inFromList = false, expectTable = false;
            for (int i = NextSignificant(-1); i < Count; i = NextSignificant(i))
            {
                string text = texts[i];
                if (text == "(")
                {
                    fromList.Push(inFromList);
                    inFromList = expectTable = false;
                    continue;
                }
                if (text == ")")
                {
                    inFromList = fromList.Count > 0 && fromList.Pop();
                    expectTable = false;
                    continue;
                }
                if (expectTable && (kinds[i] == TokenKind.Word || kinds[i] == TokenKind.Quoted))
                {
                    var table = new TableRef { Name = Unquote(text), After = i };
                    int next = NextSignificant(i);
                    if (next < Count && texts[next] == "." && NextSignificant(next) < Count)
                    {
                        table.After = NextSignificant(next);
                        table.Name = Unquote(texts[table.After]);
                        next = NextSignificant(table.After);
                    }
                    if (next < Count && texts[next].Equals("AS", StringComparison.OrdinalIgnoreCase))
                    {
                        next = NextSignificant(next);
                    }
                    if (next < Count && (kinds[next] == TokenKind.Word || kinds[next] == TokenKind.Quoted) && !NotAlias.Contains(texts[next]))
                    {
                        table.Alias = Unquote(texts[next]);
                        table.After = next;
                    }
                    tables.Add(table);
                    i = table.After;
                    expectTable = false;
                    continue;
                }
                expectTable = false;
                if (kinds[i] != TokenKind.Word && text != ",")
                {
                    continue;
                }
                if (text.Equals("FROM", StringComparison.OrdinalIgnoreCase))
                {
                    inFromList = expectTable = true;
                }
                else if (text.Equals("JOIN", StringComparison.OrdinalIgnoreCase) || (text.Equals("UPDATE", StringComparison.OrdinalIgnoreCase) && PreviousSignificant(i) < 0))
                {
                    expectTable = true;
                }
                else if (text == ",")
                {
                    expectTable = inFromList;
                }
                else if (EndOfFromList.Contains(text))
                {
                    inFromList = false;
                }
            }
            return tables;
        }

        private int NextSignificant(int i)
        {
            do
            {
                i++;
            }
            while (i < Count && (kinds[i] == TokenKind.Space || kinds[i] == TokenKind.Comment || kinds[i] == TokenKind.Hint));
            return i;
        }

        private int PreviousSignificant(int i)
        {
            do
            {
                i--;
            }
            while (i >= 0 && (kinds[i] == TokenKind.Space || kinds[i] == TokenKind.Comment || kinds[i] == TokenKind.Hint));
            return i;
        }

        private void Lex(string s)
        {
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                int start = i;
                TokenKind kind;
                if (char.IsWhiteSpace(c))
                {
                    while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
                    kind = TokenKind.Space;
                }
                else if (c == '-' && At(s, i + 1) == '-')
                {
                    while (i < s.Length && s[i] != '\n') i++;
                    kind = TokenKind.Comment;
                }
                else if (c == '/' && At(s, i + 1) == '*')
                {
                    kind = At(s, i + 2) == '+' ? TokenKind.Hint : TokenKind.Comment;
                    int end = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? s.Length : end + 2;
                }
                else if (c == '\'' || c == '"')
                {
                    i++;
                    while (i < s.Length && !(s[i] == c && At(s, i + 1) != c)) i += s[i] == c ? 2 : 1;
                    i = Math.Min(i + 1, s.Length);
                    kind = c == '\'' ? TokenKind.String : TokenKind.Quoted;
                }
                else if (c == ':' && (char.IsLetterOrDigit(At(s, i + 1)) || At(s, i + 1) == '_'))
                {
                    i++;
                    while (i < s.Length && IsWordChar(s[i])) i++;
                    kind = TokenKind.Bind;
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    while (i < s.Length && IsWordChar(s[i])) i++;
                    kind = TokenKind.Word;
                }
                else if (char.IsDigit(c) || (c == '.' && char.IsDigit(At(s, i + 1))))
                {
                    while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    if (i < s.Length && (s[i] == 'e' || s[i] == 'E') && (char.IsDigit(At(s, i + 1)) || ((At(s, i + 1) == '-' || At(s, i + 1) == '+') && char.IsDigit(At(s, i + 2)))))
                    {
                        i += 2;
                        while (i < s.Length && char.IsDigit(s[i])) i++;
                    }
                    kind = TokenKind.Number;
                }
                else
                {
                    string two = i + 1 < s.Length ? s.Substring(i, 2) : string.Empty;
                    i += two == "||" || two == "<=" || two == ">=" || two == "<>" || two == "!=" ? 2 : 1;
                    kind = TokenKind.Symbol;
                }
                kinds.Add(kind);
                texts.Add(s.Substring(start, i - start));
            }
        }

        private static char At(string s, int i) => i < s.Length ? s[i] : '\0';

        private static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#';
    }
}
