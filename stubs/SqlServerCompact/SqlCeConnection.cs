// Stand-in for SQL Server Compact 4.0 (System.Data.SqlServerCe): an ADO.NET provider whose connection and
// command hand the work to Mono.Data.Sqlite, so that the database file its connection string names is SQLite.
namespace System.Data.SqlServerCe
{
    using System.Data.Common;
    using Mono.Data.Sqlite;

    public sealed class SqlCeProviderFactory : DbProviderFactory
    {
        public static readonly SqlCeProviderFactory Instance = new SqlCeProviderFactory();

        public override DbConnection CreateConnection()
        {
            return new SqlCeConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new SqlCeCommand();
        }

        public override DbParameter CreateParameter()
        {
            // The parameters made here are SqliteParameter, not SqlCeParameter, so code that casts
            // to the real parameter type fails.
            return new SqliteParameter();
        }
    }

    public sealed class SqlCeConnection : DbConnection
    {
        internal readonly SqliteConnection Inner = new SqliteConnection();

        public override string ConnectionString
        {
            get { return this.Inner.ConnectionString; }
            set { this.Inner.ConnectionString = value; }
        }

        public override string Database
        {
            get { return this.Inner.Database; }
        }

        public override string DataSource
        {
            get { return this.Inner.DataSource; }
        }

        public override string ServerVersion
        {
            get { return this.Inner.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return this.Inner.State; }
        }

        protected override DbProviderFactory DbProviderFactory
        {
            get { return SqlCeProviderFactory.Instance; }
        }

        public override void ChangeDatabase(string databaseName)
        {
            this.Inner.ChangeDatabase(databaseName);
        }

        public override void Open()
        {
            this.Inner.Open();
            this.OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
        }

        public override void Close()
        {
            ConnectionState state = this.Inner.State;
            this.Inner.Close();
            this.OnStateChange(new StateChangeEventArgs(state, ConnectionState.Closed));
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // An unspecified level becomes Serializable here, while the real provider's default
            // isolation level is ReadCommitted.
            return this.Inner.BeginTransaction(isolationLevel == IsolationLevel.Unspecified ? IsolationLevel.Serializable : isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlCeCommand { Connection = this };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Inner.Dispose();
            }

            base.Dispose(disposing);
        }
    }

    public sealed class SqlCeCommand : DbCommand
    {
        private readonly SqliteCommand inner = new SqliteCommand();
        private SqlCeConnection connection;

        public override string CommandText
        {
            get { return this.inner.CommandText; }
            set { this.inner.CommandText = value; }
        }

        public override int CommandTimeout
        {
            get { return this.inner.CommandTimeout; }
            set { this.inner.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return this.inner.CommandType; }
            set { this.inner.CommandType = value; }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return this.inner.UpdatedRowSource; }
            set { this.inner.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get
            {
                return this.connection;
            }

            set
            {
                this.connection = (SqlCeConnection)value;
                this.inner.Connection = this.connection == null ? null : this.connection.Inner;
            }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return this.inner.Parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return this.inner.Transaction; }
            set { this.inner.Transaction = (SqliteTransaction)value; }
        }

        public override void Cancel()
        {
            this.inner.Cancel();
        }

        public override int ExecuteNonQuery()
        {
            return this.inner.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            return this.inner.ExecuteScalar();
        }

        public override void Prepare()
        {
            this.inner.Prepare();
        }

        protected override DbParameter CreateDbParameter()
        {
            return this.inner.CreateParameter();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return this.inner.ExecuteReader(behavior);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.inner.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
