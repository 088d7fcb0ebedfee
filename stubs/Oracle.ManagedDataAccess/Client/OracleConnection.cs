// Stand-in for Oracle.ManagedDataAccess.Client.OracleConnection (Oracle's managed client): a session on the Oracle server
// stand-in, whose database is a SQLite file (see StandIn/OracleServer.cs); no network is used.
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;
using Oracle.ManagedDataAccess.StandIn;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleConnection : DbConnection
    {
        private string connectionString;

        public OracleConnection()
        {
        }

        public OracleConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return connectionString ?? string.Empty; }
            set
            {
                if (Session != null)
                {
                    throw new InvalidOperationException("The connection is open.");
                }
                connectionString = value;
            }
        }

        /// <summary>The client's module name (DBMS_APPLICATION_INFO); kept with the connection.</summary>
        public string ModuleName { get; set; }

        public override string Database => Session == null ? string.Empty : Session.Service;

        public override string DataSource => Session == null ? string.Empty : Session.Service;

        public override string ServerVersion => Checked().ServerVersion;

        public override ConnectionState State => Session == null ? ConnectionState.Closed : ConnectionState.Open;

        internal OracleSession Session { get; private set; }

        internal OracleTransaction Transaction { get; set; }

        /// <summary>Connections are not pooled by the stand-in: nothing to clear.</summary>
        public static void ClearPool(OracleConnection connection)
        {
        }

        public override void Open()
        {
            if (Session != null)
            {
                throw new InvalidOperationException("The connection is already open.");
            }
            Session = OracleServer.Logon(ConnectionString);
            Session.Connection = this;
            OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
        }

        public override void Close()
        {
            if (Session == null)
            {
                return;
            }
            Transaction?.Dispose();
            Session.Dispose();
            Session = null;
            OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
        }

        public new OracleTransaction BeginTransaction() => BeginTransaction(IsolationLevel.ReadCommitted);

        public new OracleTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            if (Transaction != null)
            {
                throw new InvalidOperationException("The connection already has a transaction.");
            }
            Transaction = new OracleTransaction(this, Checked().Database.BeginTransaction());
            return Transaction;
        }

        public new OracleCommand CreateCommand() => new OracleCommand(null, this);

        public override void ChangeDatabase(string databaseName)
        {
            throw OracleException.Unsupported("changing the database of a connection");
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => BeginTransaction(isolationLevel);

        protected override DbCommand CreateDbCommand() => CreateCommand();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }

        internal OracleSession Checked()
        {
            if (Session == null)
            {
                throw new InvalidOperationException("Connection must be open for this operation.");
            }
            return Session;
        }

        internal SqliteTransaction SqliteTransaction => Transaction?.Inner;
    }
}
