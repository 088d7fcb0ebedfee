// Part of the Oracle server stand-in: one logged-on session on a SQLite database. It runs the program's plain SQL with
// :name binds, owner prefixes, the Oracle functions its queries use (NVL, DECODE, SYSDATE, USER), TRUNCATE TABLE,
// ALTER SESSION SET CURRENT_SCHEMA and the parameters in V$PARAMETER, COMMIT / ROLLBACK, EXPLAIN PLAN (also inside BEGIN EXECUTE IMMEDIATE '…'; END;),
// table(dbms_xplan.display(…)) and display_cursor(…), the program's test-run measuring block (MeasuringBlock.cs); other PL/SQL,
// stored procedures and other server features get ORA-03001.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Oracle.ManagedDataAccess.Client;

namespace Oracle.ManagedDataAccess.StandIn
{
    internal sealed class OracleSession : IDisposable
    {
        private static readonly Regex ExecuteImmediate = new Regex(@"^\s*BEGIN\s+EXECUTE\s+IMMEDIATE\s+(.*?)\s*;\s*END\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Truncate = new Regex(@"^\s*TRUNCATE\s+TABLE\s+(.+?)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex SessionParameter = new Regex(@"^\s*ALTER\s+SESSION\s+SET\s+(\w+)\s*=\s*'?([\w$#]+)'?\s*;?\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex CurrentSchema = new Regex(@"^\s*ALTER\s+SESSION\s+SET\s+CURRENT_SCHEMA\s*=\s*(""[^""]+""|[\w$#]+)\s*;?\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex Ddl = new Regex(@"^\s*(CREATE|DROP)\s+(?:UNIQUE\s+)?(TABLE|VIEW|INDEX)\s+(?:IF\s+(?:NOT\s+)?EXISTS\s+)?(?:(""[^""]+""|[\w$#]+)\s*\.\s*)?(""[^""]+""|[\w$#]+)", RegexOptions.IgnoreCase);
        private static readonly Regex Display = new Regex(@"table\s*\(\s*dbms_xplan\s*\.\s*display(_cursor)?\s*\(((?:[^()']|'(?:[^']|'')*')*)\)\s*\)", RegexOptions.IgnoreCase);

        internal OracleSession(SqliteConnection database, string service, string user)
        {
            Database = database;
            Service = service;
            User = user;
            Schema = user;
            RegisterFunctions(database, user);
        }

        internal SqliteConnection Database { get; }

        internal string Service { get; }

        internal string User { get; }

        /// <summary>The schema of ALTER SESSION SET CURRENT_SCHEMA: owner of the objects created without one.</summary>
        internal string Schema { get; private set; }

        internal string ServerVersion
        {
            get
            {
                object banner = Scalar("SELECT BANNER FROM V$VERSION");
                return Regex.Match(banner as string ?? string.Empty, @"\d+(\.\d+)+").Value;
            }
        }

        /// <summary>Registers the Oracle functions that the program's queries use.</summary>
        internal static void RegisterFunctions(SqliteConnection database, string user)
        {
            database.CreateFunction("NVL", (object value, object otherwise) => IsNull(value) ? otherwise : value);
            database.CreateFunction("DECODE", (object[] args) =>
            {
                for (int i = 1; i + 1 < args.Length; i += 2)
                {
                    if (IsNull(args[0]) ? IsNull(args[i]) : !IsNull(args[i]) && SameValue(args[0], args[i]))
                    {
                        return args[i + 1];
                    }
                }
                return args.Length % 2 == 0 ? args[args.Length - 1] : null;
            });
            database.CreateFunction("SYSDATE", () => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), false);
            database.CreateFunction("USER", () => user);
        }

        internal bool CheckPassword(string password)
        {
            return Scalar("SELECT PASSWORD FROM STANDIN_USERS WHERE USERNAME = @p0", User) as string == password;
        }

        internal void Interrupt()
        {
            SQLitePCL.raw.sqlite3_interrupt(Database.Handle);
        }

        public void Dispose()
        {
            Database.Dispose();
        }

        /// <summary>Runs the command's statement: a reader of its rows, or null with the count of rows it changed.</summary>
        internal DbDataReader Execute(OracleCommand command, out int affected)
        {
            if (command.CommandType != System.Data.CommandType.Text)
            {
                throw OracleException.Unsupported("stored procedures (" + command.CommandText + ")");
            }
            return Run(command.CommandText, command, out affected);
        }

        internal DbDataReader Run(string text, OracleCommand command, out int affected)
        {
            affected = 0;
            var sql = new SqlText(text);
            Match match;
            switch (sql.FirstWord)
            {
                case "BEGIN":
                case "DECLARE":
                    match = ExecuteImmediate.Match(text);
                    string statement = match.Success ? SqlText.Concatenation(match.Groups[1].Value) : null;
                    if (statement == null && !MeasuringBlock.Answer(this, text, command))
                    {
                        throw OracleException.Unsupported("PL/SQL blocks");
                    }
                    return statement == null ? null : Run(statement, command, out affected);
                case "EXPLAIN":
                    ExplainPlan.Explain(this, text, command);
                    return null;
                case "TRUNCATE":
                    match = Truncate.Match(text);
                    return Run(match.Success ? "DELETE FROM " + match.Groups[1].Value : text, command, out affected);
                case "ALTER":
                    match = CurrentSchema.Match(text);
                    if (!match.Success)
                    {
                        // other session parameters are kept in V$PARAMETER, for those the seed lists
                        match = SessionParameter.Match(text);
                        if (!match.Success)
                        {
                            throw OracleException.Unsupported("ALTER statements other than ALTER SESSION SET");
                        }
                        Run("UPDATE V$PARAMETER SET VALUE = '" + match.Groups[2].Value.ToUpperInvariant() + "' WHERE NAME = '" + match.Groups[1].Value.ToLowerInvariant() + "'", null, out affected);
                        if (affected == 0)
                        {
                            throw new OracleException(2248, "invalid option for ALTER SESSION");
                        }
                        affected = 0;
                        return null;
                    }
                    string schema = match.Groups[1].Value.StartsWith("\"") ? SqlText.Unquote(match.Groups[1].Value) : match.Groups[1].Value.ToUpperInvariant();
                    if (!Owners().Contains(schema))
                    {
                        throw new OracleException(1435, "user does not exist");
                    }
                    Schema = schema;
                    return null;
                case "COMMIT":
                    command.Connection.Transaction?.Commit();
                    return null;
                case "ROLLBACK":
                    command.Connection.Transaction?.Rollback();
                    return null;
                case "SELECT":
                case "WITH":
                case "INSERT":
                case "UPDATE":
                case "DELETE":
                case "CREATE":
                case "DROP":
                    break;
                default:
                    throw OracleException.Unsupported(sql.FirstWord + " statements");
            }

            match = Display.Match(text);
            if (match.Success)
            {
                ExplainPlan.Display(this, match.Groups[2].Value, match.Groups[1].Success);
                text = text.Substring(0, match.Index) + "temp.STANDIN_XPLAN" + text.Substring(match.Index + match.Length);
                sql = new SqlText(text);
            }
            string package = sql.ServerPackage();
            if (package != null)
            {
                throw OracleException.Unsupported("the server package " + package);
            }

            DbDataReader reader;
            try
            {
                try
                {
                    reader = Prepare(sql, command, true, out _).ExecuteReader();
                }
                catch (SqliteException e) when (e.Message.Contains("no query solution") || e.Message.Contains("no such index"))
                {
                    reader = Prepare(sql, command, false, out _).ExecuteReader(); // an access path that can't be had: Oracle ignores the hint
                }
            }
            catch (SqliteException e)
            {
                throw Error(e);
            }
            RecordOwner(text);
            return reader;
        }

        /// <summary>The SQLite command for a statement, with its binds set from the command's parameters (Oracle binds by position
        /// unless BindByName); without a command (EXPLAIN PLAN) the binds are NULL.</summary>
        internal SqliteCommand Prepare(SqlText sql, OracleCommand command, bool applyHints, out List<TableRef> tables)
        {
            string text = sql.Translate(Owners(), FirstIndexOf, applyHints, out List<string> binds, out tables, out _);
            SqliteCommand prepared = Command(text.Trim().TrimEnd(';'));
            var parameters = command == null ? new List<OracleParameter>() : command.Parameters.Cast<OracleParameter>().ToList();
            bool byName = command != null && (command.BindByName || parameters.Count < binds.Count);
            for (int i = 0; i < binds.Count; i++)
            {
                OracleParameter parameter = command == null ? null : byName
                    ? parameters.FirstOrDefault(p => string.Equals(OracleParameterCollection.Bare(p.ParameterName), binds[i], StringComparison.OrdinalIgnoreCase))
                    : parameters[i];
                if (command != null && parameter == null)
                {
                    throw new OracleException(1008, "not all variables bound");
                }
                prepared.Parameters.AddWithValue("@p" + i, Bindable(parameter?.Value));
            }
            return prepared;
        }

        internal SqliteCommand Command(string text)
        {
            SqliteCommand command = Database.CreateCommand();
            command.CommandText = text;
            command.Transaction = Connection?.SqliteTransaction;
            return command;
        }

        /// <summary>The client's connection of this session (for its transaction).</summary>
        internal OracleConnection Connection { get; set; }

        internal object Scalar(string text, params object[] values)
        {
            using (SqliteCommand scalar = Command(text))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    scalar.Parameters.AddWithValue("@p" + i, Bindable(values[i]));
                }
                object value = scalar.ExecuteScalar();
                return value is DBNull ? null : value;
            }
        }

        /// <summary>The users of the database and SYS / PUBLIC: the owner prefixes that SQLite does not know.</summary>
        internal HashSet<string> Owners()
        {
            var owners = new HashSet<string> { "SYS", "PUBLIC" };
            using (SqliteCommand command = Command("SELECT USERNAME FROM STANDIN_USERS"))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    owners.Add(reader.GetString(0));
                }
            }
            return owners;
        }

        /// <summary>The owner of a table or index as the dictionary keeps it (SYS for the dictionary's own).</summary>
        internal string OwnerOf(string name)
        {
            return Scalar("SELECT OWNER FROM STANDIN_OBJECTS WHERE OBJECT_NAME = UPPER(@p0)", name) as string ?? "SYS";
        }

        private string FirstIndexOf(string table)
        {
            return Scalar("SELECT name FROM sqlite_master WHERE type = 'index' AND tbl_name = @p0 COLLATE NOCASE ORDER BY name", table) as string;
        }

        private void RecordOwner(string text)
        {
            Match ddl = Ddl.Match(text);
            if (!ddl.Success)
            {
                return;
            }
            string owner = ddl.Groups[3].Success ? SqlText.Unquote(ddl.Groups[3].Value).ToUpperInvariant() : Schema;
            string name = SqlText.Unquote(ddl.Groups[4].Value).ToUpperInvariant();
            string sql = ddl.Groups[1].Value.Equals("CREATE", StringComparison.OrdinalIgnoreCase)
                ? "INSERT OR REPLACE INTO STANDIN_OBJECTS (OWNER, OBJECT_NAME, OBJECT_TYPE) VALUES (@p0, @p1, @p2)"
                : "DELETE FROM STANDIN_OBJECTS WHERE @p0 IS NOT NULL AND OBJECT_NAME = @p1 AND OBJECT_TYPE = @p2";
            Scalar(sql, owner, name, ddl.Groups[2].Value.ToUpperInvariant());
        }

        /// <summary>SQLite's error as the ORA- error that Oracle gives in its place.</summary>
        internal static OracleException Error(SqliteException e)
        {
            string message = e.Message.Replace("SQLite Error " + e.SqliteErrorCode + ": ", string.Empty).Trim('\'', ' ', '.');
            if (e.SqliteErrorCode == 9) return new OracleException(1013, "user requested cancel of current operation");
            if (message.Contains("no such table")) return new OracleException(942, "table or view does not exist (" + message + ")");
            if (message.Contains("no such column") || message.Contains("no such function")) return new OracleException(904, "invalid identifier (" + message + ")");
            if (message.Contains("already exists")) return new OracleException(955, "name is already used by an existing object (" + message + ")");
            if (message.Contains("UNIQUE constraint")) return new OracleException(1, "unique constraint violated (" + message + ")");
            if (message.Contains("NOT NULL constraint")) return new OracleException(1400, "cannot insert NULL (" + message + ")");
            if (e.SqliteErrorCode == 5 || e.SqliteErrorCode == 6) return new OracleException(54, "resource busy (" + message + ")");
            return new OracleException(900, "invalid SQL statement (" + message + ")");
        }

        private static object Bindable(object value)
        {
            switch (value)
            {
                case null: return DBNull.Value;
                case DateTime date: return date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                case decimal number: return number == decimal.Truncate(number) && Math.Abs(number) < long.MaxValue ? (object)(long)number : (double)number;
                case bool flag: return flag ? 1L : 0L;
                case Enum item: return Convert.ToInt64(item, CultureInfo.InvariantCulture);
                default: return value;
            }
        }

        private static bool IsNull(object value) => value == null || value is DBNull;

        private static bool SameValue(object a, object b)
        {
            bool numbers = (a is long || a is double) && (b is long || b is double);
            return numbers ? Convert.ToDouble(a, CultureInfo.InvariantCulture) == Convert.ToDouble(b, CultureInfo.InvariantCulture) : Equals(a, b);
        }
    }
}
