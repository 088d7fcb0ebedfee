// Part of the Oracle server stand-in: stands in for the PL/SQL engine on the one anonymous block the program runs to
// measure a test run (020 DatabaseStatistics: the clock is read, one statement runs — the query of a FOR loop or of a
// cursor, or the q'[…]' text of OPEN … FOR / EXECUTE IMMEDIATE with its USING list — and output binds get the times, the
// row count, the SQL id and session statistics). The block is answered plainly: the statement runs with the values its
// variables bind, all its rows are fetched, its plan is kept in V$SQL_PLAN under its SQL id, and the output binds are set
// from what was measured (times in hundredths of a second); NULL for the session statistics, which SQLite does not keep.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Oracle.ManagedDataAccess.Client;

namespace Oracle.ManagedDataAccess.StandIn
{
    internal static class MeasuringBlock
    {
        private static readonly Regex Clock = new Regex(@"\b\w+\s*:=\s*DBMS_UTILITY\s*\.\s*GET_TIME\s*;", RegexOptions.IgnoreCase);
        private static readonly Regex Variable = new Regex(@"^\s*(\w+)\s*:=\s*('(?:[^']|'')*'|[\w.+-]+)\s*;", RegexOptions.Multiline);
        private static readonly Regex Dynamic = new Regex(@"^\s*(?:EXECUTE\s+IMMEDIATE|OPEN\s+\w+\s+FOR)\s+q'\[(.*?)\]'(?:\s+USING\s+([^;]*))?\s*;", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Output = new Regex(@":(\w+)\s*:=\s*([^;]*);");

        /// <summary>Runs the statement that a measuring block measures and sets its output binds; false for any other block.</summary>
        internal static bool Answer(OracleSession session, string text, OracleCommand command)
        {
            Match clock = Clock.Match(text);
            if (!clock.Success)
            {
                return false;
            }
            string before = text.Substring(0, clock.Index), after = text.Substring(clock.Index + clock.Length);
            var values = Variable.Matches(before).Cast<Match>().GroupBy(m => m.Groups[1].Value.ToUpperInvariant()).ToDictionary(g => g.Key, g => g.Last().Groups[2].Value);
            Match dynamic = Dynamic.Match(after);
            SqlText statement = dynamic.Success ? new SqlText(dynamic.Groups[1].Value) : StaticStatement(new SqlText(before), new SqlText(after));
            if (statement == null)
            {
                return false;
            }

            // static SQL reads the block's variables by name; dynamic SQL binds the USING list by position
            List<string> arguments = dynamic.Groups[2].Success ? dynamic.Groups[2].Value.Split(',').Select(a => a.Trim()).ToList() : new List<string>();
            var run = new StringBuilder();
            int bind = 0;
            for (int i = 0; i < statement.Count; i++)
            {
                string token = statement.Text(i), value;
                if (statement.Kind(i) == TokenKind.Bind && bind < arguments.Count)
                {
                    token = arguments[bind++]; // a variable of the block or a literal
                    token = values.TryGetValue(token.ToUpperInvariant(), out value) ? value : token;
                }
                else if (statement.Kind(i) == TokenKind.Word && !dynamic.Success && values.TryGetValue(token.ToUpperInvariant(), out value))
                {
                    token = value;
                }
                run.Append(token);
            }

            var watch = Stopwatch.StartNew();
            long? firstRow = null;
            long rows = 0;
            using (DbDataReader reader = session.Run(run.ToString(), null, out int affected))
            {
                try
                {
                    while (reader != null && reader.Read())
                    {
                        firstRow = firstRow ?? watch.ElapsedMilliseconds;
                        rows++;
                    }
                }
                catch (SqliteException e)
                {
                    throw OracleSession.Error(e);
                }
                if (reader == null || reader.FieldCount == 0)
                {
                    rows = reader?.RecordsAffected ?? affected; // a statement without rows: the rows it changed
                }
            }
            long elapsed = watch.ElapsedMilliseconds;

            string sqlId = SqlId(run.ToString().Trim());
            session.Scalar("DELETE FROM STANDIN_SQL_PLAN WHERE STATEMENT_ID = @p0", sqlId);
            ExplainPlan.Explain(session, "EXPLAIN PLAN SET STATEMENT_ID = '" + sqlId + "' INTO STANDIN_SQL_PLAN FOR " + run, null);

            // the outputs by position (by name with BindByName), each from the block variable it reads
            var parameters = command.Parameters.Cast<OracleParameter>().ToList();
            int position = 0;
            foreach (Match output in Output.Matches(after))
            {
                OracleParameter parameter = command.BindByName
                    ? parameters.FirstOrDefault(p => string.Equals(OracleParameterCollection.Bare(p.ParameterName), output.Groups[1].Value, StringComparison.OrdinalIgnoreCase))
                    : parameters.ElementAtOrDefault(position);
                position++;
                if (parameter == null)
                {
                    throw new OracleException(1008, "not all variables bound");
                }
                string expression = output.Groups[2].Value.Trim();
                object measured = expression.Contains("v_first") ? (firstRow ?? elapsed) / 10 // NVL(v_first, v_stop) - v_start
                    : expression.Contains("v_stop") ? elapsed / 10
                    : expression == "v_rows" ? rows
                    : expression == "v_sql_id" ? (object)sqlId
                    : null;                                                                    // delta('…'): a session statistic
                parameter.Value = measured ?? DBNull.Value;
                parameter.Status = measured == null ? OracleParameterStatus.NullFetched : OracleParameterStatus.Success;
            }
            return true;
        }

        /// <summary>The query of the FOR loop, or of the cursor that is opened, that follows the first reading of the clock.</summary>
        private static SqlText StaticStatement(SqlText declarations, SqlText body)
        {
            List<int> words = Significant(body);
            if (words.Count > 3 && body.Text(words[0]).ToUpperInvariant() == "FOR" && body.Text(words[2]).ToUpperInvariant() == "IN" && body.Text(words[3]) == "(")
            {
                return Until(body, words[3] + 1, ")");
            }
            if (words.Count > 2 && body.Text(words[0]).ToUpperInvariant() == "OPEN" && body.Text(words[2]) == ";")
            {
                List<int> declared = Significant(declarations);
                for (int i = 0; i + 3 < declared.Count; i++)
                {
                    if (declarations.Text(declared[i]).ToUpperInvariant() == "CURSOR" && declarations.Text(declared[i + 2]).ToUpperInvariant() == "IS"
                        && string.Equals(declarations.Text(declared[i + 1]), body.Text(words[1]), StringComparison.OrdinalIgnoreCase))
                    {
                        return Until(declarations, declared[i + 3], ";");
                    }
                }
            }
            return null;
        }

        private static List<int> Significant(SqlText sql)
        {
            return Enumerable.Range(0, sql.Count).Where(i => sql.Kind(i) != TokenKind.Space && sql.Kind(i) != TokenKind.Comment).ToList();
        }

        /// <summary>The tokens from <paramref name="start"/> up to the <paramref name="end"/> symbol outside parentheses.</summary>
        private static SqlText Until(SqlText sql, int start, string end)
        {
            var text = new StringBuilder();
            int depth = 0;
            for (int i = start; i < sql.Count; i++)
            {
                string token = sql.Text(i);
                if (sql.Kind(i) == TokenKind.Symbol && depth == 0 && token == end)
                {
                    return new SqlText(text.ToString());
                }
                depth += sql.Kind(i) != TokenKind.Symbol ? 0 : token == "(" ? 1 : token == ")" ? -1 : 0;
                text.Append(token);
            }
            return null;
        }

        /// <summary>Oracle's SQL id of a statement text: the last 64 bits of the MD5 of the text (with its closing NUL) in base 32.</summary>
        private static string SqlId(string statement)
        {
            byte[] hash;
            using (MD5 md5 = MD5.Create())
            {
                hash = md5.ComputeHash(Encoding.UTF8.GetBytes(statement + "\0"));
            }
            ulong value = ((ulong)BitConverter.ToUInt32(hash, 8) << 32) | BitConverter.ToUInt32(hash, 12);
            var id = new char[13];
            for (int i = id.Length - 1; i >= 0; i--, value >>= 5)
            {
                id[i] = "0123456789abcdfghjkmnpqrstuvwxyz"[(int)(value & 31)];
            }
            return new string(id);
        }
    }
}
