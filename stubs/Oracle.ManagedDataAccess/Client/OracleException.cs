// Stand-in for Oracle.ManagedDataAccess.Client.OracleException (Oracle's managed client): an "ORA-nnnnn" error of the server stand-in.
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleException : DbException
    {
        internal OracleException(int number, string message)
            : base(string.Format("ORA-{0:D5}: {1}", number, message))
        {
            Number = number;
        }

        public int Number { get; }

        public override int ErrorCode => Number;

        /// <summary>ORA-03001 for what the stand-in of the server does not do.</summary>
        internal static OracleException Unsupported(string what)
        {
            return new OracleException(3001, "unimplemented feature: the Oracle server stand-in does not support " + what);
        }
    }
}
