// Stand-in for ReflectLinq's SQL tree (see ReflectLinq.cs): the node types that 003 builds and reads, each
// with the constructor and members that 003 calls, and Children() so that the provider finds the parameters.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Linq.Mapping;

namespace ReflectLinq.SqlClient
{
    public enum SqlNodeType { Add, Sub, Count, LongCount, Sum, Min, Max, Avg, ScalarSubSelect, Element, Select, Alias, AliasRef, Column, ColumnRef, FunctionCall, Parameter, Simple, Block, Insert, Table, Row }

    public enum SqlOrderingType { Default, Never, Blocked, Always }

    public class ProviderType
    {
        public ProviderType(Type type) { CanBeColumn = TypeSystem.IsSimpleType(type); }
        public bool IsRuntimeOnlyType { get { return !CanBeColumn; } }
        public bool CanBeColumn { get; }
    }

    public class TypeSystemProvider
    {
        public ProviderType From(Type type) { return new ProviderType(type); }
    }

    public class Translator { }

    public class SqlFactory
    {
        public SqlSubSelect SubSelect(SqlNodeType nodeType, SqlSelect select) { return SubSelect(nodeType, select, select.Selection.ClrType); }
        public SqlSubSelect SubSelect(SqlNodeType nodeType, SqlSelect select, Type clrType) { return new SqlSubSelect(nodeType, clrType, select); }
    }

    public abstract class SqlNode
    {
        protected SqlNode(SqlNodeType nodeType, Expression sourceExpression) { NodeType = nodeType; SourceExpression = sourceExpression; }
        public SqlNodeType NodeType { get; }
        public Expression SourceExpression { get; }
        public virtual IEnumerable<SqlNode> Children() { return Enumerable.Empty<SqlNode>(); }
    }

    public abstract class SqlExpression : SqlNode
    {
        protected SqlExpression(SqlNodeType nodeType, Type clrType, ProviderType sqlType, Expression sourceExpression) : base(nodeType, sourceExpression)
        {
            ClrType = clrType;
            SqlType = sqlType ?? new ProviderType(clrType);
        }
        public Type ClrType { get; }
        public ProviderType SqlType { get; }
    }

    public abstract class SqlSource : SqlNode
    {
        protected SqlSource(SqlNodeType nodeType, Expression sourceExpression) : base(nodeType, sourceExpression) { }
    }

    public class SqlParameter : SqlExpression
    {
        public SqlParameter(Type clrType, ProviderType sqlType, string name, object value, Expression sourceExpression) : base(SqlNodeType.Parameter, clrType, sqlType, sourceExpression)
        {
            Name = name;
            Value = value;
        }
        public string Name { get; }
        public object Value { get; }
    }

    public class SqlFunctionCall : SqlExpression
    {
        public SqlFunctionCall(Type clrType, ProviderType sqlType, string name, IEnumerable<SqlExpression> arguments, Expression source) : base(SqlNodeType.FunctionCall, clrType, sqlType, source)
        {
            Name = name;
            Arguments = arguments.ToList();
        }
        public string Name { get; }
        public List<SqlExpression> Arguments { get; }
        public override IEnumerable<SqlNode> Children() { return Arguments; }
    }

    public class SqlBinary : SqlExpression
    {
        public SqlBinary(SqlNodeType nodeType, Type clrType, ProviderType sqlType, SqlExpression left, SqlExpression right) : base(nodeType, clrType, sqlType, left.SourceExpression)
        {
            Left = left;
            Right = right;
        }
        public SqlExpression Left { get; }
        public SqlExpression Right { get; }
        public override IEnumerable<SqlNode> Children() { return new SqlNode[] { Left, Right }; }
    }

    public class SqlSimpleExpression : SqlExpression
    {
        public SqlSimpleExpression(SqlExpression expression) : base(SqlNodeType.Simple, expression.ClrType, expression.SqlType, expression.SourceExpression) { Expression = expression; }
        public SqlExpression Expression { get; }
        public override IEnumerable<SqlNode> Children() { return new SqlNode[] { Expression }; }
    }

    public class SqlSubSelect : SqlExpression
    {
        public SqlSubSelect(SqlNodeType nodeType, Type clrType, SqlSelect select) : base(nodeType, clrType, null, select.SourceExpression) { Select = select; }
        public SqlSelect Select { get; }
        public override IEnumerable<SqlNode> Children() { return new SqlNode[] { Select }; }
    }

    public class SqlColumn : SqlExpression
    {
        public SqlColumn(Type clrType, ProviderType sqlType, string name, MetaDataMember member, SqlExpression expression, Expression sourceExpression) : base(SqlNodeType.Column, clrType, sqlType, sourceExpression)
        {
            Name = name;
            Expression = expression;
        }
        public string Name { get; }
        public SqlExpression Expression { get; }
        public override IEnumerable<SqlNode> Children() { return new SqlNode[] { Expression }; }
    }

    public class SqlColumnRef : SqlExpression
    {
        public SqlColumnRef(SqlColumn column) : base(SqlNodeType.ColumnRef, column.ClrType, column.SqlType, column.SourceExpression) { Column = column; }
        public SqlColumn Column { get; }
    }

    public class SqlRow : SqlNode
    {
        public SqlRow(Expression sourceExpression) : base(SqlNodeType.Row, sourceExpression) { }
        public List<SqlColumn> Columns { get; } = new List<SqlColumn>();
        public override IEnumerable<SqlNode> Children() { return Columns; }
    }

    public class SqlSelect : SqlNode
    {
        public SqlSelect(SqlExpression selection, SqlSource from, Expression sourceExpression) : base(SqlNodeType.Select, sourceExpression)
        {
            Selection = selection;
            From = from;
            Row = new SqlRow(sourceExpression);
        }
        public SqlExpression Selection { get; set; }
        public SqlSource From { get; set; }
        public SqlExpression Where { get; set; }
        public SqlExpression Top { get; set; }
        public SqlOrderingType OrderingType { get; set; }
        public SqlRow Row { get; }
        public override IEnumerable<SqlNode> Children() { return new SqlNode[] { Selection, From, Where, Top, Row }; }
    }

    public class SqlAlias : SqlSource
    {
        public SqlAlias(SqlNode node) : base(SqlNodeType.Alias, node.SourceExpression) { Node = node; }
        public SqlNode Node { get; }
        public override IEnumerable<SqlNode> Children() { return new SqlNode[] { Node }; }
    }

    public class SqlAliasRef : SqlExpression
    {
        public SqlAliasRef(SqlAlias alias) : base(SqlNodeType.AliasRef, typeof(object), null, alias.SourceExpression) { Alias = alias; }
        public SqlAlias Alias { get; }
    }

    public class SqlTable : SqlNode
    {
        public SqlTable(string name, Expression sourceExpression) : base(SqlNodeType.Table, sourceExpression) { Name = name; }
        public string Name { get; }
    }

    public abstract class SqlStatement : SqlNode
    {
        protected SqlStatement(SqlNodeType nodeType, Expression sourceExpression) : base(nodeType, sourceExpression) { }
    }

    public class SqlInsert : SqlStatement
    {
        public SqlInsert(SqlTable table, Expression sourceExpression) : base(SqlNodeType.Insert, sourceExpression) { Table = table; }
        public SqlTable Table { get; }
    }

    public class SqlBlock : SqlStatement
    {
        public SqlBlock(Expression sourceExpression) : base(SqlNodeType.Block, sourceExpression) { }
        public List<SqlStatement> Statements { get; } = new List<SqlStatement>();
        public override IEnumerable<SqlNode> Children() { return Statements; }
    }

    public static class SqlDuplicator
    {
        // The stand-in's nodes are not rewritten after conversion, so a shared node serves as its copy.
        public static SqlExpression Copy(SqlExpression node) { return node; }
    }
}
