// Stand-in for ReflectLinq, the LINQ to SQL engine that 003's SQLiteProvider and SQLiteQueryConverter derive
// from. No registry serves it and it is far larger than its callers, so this holds only the types and members
// that 003 calls, with plain bodies: the provider keeps its connection and runs the commands that 003 formats;
// the converter turns constants, string and date members into SQL nodes. Translating a whole query (tables,
// sequence operators) is the engine's own work: the stand-in says so with NotSupportedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using ReflectLinq.SqlClient;

namespace ReflectLinq
{
    public interface IDataServices
    {
        MetaModel Model { get; }
    }

    public interface IProvider : IDisposable
    {
        void Initialize(IDataServices dataServices, object connection);
        void CreateDatabase();
        bool DatabaseExists();
        void DeleteDatabase();
        void ClearConnection();
        IExecuteResult Execute(Expression query);
    }

    public interface ICompiledSubQuery { }

    public interface IObjectReaderFactory
    {
        object Read(DbDataReader reader, SqlProvider.ResultShape shape);
    }

    public static class Error
    {
        public static Exception ArgumentNull(string name) { return new ArgumentNullException(name); }
        public static Exception InvalidConnectionArgument(string name) { return new ArgumentException("The connection argument is not valid.", name); }
        public static Exception CreateDatabaseFailedBecauseSqlCEDatabaseAlreadyExists(string name) { return new InvalidOperationException("The database file already exists: " + name); }
        public static Exception CannotAggregateType(Type type) { return new NotSupportedException("Cannot aggregate the type " + type); }
        public static Exception NonCountAggregateFunctionsAreNotValidOnProjections(SqlNodeType type) { return new NotSupportedException(type + " is not valid on projections"); }
        internal static Exception EngineOnly(string what) { return new NotSupportedException("The ReflectLinq stand-in does not translate " + what + "."); }
    }

    public static class TypeSystem
    {
        public static Type GetElementType(Type seqType)
        {
            Type enumerable = seqType.IsGenericType && seqType.GetGenericTypeDefinition() == typeof(IEnumerable<>) ? seqType
                : seqType.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable == null ? seqType : enumerable.GetGenericArguments()[0];
        }

        public static bool IsSimpleType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(Guid) || type == typeof(byte[]);
        }
    }

    public static class Funcletizer
    {
        // The engine evaluates closures here; the stand-in's queries hold constants already.
        public static Expression Funcletize(Expression expression) { return expression; }
    }
}

namespace ReflectLinq.SqlClient
{
    [Flags]
    public enum ConverterStrategy { Default = 0, SkipWithRowNumber = 1, CanUseOuterApply = 2, CanUseJoinOn = 4, CanOutputFromInsert = 8 }

    public class SqlNodeAnnotations { }

    public class SqlConnectionManager
    {
        public SqlConnectionManager(DbConnection connection) { Connection = connection; }
        public DbConnection Connection { get; }
    }

    public class SqlProvider : IProvider
    {
        public enum ResultShape { Singleton, Sequence }

        public class QueryInfo
        {
            public SqlNode Query;
            public string CommandText;
            public ResultShape ResultShape;
            public Type ResultType;
            public ReadOnlyCollection<SqlParameter> Parameters;
        }

        public class CompiledSubQuery : ICompiledSubQuery
        {
            public QueryInfo QueryInfo;
        }

        class ExecuteResult : IExecuteResult
        {
            public object ReturnValue { get; set; }
            public object GetParameterValue(int parameterIndex) { return null; }
            public void Dispose() { }
        }

        class ReaderFactory : IObjectReaderFactory
        {
            readonly Type type;
            public ReaderFactory(Type type) { this.type = type; }
            public object Read(DbDataReader reader, ResultShape shape)
            {
                var rows = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
                Type target = Nullable.GetUnderlyingType(type) ?? type;
                while (reader.Read())
                    rows.Add(reader.IsDBNull(0) ? null : target == typeof(DateTime) ? DateTime.Parse(reader.GetString(0)) : Convert.ChangeType(reader.GetValue(0), target));
                if (shape == ResultShape.Sequence) return rows;
                return rows.Count > 0 ? rows[0] : null;
            }
        }

        protected SqlConnectionManager conManager;
        protected TypeSystemProvider typeProvider;
        protected Translator translator;
        protected SqlFactory sqlFactory;
        IDataServices services;
        bool disposed;

        public TextWriter Log { get; set; }

        void IProvider.Initialize(IDataServices dataServices, object connection) { Initialize(dataServices, connection); }

        protected void Initialize(IDataServices dataServices, object connection)
        {
            services = dataServices;
            conManager = new SqlConnectionManager((DbConnection)connection);
            typeProvider = new TypeSystemProvider();
            sqlFactory = new SqlFactory();
            translator = new Translator();
        }

        // The engine picks its SQL Server mode from the server's version here; the stand-in has one mode.
        protected void InitializeProviderMode() { CheckDispose(); CheckInitialized(); }

        protected void CheckDispose()
        {
            if (disposed) throw new ObjectDisposedException(GetType().Name);
        }

        protected void CheckInitialized()
        {
            if (services == null) throw new InvalidOperationException("The provider is not initialized.");
        }

        protected virtual QueryInfo[] BuildQuery(Expression query, SqlNodeAnnotations annotations) { throw Error.EngineOnly("queries"); }

        protected QueryInfo[] BuildQuery(ResultShape resultShape, Type resultType, SqlNode node, ReadOnlyCollection<SqlParameter> parentParameters, SqlNodeAnnotations annotations)
        {
            var parameters = new List<SqlParameter>(parentParameters ?? Enumerable.Empty<SqlParameter>());
            var pending = new Stack<SqlNode>();
            pending.Push(node);
            while (pending.Count > 0)
            {
                SqlNode next = pending.Pop();
                if (next is SqlParameter parameter && !parameters.Contains(parameter)) parameters.Add(parameter);
                foreach (SqlNode child in next.Children()) if (child != null) pending.Push(child);
            }
            return new[] { new QueryInfo { Query = node, ResultShape = resultShape, ResultType = resultType, Parameters = parameters.AsReadOnly() } };
        }

        protected ResultShape GetResultShape(Expression query)
        {
            return query.Type != typeof(string) && typeof(IEnumerable).IsAssignableFrom(query.Type) ? ResultShape.Sequence : ResultShape.Singleton;
        }

        protected Type GetResultType(Expression query) { return query.Type; }

        // The stand-in's nodes hold no subqueries.
        public virtual ICompiledSubQuery[] CompileSubQueries(SqlNode query) { return new ICompiledSubQuery[0]; }

        protected IObjectReaderFactory GetReaderFactory(SqlNode node, Type elementType) { return new ReaderFactory(elementType); }

        protected IExecuteResult ExecuteAll(Expression query, QueryInfo[] queryInfos, IObjectReaderFactory factory, object[] userArguments, ICompiledSubQuery[] subQueries)
        {
            DbConnection connection = conManager.Connection;
            bool opened = connection.State != System.Data.ConnectionState.Open;
            if (opened) connection.Open();
            try
            {
                var result = new ExecuteResult();
                foreach (QueryInfo info in queryInfos)
                {
                    if (Log != null) Log.WriteLine(info.CommandText);
                    DbCommand command = connection.CreateCommand();
                    command.CommandText = info.CommandText;
                    foreach (SqlParameter parameter in info.Parameters)
                    {
                        DbParameter p = command.CreateParameter();
                        p.ParameterName = parameter.Name;
                        p.Value = parameter.Value ?? DBNull.Value;
                        command.Parameters.Add(p);
                    }
                    if (factory == null || info != queryInfos[queryInfos.Length - 1])
                        result.ReturnValue = command.ExecuteNonQuery();
                    else
                        using (DbDataReader reader = command.ExecuteReader()) result.ReturnValue = factory.Read(reader, info.ResultShape);
                }
                return result;
            }
            finally
            {
                if (opened) connection.Close();
            }
        }

        void IProvider.CreateDatabase() { throw Error.EngineOnly("SQL Server databases"); }
        bool IProvider.DatabaseExists() { throw Error.EngineOnly("SQL Server databases"); }
        void IProvider.DeleteDatabase() { throw Error.EngineOnly("SQL Server databases"); }
        IExecuteResult IProvider.Execute(Expression query) { throw Error.EngineOnly("queries"); }

        void IProvider.ClearConnection()
        {
            CheckDispose();
            if (conManager != null) conManager.Connection.Close();
        }

        public void Dispose()
        {
            if (conManager != null) conManager.Connection.Dispose();
            disposed = true;
        }
    }
}
