// Stand-in for Oracle.ManagedDataAccess.Client.OracleTransaction (Oracle's managed client): a local transaction on the SQLite database.
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleTransaction : DbTransaction
    {
        private readonly OracleConnection connection;

        internal OracleTransaction(OracleConnection connection, SqliteTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        internal SqliteTransaction Inner { get; private set; }

        public new OracleConnection Connection => Inner == null ? null : connection;

        protected override DbConnection DbConnection => Connection;

        public override IsolationLevel IsolationLevel => IsolationLevel.ReadCommitted;

        public override void Commit()
        {
            Inner.Commit();
            End();
        }

        public override void Rollback()
        {
            Inner.Rollback();
            End();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Inner != null)
            {
                Inner.Dispose();
                End();
            }
            base.Dispose(disposing);
        }

        private void End()
        {
            Inner = null;
            if (connection.Transaction == this)
            {
                connection.Transaction = null;
            }
        }
    }
}
