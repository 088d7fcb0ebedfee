// Stand-in for Oracle.ManagedDataAccess.Types.OracleClob (Oracle's managed client): a CLOB value read by the stand-in client.
namespace Oracle.ManagedDataAccess.Types
{
    public sealed class OracleClob
    {
        internal OracleClob(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public bool IsNull => Value == null;
    }
}
