using System;
using System.IO;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.Linq.Provider;
using ReflectLinq;
using ReflectLinq.SqlClient;

namespace LinqToSqLite
{
    /// <summary>
    /// Adapts the base SqlProvider to SQLite. Initialize must run before any other member, because
    /// it sets the services and the database file name that the schema and query members rely on.
    /// </summary>
    public class SQLiteProvider : SqlProvider, IProvider, IDisposable
    {
        /// <summary>
        /// The Data Source taken from the connection string. CreateDatabase, DatabaseExists and
        /// DeleteDatabase use it directly as a file path.
        /// </summary>
        string dbName;
        IDataServices services;
        /// <summary>
        /// Set once the file has been deleted, so that later DeleteDatabase calls do nothing.
        /// </summary>
        bool deleted;
        void IProvider.CreateDatabase()
        {
            // An existing file is treated as an error rather than reused or overwritten.
            if (File.Exists(dbName))
            {
                throw Error.CreateDatabaseFailedBecauseSqlCEDatabaseAlreadyExists(dbName);
            }
            SQLiteConnection.CreateFile(dbName);
            SQLiteConnection connection = new SQLiteConnection(GetConnectionString(dbName));
            connection.Open();
            // All CREATE TABLE commands run in one transaction, so a failure rolls back every
            // table created so far before the exception is rethrown.
            var transaction = connection.BeginTransaction();
            try
            {
                MetaModel model = this.services.Model;
                foreach (MetaTable table in model.GetTables())
                {
                    string createTableString = SQLiteSqlBuilder.GetCreateTableCommand(table);
                    // Tables for which the builder returns null or an empty string get no command.
                    if (!string.IsNullOrEmpty(createTableString))
                        Execute(connection, transaction, createTableString);
                }
                transaction.Commit();
            }
            catch
            {
                transaction.Rollback();
                throw;
            }
            finally
            {
                // Runs on both success and failure, so the connection opened here is never left
                // open.
                connection.Close();
            }
        }

        bool IProvider.DatabaseExists()
        {
            // Existence is judged only by the presence of the file, not by its contents or schema.
            return File.Exists(dbName);
        }

        void IProvider.DeleteDatabase()
        {
            if (!deleted)
            {
                // remove all connections in the pool that could prevent us from deleting database file
                ((IProvider)this).ClearConnection();
                File.Delete(dbName);
                deleted = true;
            }
        }

        /// <summary>
        /// Accepts either an SQLiteConnection or a string holding a file path or a full connection
        /// string. Any other type, or null, throws.
        /// </summary>
        void IProvider.Initialize(IDataServices dataServices, object connection)
        {
            if (dataServices == null)
            {
                throw Error.ArgumentNull("dataServices");
            }
            SQLiteConnection con = connection as SQLiteConnection;
            if (con == null)
            {
                string file = connection as string;
                if (file == null)
                {
                    throw Error.InvalidConnectionArgument("connection");
                }
                string connectionString = GetConnectionString(file);
                con = new SQLiteConnection(connectionString);
            }
            this.services = dataServices;
            // Reading the file name back from the connection string means a caller-supplied
            // connection also yields a usable file path.
            this.dbName = GetDatabaseName(con.ConnectionString);
            base.Initialize(dataServices, new Connection(con));
        }

        IExecuteResult IProvider.Execute(Expression query)
        {
            this.InitializeProviderMode();
            SqlNodeAnnotations annotations = new SqlNodeAnnotations();
            SqlProvider.QueryInfo[] queryInfos = this.BuildQuery(query, annotations);
            // Only the last query is patched below, and its result shape decides which reader
            // factory is built.
            SqlProvider.QueryInfo queryInfo = queryInfos[queryInfos.Length - 1];
            // SQLite does not append "identity select" to insert commands
            // Instead we need to patch the resulting query to provide rowid using the "last_insert_rowid" function
            if (query is MethodCallExpression)
            {
                string queryType = ((MethodCallExpression)query).Method.Name;
                // For an Insert built as a block, the first statement is taken to be the
                // SqlInsert. Its identity select is replaced by a last_insert_rowid query, so for
                // a table named Orders the text becomes "Select last_insert_rowid() From
                // [Orders]".
                if (queryType == "Insert" && queryInfo.Query is SqlBlock)
                {
                    SqlStatement insertedQuery = ((SqlBlock)queryInfo.Query).Statements[0];
                    queryInfo.CommandText = queryInfo.CommandText.Replace("SELECT @@IDENTITY AS [value]", "Select last_insert_rowid() From [" + ((SqlInsert)insertedQuery).Table.Name + "]");
                }
            }
            IObjectReaderFactory factory = null;
            ICompiledSubQuery[] subQueries = null;
            // A Singleton reads the result type itself. A Sequence reads its element type, so
            // IEnumerable<Customer> gives Customer. Any other shape leaves the factory and
            // subqueries null.
            if (queryInfo.ResultShape == SqlProvider.ResultShape.Singleton)
            {
                subQueries = this.CompileSubQueries(queryInfo.Query);
                factory = this.GetReaderFactory(queryInfo.Query, queryInfo.ResultType);
            }
            else if (queryInfo.ResultShape == SqlProvider.ResultShape.Sequence)
            {
                subQueries = this.CompileSubQueries(queryInfo.Query);
                factory = this.GetReaderFactory(queryInfo.Query, TypeSystem.GetElementType(queryInfo.ResultType));
            }
            return this.ExecuteAll(query, queryInfos, factory, null, subQueries);
        }

        protected override SqlProvider.QueryInfo[] BuildQuery(Expression query, SqlNodeAnnotations annotations)
        {
            CheckDispose();
            // Parts of the expression that do not depend on query data are evaluated to constants
            // before conversion.
            query = Funcletizer.Funcletize(query);
            SQLiteQueryConverter converter = new SQLiteQueryConverter(services, typeProvider, translator, sqlFactory);
            // These flags tell the converter which SQL constructs it may generate.
            converter.ConverterStrategy = ConverterStrategy.SkipWithRowNumber | ConverterStrategy.CanUseOuterApply | ConverterStrategy.CanUseJoinOn | ConverterStrategy.CanOutputFromInsert;
            SqlNode rootNode = converter.ConvertOuter(query);
            var queries = base.BuildQuery(this.GetResultShape(query), this.GetResultType(query), rootNode, (ReadOnlyCollection<SqlParameter>)null, annotations);
            // The command text produced by the base class is replaced with SQLiteFormatter output
            // for every query, including the last one patched in Execute.
            SQLiteFormatter formatter = new SQLiteFormatter();
            for (int i = 0; i < queries.Length; i++)
                queries[i].CommandText = formatter.Format(queries[i].Query);

            return queries;
        }

        public override ICompiledSubQuery[] CompileSubQueries(SqlNode query)
        {

            // Subqueries get the same reformatting as the main query. The cast assumes the base
            // returns CompiledSubQuery instances.
            ICompiledSubQuery[] queries = base.CompileSubQueries(query);
            SQLiteFormatter formatter = new SQLiteFormatter();
            for (int i = 0; i < queries.Length; i++)
            {
                var subquery = (SqlProvider.CompiledSubQuery)queries[i];
                subquery.QueryInfo.CommandText = formatter.Format(subquery.QueryInfo.Query);
            }
            return queries;
        }

        void Execute(IDbConnection connection, IDbTransaction transaction, string commandText)
        {
            // When a log is set, each command is written to it followed by a blank line.
            if (this.Log != null)
            {
                this.Log.WriteLine(commandText);
                this.Log.WriteLine();
            }
            using (IDbCommand command = connection.CreateCommand())
            {
                // Binding the transaction makes each command part of the caller's rollback scope.
                command.Transaction = transaction;
                command.CommandText = commandText;
                command.ExecuteNonQuery();
            }
        }

        static string GetDatabaseName(string connectionString)
        {
            SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder(connectionString);
            return builder.DataSource;
        }

        static string GetConnectionString(string fileOrConnectionString)
        {
            // Any '=' marks the input as a connection string. "Data Source=a.db" is returned
            // unchanged, while "test.db" is wrapped as "Data Source=test.db". A file name
            // containing '=' is therefore passed through as if it were a connection string.
            if (fileOrConnectionString.IndexOf('=') >= 0)
            {
                // this is a connection string
                return fileOrConnectionString;
            }
            SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder()
            {
                DataSource = fileOrConnectionString
            };
            return builder.ConnectionString;
        }

        public DbConnection Connection
        {
            // Checks for disposal and initialization, then unwraps the Connection created in
            // Initialize to return the SQLite connection underneath.
            get { CheckDispose(); CheckInitialized(); return ((Connection)conManager.Connection).Source; }
        }
    }

}
