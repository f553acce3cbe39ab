using System.Data;
using System.Data.Common;
using System.Data.SQLite;
namespace LinqToSqLite {
    // The command that Connection.CreateDbCommand hands to the LINQ provider: an SQLiteCommand on the wrapped connection.
    class Command : DbCommand {
        private SQLiteCommand source;
        internal Command(SQLiteConnection connection) {
            this.source = connection.CreateCommand();
        }
        public override string CommandText {
            get { return this.source.CommandText; }
            set { this.source.CommandText = value; }
        }
        public override int CommandTimeout {
            get { return this.source.CommandTimeout; }
            set { this.source.CommandTimeout = value; }
        }
        public override CommandType CommandType {
            get { return this.source.CommandType; }
            set { this.source.CommandType = value; }
        }
        public override bool DesignTimeVisible {
            get { return this.source.DesignTimeVisible; }
            set { this.source.DesignTimeVisible = value; }
        }
        public override UpdateRowSource UpdatedRowSource {
            get { return this.source.UpdatedRowSource; }
            set { this.source.UpdatedRowSource = value; }
        }
        protected override DbConnection DbConnection {
            get { return this.source.Connection; }
            set { this.source.Connection = value is LinqToSqLite.Connection wrapper ? wrapper.Source : (SQLiteConnection)value; }
        }
        protected override DbParameterCollection DbParameterCollection {
            get { return this.source.Parameters; }
        }
        protected override DbTransaction DbTransaction {
            get { return this.source.Transaction; }
            set { this.source.Transaction = (SQLiteTransaction)value; }
        }
        public override void Cancel() {
            this.source.Cancel();
        }
        public override void Prepare() {
            this.source.Prepare();
        }
        protected override DbParameter CreateDbParameter() {
            return this.source.CreateParameter();
        }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) {
            return this.source.ExecuteReader(behavior);
        }
        public override int ExecuteNonQuery() {
            return this.source.ExecuteNonQuery();
        }
        public override object ExecuteScalar() {
            return this.source.ExecuteScalar();
        }
    }
}
