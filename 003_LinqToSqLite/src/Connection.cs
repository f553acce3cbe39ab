/*
 * Wraps a SQLiteConnection behind the ADO.NET DbConnection base class and forwards opening,
 * closing, transactions and connection properties to it. Commands created through it are
 * LinqToSqLite.Command objects bound to that same wrapped connection.
 */
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
namespace LinqToSqLite {
    class Connection : DbConnection {
        private SQLiteConnection source;
        /// <summary>
        /// Shares an existing connection, so the caller's object and this wrapper act on the same
        /// SQLite connection state.
        /// </summary>
        internal Connection(SQLiteConnection source) {
            this.source = source;
        }
        /// <summary>
        /// Creates a new connection from the string; it stays closed until Open is called.
        /// </summary>
        internal Connection(string connectionString) {
            this.source = new SQLiteConnection(connectionString);
        }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) {
            return this.source.BeginTransaction(isolationLevel);
        }
        public override void Close() {
            this.source.Close();
        }
        public override void ChangeDatabase(string databaseName) {
            this.source.ChangeDatabase(databaseName);
        }
        public override void Open() {
            this.source.Open();
        }
        public override string ConnectionString {
            get { return this.source.ConnectionString; }
            set { this.source.ConnectionString = value; }
        }
        public override string Database {
            get { return this.source.Database; }
        }
        public override ConnectionState State {
            get { return this.source.State; }
        }
        public override string DataSource {
            get { return this.source.DataSource; }
        }
        public override string ServerVersion {
            get { return this.source.ServerVersion; }
        }
        /// <summary>
        /// Exposes the wrapped connection for callers that need SQLite-specific members.
        /// </summary>
        public SQLiteConnection Source {
            get { return this.source; }
        }
        protected override DbCommand CreateDbCommand() {
            return new LinqToSqLite.Command(this.source);
        }
        /// <summary>
        /// Two wrappers are equal when they hold the same source, and a wrapper also equals the
        /// bare connection it wraps.
        /// </summary>
        public override bool Equals(object obj) {
            LinqToSqLite.Connection dbConnection = obj as LinqToSqLite.Connection;
            if (dbConnection != null) {
                return this.source == dbConnection.source;
            }
            DbConnection dbConnection2 = obj as DbConnection;
            if (dbConnection2 != null) {
                return this.source == dbConnection2;
            }
            return base.Equals(obj);
        }
    }
}
