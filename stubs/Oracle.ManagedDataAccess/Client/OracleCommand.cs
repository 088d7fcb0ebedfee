// Stand-in for Oracle.ManagedDataAccess.Client.OracleCommand (Oracle's managed client): hands its SQL to the server
// stand-in (StandIn/OracleSession.cs), which runs it on SQLite.
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleCommand : DbCommand
    {
        private readonly OracleParameterCollection parameters = new OracleParameterCollection();
        private string commandText;

        public OracleCommand()
        {
        }

        public OracleCommand(string cmdText)
        {
            CommandText = cmdText;
        }

        public OracleCommand(string cmdText, OracleConnection conn)
        {
            CommandText = cmdText;
            Connection = conn;
        }

        public override string CommandText
        {
            get { return commandText ?? string.Empty; }
            set { commandText = value; }
        }

        public override int CommandTimeout { get; set; }

        public override CommandType CommandType { get; set; } = CommandType.Text;

        /// <summary>False (as Oracle's default): parameters bind by position.</summary>
        public bool BindByName { get; set; }

        /// <summary>How much of a LONG column is fetched at first; the stand-in reads whole values.</summary>
        public int InitialLONGFetchSize { get; set; }

        public new OracleConnection Connection { get; set; }

        public new OracleTransaction Transaction { get; set; }

        public new OracleParameterCollection Parameters => parameters;

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection
        {
            get { return Connection; }
            set { Connection = (OracleConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection => parameters;

        protected override DbTransaction DbTransaction
        {
            get { return Transaction; }
            set { Transaction = (OracleTransaction)value; }
        }

        /// <summary>Interrupts the statement that runs on the connection (ORA-01013).</summary>
        public override void Cancel()
        {
            Connection?.Session?.Interrupt();
        }

        public override int ExecuteNonQuery()
        {
            int affected;
            DbDataReader reader = Run(out affected);
            if (reader != null)
            {
                reader.Dispose();
                affected = reader.RecordsAffected;
            }
            return affected;
        }

        public override object ExecuteScalar()
        {
            using (OracleDataReader reader = ExecuteReader())
            {
                return reader.Read() && reader.FieldCount > 0 ? reader.GetValue(0) : null;
            }
        }

        public new OracleDataReader ExecuteReader() => ExecuteReader(CommandBehavior.Default);

        public new OracleDataReader ExecuteReader(CommandBehavior behavior)
        {
            int affected;
            DbDataReader reader = Run(out affected);
            return new OracleDataReader(reader, affected, this, behavior);
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter() => new OracleParameter();

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => ExecuteReader(behavior);

        private DbDataReader Run(out int affected)
        {
            if (Connection == null)
            {
                throw new System.InvalidOperationException("Connection property has not been initialized.");
            }
            return Connection.Checked().Execute(this, out affected);
        }
    }
}
