// Stand-in for ReflectLinq's query converter (see ReflectLinq.cs): it hands method calls, member accesses,
// First and the aggregates to the virtual methods that 003 overrides, makes each constant a parameter and
// refuses what only the engine translates (tables and the other sequence operators).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace ReflectLinq.SqlClient
{
    public class GroupInfo
    {
        public SqlSelect SelectWithGroup;
        public SqlExpression ElementOnGroupSource;
    }

    public class QueryConverter
    {
        protected readonly IDataServices services;
        protected readonly TypeSystemProvider typeProvider;
        protected readonly Translator translator;
        protected readonly SqlFactory sql;
        protected readonly Dictionary<ParameterExpression, SqlExpression> map = new Dictionary<ParameterExpression, SqlExpression>();
        protected bool outerNode;
        protected Expression dominatingExpression;
        int parameterCount;

        public QueryConverter(IDataServices services, TypeSystemProvider typeProvider, Translator translator, SqlFactory sql)
        {
            this.services = services;
            this.typeProvider = typeProvider;
            this.translator = translator;
            this.sql = sql;
        }

        public ConverterStrategy ConverterStrategy { get; set; }

        public SqlNode ConvertOuter(Expression node)
        {
            dominatingExpression = node;
            outerNode = true;
            SqlNode result = Visit(node);
            return result is SqlExpression expression ? new SqlSelect(expression, null, node) : result;
        }

        protected SqlNode Visit(Expression node)
        {
            bool outer = outerNode;
            outerNode = false;
            try
            {
                switch (node)
                {
                    case ConstantExpression constant when constant.Value is IQueryable:
                        throw Error.EngineOnly("tables");
                    case ConstantExpression constant:
                        return new SqlParameter(constant.Type, typeProvider.From(constant.Type), "@p" + parameterCount++, constant.Value, constant);
                    case MemberExpression member:
                        return VisitMemberAccess(member);
                    case MethodCallExpression call when call.Method.DeclaringType == typeof(Queryable) || call.Method.DeclaringType == typeof(Enumerable):
                        outerNode = outer;
                        return VisitSequenceOperatorCall(call);
                    case MethodCallExpression call:
                        return VisitMethodCall(call);
                    case UnaryExpression quote when quote.NodeType == ExpressionType.Quote:
                        return Visit(quote.Operand);
                    case ParameterExpression parameter when map.ContainsKey(parameter):
                        return map[parameter];
                }
                throw Error.EngineOnly("the expression " + node.NodeType);
            }
            finally
            {
                outerNode = outer;
            }
        }

        SqlNode VisitSequenceOperatorCall(MethodCallExpression call)
        {
            LambdaExpression lambda = call.Arguments.Count > 1 ? GetLambda(call.Arguments[1]) : null;
            switch (call.Method.Name)
            {
                case "First": return VisitFirst(call.Arguments[0], lambda, true);
                case "Single": return VisitFirst(call.Arguments[0], lambda, false);
                case "Count": return VisitAggregate(call.Arguments[0], lambda, SqlNodeType.Count, call.Type);
                case "LongCount": return VisitAggregate(call.Arguments[0], lambda, SqlNodeType.LongCount, call.Type);
                case "Sum": return VisitAggregate(call.Arguments[0], lambda, SqlNodeType.Sum, call.Type);
                case "Min": return VisitAggregate(call.Arguments[0], lambda, SqlNodeType.Min, call.Type);
                case "Max": return VisitAggregate(call.Arguments[0], lambda, SqlNodeType.Max, call.Type);
                case "Average": return VisitAggregate(call.Arguments[0], lambda, SqlNodeType.Avg, call.Type);
                case "Skip": return GenerateSkipTake(VisitSequence(call.Arguments[0]), VisitExpression(call.Arguments[1]), null);
                case "Take": return GenerateSkipTake(VisitSequence(call.Arguments[0]), null, VisitExpression(call.Arguments[1]));
            }
            throw Error.EngineOnly("the sequence operator " + call.Method.Name);
        }

        protected SqlExpression VisitExpression(Expression expression) { return (SqlExpression)Visit(expression); }

        protected SqlSelect VisitSequence(Expression expression) { return CoerceToSequence(Visit(expression)); }

        protected SqlSelect CoerceToSequence(SqlNode node)
        {
            if (node is SqlSelect select) return select;
            throw Error.EngineOnly("a sequence from " + node.NodeType);
        }

        // The engine wraps a select that has Top or ordering before it is changed; the stand-in's selects are new.
        protected SqlSelect LockSelect(SqlSelect select) { return select; }

        protected bool IsSequenceOperatorCall(MethodCallExpression call, string name)
        {
            return (call.Method.DeclaringType == typeof(Queryable) || call.Method.DeclaringType == typeof(Enumerable)) && call.Method.Name == name;
        }

        protected LambdaExpression GetLambda(Expression expression)
        {
            while (expression.NodeType == ExpressionType.Quote) expression = ((UnaryExpression)expression).Operand;
            return expression as LambdaExpression;
        }

        protected bool IsGrouping(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IGrouping<,>);
        }

        // The stand-in translates no GroupBy, so no node belongs to a group.
        protected GroupInfo FindGroupInfo(SqlNode node) { return null; }

        protected SqlExpression GetAggregate(SqlNodeType aggType, Type clrType, SqlExpression expression)
        {
            string name = aggType == SqlNodeType.LongCount ? "COUNT" : aggType.ToString().ToUpperInvariant();
            var arguments = expression == null ? new SqlExpression[0] : new[] { expression };
            return new SqlFunctionCall(clrType, typeProvider.From(clrType), name, arguments, dominatingExpression);
        }

        protected virtual SqlSelect GenerateSkipTake(SqlSelect sequence, SqlExpression skipExp, SqlExpression takeExp) { throw Error.EngineOnly("Skip and Take"); }

        protected virtual SqlNode VisitAggregate(Expression sequence, LambdaExpression lambda, SqlNodeType aggType, Type returnType) { throw Error.EngineOnly("aggregates"); }

        protected virtual SqlNode VisitFirst(Expression sequence, LambdaExpression lambda, bool isFirst) { throw Error.EngineOnly("First"); }

        protected virtual SqlNode VisitMemberAccess(MemberExpression expression) { throw Error.EngineOnly("the member " + expression.Member.Name); }

        protected virtual SqlNode VisitMethodCall(MethodCallExpression mc) { throw Error.EngineOnly("the method " + mc.Method.Name); }
    }
}
