// Part of the Oracle server stand-in: EXPLAIN PLAN [SET STATEMENT_ID = '…'] [INTO table] FOR statement writes the plan
// that SQLite's EXPLAIN QUERY PLAN shows as Oracle plan-table rows (operations, objects, costs from table row counts),
// and table(dbms_xplan.display(table, statement_id)) formats the rows of the plan table (display_cursor those of V$SQL_PLAN).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Oracle.ManagedDataAccess.Client;

namespace Oracle.ManagedDataAccess.StandIn
{
    internal static class ExplainPlan
    {
        private static readonly Regex Statement = new Regex(@"^\s*EXPLAIN\s+PLAN\s+(?:SET\s+STATEMENT_ID\s*=\s*('(?:[^']|'')*')\s+)?(?:INTO\s+(\S+)\s+)?FOR\s+(.+)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Access = new Regex(@"^(SCAN|SEARCH) (\S+)(?: AS (\S+))?(.*)$");

        private sealed class Step
        {
            public string Operation, Options, Owner, Name, Type, Alias;
            public double Cost, Rows;
            public List<Step> Children = new List<Step>();
        }

        private sealed class Line
        {
            public int Id, Parent;
            public string Detail;
        }

        internal static void Explain(OracleSession session, string text, OracleCommand command)
        {
            Match match = Statement.Match(text);
            if (!match.Success)
            {
                throw new OracleException(905, "missing keyword (EXPLAIN PLAN [SET STATEMENT_ID = '…'] [INTO table] FOR statement)");
            }
            var sql = new SqlText(match.Groups[3].Value);
            var lines = new List<Line>();
            List<TableRef> tables;
            try
            {
                try
                {
                    lines = QueryPlan(session, sql, true, out tables);
                }
                catch (SqliteException e) when (e.Message.Contains("no query solution") || e.Message.Contains("no such index"))
                {
                    lines = QueryPlan(session, sql, false, out tables);
                }
            }
            catch (SqliteException e)
            {
                throw OracleSession.Error(e);
            }

            var rowCounts = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
            Step source = Level(session, lines, 0, tables, rowCounts);
            string verb = sql.FirstWord == "WITH" ? "SELECT" : sql.FirstWord;
            var root = new Step { Operation = verb + " STATEMENT", Cost = source?.Cost ?? 0, Rows = source?.Rows ?? 1 };
            if (source != null)
            {
                root.Children.Add(source);
            }

            string target = match.Groups[2].Success ? Bare(match.Groups[2].Value) : "PLAN_TABLE";
            string statementId = match.Groups[1].Success ? SqlText.Unquote(match.Groups[1].Value) : null;
            Write(session, target, statementId, root);
        }

        private static List<Line> QueryPlan(OracleSession session, SqlText sql, bool applyHints, out List<TableRef> tables)
        {
            var lines = new List<Line>();
            using (SqliteCommand plan = session.Prepare(sql, null, applyHints, out tables))
            {
                plan.CommandText = "EXPLAIN QUERY PLAN " + plan.CommandText;
                using (SqliteDataReader reader = plan.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        lines.Add(new Line { Id = reader.GetInt32(0), Parent = reader.GetInt32(1), Detail = reader.GetString(3) });
                    }
                }
            }
            return lines;
        }

        /// <summary>The row source of the plan lines under one parent: table accesses joined by nested loops, other steps beside them, sorts above.</summary>
        private static Step Level(OracleSession session, List<Line> lines, int parent, List<TableRef> tables, Dictionary<string, double> rowCounts)
        {
            Step source = null;
            var others = new List<Step>();
            var sorts = new List<string>();
            foreach (Line line in lines.Where(l => l.Parent == parent))
            {
                if (line.Detail.StartsWith("USE TEMP B-TREE FOR ", StringComparison.Ordinal))
                {
                    string what = line.Detail.Substring(20);
                    sorts.Add(what.Contains("GROUP BY") ? "GROUP BY" : what.Contains("DISTINCT") ? "UNIQUE" : "ORDER BY");
                    continue;
                }
                Match access = Access.Match(line.Detail);
                Step step = access.Success ? TableAccess(session, access, tables, rowCounts) : null;
                if (step == null)
                {
                    step = new Step { Operation = line.Detail.ToUpperInvariant() };
                    Step below = Level(session, lines, line.Id, tables, rowCounts);
                    if (below != null)
                    {
                        step.Children.Add(below);
                        step.Cost = below.Cost;
                        step.Rows = below.Rows;
                    }
                    others.Add(step);
                    continue;
                }
                source = source == null ? step : new Step
                {
                    Operation = "NESTED LOOPS",
                    Cost = source.Cost + source.Rows * step.Cost,
                    Rows = Math.Max(1, source.Rows * step.Rows),
                    Children = { source, step },
                };
            }
            if (others.Count > 0)
            {
                if (source == null && others.Count == 1)
                {
                    source = others[0];
                }
                else
                {
                    var filter = new Step { Operation = source == null ? "VIEW" : "FILTER", Rows = source?.Rows ?? others.Sum(o => o.Rows) };
                    if (source != null)
                    {
                        filter.Children.Add(source);
                    }
                    filter.Children.AddRange(others);
                    filter.Cost = filter.Children.Sum(c => c.Cost);
                    source = filter;
                }
            }
            foreach (string sort in sorts.OrderBy(s => s == "GROUP BY" ? 0 : s == "UNIQUE" ? 1 : 2))
            {
                if (source != null)
                {
                    source = new Step { Operation = "SORT", Options = sort, Rows = source.Rows, Cost = source.Cost + 1 + Math.Ceiling(source.Rows / 100), Children = { source } };
                }
            }
            return source;
        }

        /// <summary>SCAN / SEARCH of a table as Oracle's TABLE ACCESS and INDEX steps; null for what is no table (a subquery, a constant row).</summary>
        private static Step TableAccess(OracleSession session, Match access, List<TableRef> tables, Dictionary<string, double> rowCounts)
        {
            string shown = access.Groups[2].Value;
            string detail = access.Groups[4].Value;
            TableRef table = tables.FirstOrDefault(t => string.Equals(t.Alias, shown, StringComparison.OrdinalIgnoreCase))
                ?? tables.FirstOrDefault(t => string.Equals(t.Name, shown, StringComparison.OrdinalIgnoreCase));
            string name = table?.Name ?? shown;
            if (!rowCounts.TryGetValue(name, out double rows))
            {
                try
                {
                    rows = Convert.ToDouble(session.Scalar("SELECT COUNT(*) FROM \"" + name.Replace("\"", "\"\"") + "\""), CultureInfo.InvariantCulture);
                }
                catch (SqliteException)
                {
                    return null;
                }
                rowCounts[name] = rows;
            }
            string owner = session.OwnerOf(name);
            string alias = (table?.Alias ?? name).ToUpperInvariant() + "@SEL$1";
            bool search = access.Groups[1].Value == "SEARCH";
            Match index = Regex.Match(detail, @"USING (COVERING )?INDEX (\S+)");
            var tableStep = new Step { Operation = "TABLE ACCESS", Owner = owner, Name = name.ToUpperInvariant(), Type = "TABLE", Alias = alias };
            if (detail.Contains("PRIMARY KEY") && search)
            {
                tableStep.Options = "BY USER ROWID";
                tableStep.Rows = detail.Contains("=?") ? 1 : Math.Max(1, Math.Ceiling(rows / 10));
                tableStep.Cost = 1 + tableStep.Rows;
                return tableStep;
            }
            if (!index.Success)
            {
                tableStep.Options = "FULL";
                tableStep.Rows = rows;
                tableStep.Cost = 2 + Math.Ceiling(rows / 20);
                return tableStep;
            }
            var indexStep = new Step
            {
                Operation = "INDEX",
                Options = search ? "RANGE SCAN" : "FULL SCAN",
                Owner = owner,
                Name = index.Groups[2].Value.ToUpperInvariant(),
                Type = "INDEX",
                Rows = search ? Math.Max(1, Math.Ceiling(rows / 10)) : rows,
                Cost = search ? 1 + Math.Ceiling(Math.Log10(rows + 1)) : 1 + Math.Ceiling(rows / 50),
            };
            if (index.Groups[1].Success)
            {
                indexStep.Alias = alias;
                return indexStep;
            }
            tableStep.Options = "BY INDEX ROWID";
            tableStep.Rows = indexStep.Rows;
            tableStep.Cost = indexStep.Cost + indexStep.Rows;
            tableStep.Children.Add(indexStep);
            return tableStep;
        }

        private static void Write(OracleSession session, string target, string statementId, Step root)
        {
            var columns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            using (SqliteCommand info = session.Command("SELECT name FROM pragma_table_info(@p0)"))
            {
                info.Parameters.AddWithValue("@p0", target);
                using (SqliteDataReader reader = info.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        columns.Add(reader.GetString(0));
                    }
                }
            }
            if (columns.Count == 0)
            {
                throw new OracleException(942, "table or view does not exist (" + target + ")");
            }
            object planId = columns.Contains("PLAN_ID") ? session.Scalar("SELECT IFNULL(MAX(PLAN_ID), 0) + 1 FROM \"" + target + "\"") : null;
            string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            int id = 0;
            void Insert(Step step, int parent, int depth, int position)
            {
                int own = id++;
                var row = new Dictionary<string, object>
                {
                    ["STATEMENT_ID"] = statementId, ["PLAN_ID"] = planId, ["TIMESTAMP"] = now, ["OPERATION"] = step.Operation,
                    ["OPTIONS"] = step.Options, ["OBJECT_OWNER"] = step.Owner, ["OBJECT_NAME"] = step.Name, ["OBJECT_ALIAS"] = step.Alias,
                    ["OBJECT_TYPE"] = step.Type, ["OPTIMIZER"] = own == 0 ? "ALL_ROWS" : null, ["ID"] = own, ["PARENT_ID"] = own == 0 ? (object)null : parent,
                    ["DEPTH"] = depth, ["POSITION"] = own == 0 ? (long)step.Cost : position, ["COST"] = (long)step.Cost,
                    ["CARDINALITY"] = (long)step.Rows, ["IO_COST"] = (long)step.Cost, ["QBLOCK_NAME"] = step.Name == null ? null : "SEL$1",
                };
                var names = row.Keys.Where(columns.Contains).ToList();
                using (SqliteCommand insert = session.Command(string.Format("INSERT INTO \"{0}\" ({1}) VALUES ({2})", target,
                    string.Join(", ", names), string.Join(", ", names.Select((n, i) => "@p" + i)))))
                {
                    for (int i = 0; i < names.Count; i++)
                    {
                        insert.Parameters.AddWithValue("@p" + i, row[names[i]] ?? DBNull.Value);
                    }
                    insert.ExecuteNonQuery();
                }
                for (int i = 0; i < step.Children.Count; i++)
                {
                    Insert(step.Children[i], own, depth + 1, i + 1);
                }
            }
            Insert(root, 0, 0, 1);
        }

        /// <summary>Fills temp.STANDIN_XPLAN (column PLAN_TABLE_OUTPUT) with the formatted plan that dbms_xplan.display(arguments) shows,
        /// or display_cursor(sql_id) from the plans of the measured statements (MeasuringBlock.cs).</summary>
        internal static void Display(OracleSession session, string arguments, bool cursor)
        {
            var values = new SqlText(arguments);
            var args = new List<string>();
            for (int i = 0; i < values.Count; i++)
            {
                if (values.Kind(i) == TokenKind.String)
                {
                    args.Add(SqlText.Unquote(values.Text(i)));
                }
                else if (values.Kind(i) == TokenKind.Word || values.Kind(i) == TokenKind.Bind)
                {
                    args.Add(null); // NULL, or a bind: the defaults
                }
            }
            string table = cursor ? "STANDIN_SQL_PLAN" : Bare(args.ElementAtOrDefault(0) ?? "PLAN_TABLE");
            string statementId = args.ElementAtOrDefault(cursor ? 0 : 1);
            var output = new List<string>();
            var rows = new List<object[]>();
            try
            {
                string quoted = "\"" + table.Replace("\"", "\"\"") + "\"";
                if (statementId == null)
                {
                    statementId = session.Scalar("SELECT STATEMENT_ID FROM " + quoted + " ORDER BY rowid DESC LIMIT 1") as string;
                }
                using (SqliteCommand select = session.Command("SELECT ID, DEPTH, OPERATION, OPTIONS, OBJECT_NAME, CARDINALITY, COST FROM " + quoted
                    + " WHERE STATEMENT_ID IS @p0 AND PLAN_ID = (SELECT MAX(PLAN_ID) FROM " + quoted + " WHERE STATEMENT_ID IS @p0) ORDER BY ID"))
                {
                    select.Parameters.AddWithValue("@p0", (object)statementId ?? DBNull.Value);
                    using (SqliteDataReader reader = select.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var row = new object[7];
                            reader.GetValues(row);
                            rows.Add(row);
                        }
                    }
                }
            }
            catch (SqliteException e)
            {
                throw OracleSession.Error(e);
            }
            if (rows.Count == 0)
            {
                output.Add("Error: cannot fetch last explain plan from " + table.ToUpperInvariant());
            }
            else
            {
                var cells = rows.Select(r => new[]
                {
                    Convert.ToString(r[0], CultureInfo.InvariantCulture),
                    new string(' ', Convert.ToInt32(r[1] is DBNull ? 0 : r[1], CultureInfo.InvariantCulture)) + r[2] + (r[3] is DBNull ? string.Empty : " " + r[3]),
                    Convert.ToString(r[4], CultureInfo.InvariantCulture),
                    Convert.ToString(r[5], CultureInfo.InvariantCulture),
                    Convert.ToString(r[6], CultureInfo.InvariantCulture),
                }).ToList();
                string[] heads = { "Id", "Operation", "Name", "Rows", "Cost" };
                int[] widths = heads.Select((h, i) => Math.Max(h.Length, cells.Max(c => c[i].Length))).ToArray();
                string Format(string[] cell) => "|" + string.Concat(cell.Select((c, i) => " " + (i == 1 || i == 2 ? c.PadRight(widths[i]) : c.PadLeft(widths[i])) + " |"));
                string rule = new string('-', Format(heads).Length);
                uint hash = 2166136261;
                foreach (char c in string.Join("|", cells.Select(c => c[1] + c[2])))
                {
                    hash = (hash ^ c) * 16777619;
                }
                output.Add("Plan hash value: " + hash.ToString(CultureInfo.InvariantCulture));
                output.Add(string.Empty);
                output.Add(rule);
                output.Add(Format(heads));
                output.Add(rule);
                output.AddRange(cells.Select(Format));
                output.Add(rule);
            }
            using (SqliteCommand fill = session.Command("CREATE TEMP TABLE IF NOT EXISTS STANDIN_XPLAN (PLAN_TABLE_OUTPUT VARCHAR2(512)); DELETE FROM temp.STANDIN_XPLAN;"))
            {
                fill.ExecuteNonQuery();
            }
            foreach (string line in output)
            {
                using (SqliteCommand insert = session.Command("INSERT INTO temp.STANDIN_XPLAN VALUES (@p0)"))
                {
                    insert.Parameters.AddWithValue("@p0", line);
                    insert.ExecuteNonQuery();
                }
            }
        }

        /// <summary>A table name without its owner prefix or quotes.</summary>
        private static string Bare(string name)
        {
            name = name.Trim();
            return SqlText.Unquote(name.Substring(name.LastIndexOf('.') + 1)).ToUpperInvariant();
        }
    }
}
