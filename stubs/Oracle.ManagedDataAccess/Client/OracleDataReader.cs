// Stand-in for Oracle.ManagedDataAccess.Client.OracleDataReader (Oracle's managed client): reads the rows of a statement
// run by the server stand-in, giving numbers as decimal and dates as DateTime, as Oracle's NUMBER and DATE columns.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Oracle.ManagedDataAccess.StandIn;
using Oracle.ManagedDataAccess.Types;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleDataReader : DbDataReader
    {
        private static readonly Regex DateText = new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$");
        private readonly DbDataReader inner;
        private readonly int affected;
        private readonly OracleCommand command;
        private readonly string commandText;
        private readonly CommandBehavior behavior;
        private bool closed;

        internal OracleDataReader(DbDataReader inner, int affected, OracleCommand command, CommandBehavior behavior)
        {
            this.inner = inner;
            this.affected = affected;
            this.command = command;
            this.commandText = command.CommandText;
            this.behavior = behavior;
        }

        public override int Depth => 0;

        public override int FieldCount => inner == null ? 0 : inner.FieldCount;

        public override bool HasRows => inner != null && inner.HasRows;

        public override bool IsClosed => closed;

        public override int RecordsAffected => inner == null ? affected : inner.RecordsAffected;

        public override object this[int ordinal] => GetValue(ordinal);

        public override object this[string name] => GetValue(GetOrdinal(name));

        public override bool Read()
        {
            try
            {
                return inner != null && inner.Read();
            }
            catch (SqliteException e)
            {
                throw OracleSession.Error(e);
            }
        }

        public override bool NextResult() => inner != null && inner.NextResult();

        public override void Close()
        {
            if (closed)
            {
                return;
            }
            closed = true;
            inner?.Dispose();
            if ((behavior & CommandBehavior.CloseConnection) != 0)
            {
                command.Connection?.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }

        /// <summary>Oracle names unquoted columns in capitals.</summary>
        public override string GetName(int ordinal)
        {
            string name = inner.GetName(ordinal);
            if (name.EndsWith("()", StringComparison.Ordinal))
            {
                name = name.Substring(0, name.Length - 2);
            }
            return commandText.IndexOf("\"" + name + "\"", StringComparison.Ordinal) >= 0 ? name : name.ToUpperInvariant();
        }

        public override int GetOrdinal(string name)
        {
            for (int i = 0; i < FieldCount; i++)
            {
                if (string.Equals(GetName(i), name, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            throw new IndexOutOfRangeException("Column '" + name + "' not found.");
        }

        public override string GetDataTypeName(int ordinal) => inner.GetDataTypeName(ordinal);

        public override Type GetFieldType(int ordinal)
        {
            string declared = Declared(ordinal);
            if (declared.Contains("DATE") || declared.Contains("TIMESTAMP"))
            {
                return typeof(DateTime);
            }
            if (declared.Contains("CHAR") || declared.Contains("CLOB") || declared.Contains("LONG"))
            {
                return typeof(string);
            }
            if (declared.Contains("NUM") || declared.Contains("INT") || declared.Contains("DEC") || declared.Contains("FLOAT"))
            {
                return typeof(decimal);
            }
            Type type = inner.GetFieldType(ordinal);
            return type == typeof(long) || type == typeof(double) ? typeof(decimal) : type;
        }

        /// <summary>The column's declared type; SQLite's storage class names (of expressions) count as none.</summary>
        private string Declared(int ordinal)
        {
            string name = (inner.GetDataTypeName(ordinal) ?? string.Empty).ToUpperInvariant();
            return name == "TEXT" || name == "REAL" || name == "BLOB" || name == "INTEGER" ? string.Empty : name;
        }

        public override bool IsDBNull(int ordinal) => inner.IsDBNull(ordinal);

        public override object GetValue(int ordinal)
        {
            object value = inner.GetValue(ordinal);
            if (value is long || value is double)
            {
                return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            }
            string declared = Declared(ordinal);
            if (value is string text && (declared.Length == 0 || declared.Contains("DATE") || declared.Contains("TIMESTAMP")) && DateText.IsMatch(text))
            {
                return DateTime.ParseExact(text, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            return value;
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
            {
                values[i] = GetValue(i);
            }
            return count;
        }

        public override bool GetBoolean(int ordinal) => Convert.ToBoolean(GetValue(ordinal), CultureInfo.InvariantCulture);

        public override byte GetByte(int ordinal) => Convert.ToByte(GetValue(ordinal), CultureInfo.InvariantCulture);

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) =>
            inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);

        public override char GetChar(int ordinal) => GetString(ordinal)[0];

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) =>
            inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);

        public override DateTime GetDateTime(int ordinal) => Convert.ToDateTime(GetValue(ordinal), CultureInfo.InvariantCulture);

        public TimeSpan GetTimeSpan(int ordinal)
        {
            object value = GetValue(ordinal);
            return value is string text ? TimeSpan.Parse(text, CultureInfo.InvariantCulture) : TimeSpan.FromDays(Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        public override decimal GetDecimal(int ordinal) => Convert.ToDecimal(GetValue(ordinal), CultureInfo.InvariantCulture);

        public override double GetDouble(int ordinal) => Convert.ToDouble(GetValue(ordinal), CultureInfo.InvariantCulture);

        public override float GetFloat(int ordinal) => Convert.ToSingle(GetValue(ordinal), CultureInfo.InvariantCulture);

        public override Guid GetGuid(int ordinal) => inner.GetGuid(ordinal);

        public override short GetInt16(int ordinal) => Convert.ToInt16(GetValue(ordinal), CultureInfo.InvariantCulture);

        public override int GetInt32(int ordinal) => Convert.ToInt32(GetValue(ordinal), CultureInfo.InvariantCulture);

        public override long GetInt64(int ordinal) => Convert.ToInt64(GetValue(ordinal), CultureInfo.InvariantCulture);

        public override string GetString(int ordinal) => inner.GetString(ordinal);

        public OracleClob GetOracleClob(int ordinal) => new OracleClob(IsDBNull(ordinal) ? null : GetString(ordinal));

        public OracleString GetOracleString(int ordinal) => new OracleString(IsDBNull(ordinal) ? null : GetString(ordinal));

        public override IEnumerator GetEnumerator() => new DbEnumerator(this, (behavior & CommandBehavior.CloseConnection) != 0);
    }
}
