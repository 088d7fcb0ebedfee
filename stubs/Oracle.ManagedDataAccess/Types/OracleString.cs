// Stand-in for Oracle.ManagedDataAccess.Types.OracleString (Oracle's managed client): a nullable string value.
namespace Oracle.ManagedDataAccess.Types
{
    public struct OracleString
    {
        internal OracleString(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public bool IsNull => Value == null;

        public override string ToString() => Value ?? string.Empty;
    }
}
