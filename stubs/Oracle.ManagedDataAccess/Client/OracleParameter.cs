// Stand-in for Oracle.ManagedDataAccess.Client.OracleParameter, OracleDbType and OracleParameterStatus (Oracle's managed client).
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public enum OracleDbType
    {
        Int32 = 112,
        Int64 = 113,
        RefCursor = 121,
        Varchar2 = 126,
    }

    public enum OracleParameterStatus
    {
        Success = 0,
        NullFetched = 1,
    }

    public sealed class OracleParameter : DbParameter
    {
        private string name = string.Empty;
        private string sourceColumn = string.Empty;

        public OracleParameter()
        {
        }

        public OracleParameter(string parameterName, object obj)
        {
            ParameterName = parameterName;
            Value = obj;
        }

        public OracleParameter(string parameterName, OracleDbType oraType, ParameterDirection direction)
        {
            ParameterName = parameterName;
            OracleDbType = oraType;
            Direction = direction;
        }

        public OracleParameter(string parameterName, OracleDbType oraType, object obj, ParameterDirection direction)
            : this(parameterName, oraType, direction)
        {
            Value = obj;
        }

        public OracleParameter(string parameterName, OracleDbType oraType, int size, object obj, ParameterDirection direction)
            : this(parameterName, oraType, obj, direction)
        {
            Size = size;
        }

        public OracleParameter(string parameterName, OracleDbType oraType, int size, ParameterDirection direction, bool isNullable,
            byte precision, byte scale, string srcColumn, DataRowVersion srcVersion, object obj)
            : this(parameterName, oraType, size, obj, direction)
        {
            IsNullable = isNullable;
            Precision = precision;
            Scale = scale;
            SourceColumn = srcColumn;
            SourceVersion = srcVersion;
        }

        public OracleDbType OracleDbType { get; set; } = OracleDbType.Varchar2;

        /// <summary>Set when the statement ran: NullFetched for an output that stayed NULL.</summary>
        public OracleParameterStatus Status { get; set; }

        public override DbType DbType
        {
            get { return OracleDbType == OracleDbType.Int64 ? DbType.Int64 : OracleDbType == OracleDbType.Int32 ? DbType.Int32 : DbType.String; }
            set { OracleDbType = value == DbType.Int64 ? OracleDbType.Int64 : value == DbType.Int32 ? OracleDbType.Int32 : OracleDbType.Varchar2; }
        }

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;

        public override bool IsNullable { get; set; }

        public override string ParameterName
        {
            get { return name; }
            set { name = value ?? string.Empty; }
        }

        public override int Size { get; set; }

        public override string SourceColumn
        {
            get { return sourceColumn; }
            set { sourceColumn = value ?? string.Empty; }
        }

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;

        public override object Value { get; set; }

        public override void ResetDbType()
        {
            OracleDbType = OracleDbType.Varchar2;
        }
    }
}
