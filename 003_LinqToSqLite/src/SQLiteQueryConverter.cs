/*
 * Translates LINQ expression trees into SQL node trees for SQLite by overriding a base query
 * converter wherever SQLite's SQL differs: row limits, aggregates, single-element queries,
 * DateTime and string members, and string methods. Row limits become a function call named Limit
 * with a skip and a take argument, stored in a select's Top slot, with -1 filling a missing bound.
 * The overrides share the base converter's protected state: map binds lambda parameters to SQL
 * nodes, outerNode decides whether a plain select or a subselect is returned, and
 * dominatingExpression is the source of new nodes. Members and string methods not handled here
 * fall through to the base converter.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using ReflectLinq.SqlClient;
using System.Data.Linq.Mapping;
using ReflectLinq;
namespace LinqToSqLite {
    /// <summary>
    /// Declares no fields of its own; all its work goes through the base's protected members such
    /// as typeProvider, sql and map.
    /// </summary>
    internal class SQLiteQueryConverter : QueryConverter {
        public SQLiteQueryConverter(IDataServices services, TypeSystemProvider typeProvider, Translator translator, SqlFactory sql)
            : base(services, typeProvider, translator, sql) {

        }
        /// <summary>
        /// Rather than nesting selects, writes both counts into the select's Top slot as one Limit
        /// call and returns the same select object; Skip(5) alone gives Limit(5, -1) and Take(3)
        /// alone gives Limit(-1, 3).
        /// </summary>
        protected override SqlSelect GenerateSkipTake(SqlSelect sequence, SqlExpression skipExp, SqlExpression takeExp) {
            Type intType = typeof(int);
            ProviderType intSqlType = this.typeProvider.From(intType);
            // A constant -1 fills either null argument, so the Limit call always has exactly two
            // arguments in skip-then-take order.
            skipExp = skipExp ?? this.VisitExpression(Expression.Constant(-1));
            takeExp = takeExp ?? this.VisitExpression(Expression.Constant(-1));
            IEnumerable<SqlExpression> skiptake = new SqlExpression[] { skipExp, takeExp };
            // takeExp is read only after the fallback above, so its SourceExpression is never
            // taken from null; any Top already on the select is overwritten.
            sequence.Top = new SqlFunctionCall(intType, intSqlType, "Limit", skiptake, takeExp.SourceExpression);
            return sequence;
        }

        /// <summary>
        /// Counts use a lambda as a filter that becomes the WHERE clause, while other aggregates
        /// use it as the value aggregated. At the outer level it returns a select of the aggregate;
        /// inside a known group it adds a column to the group's select; otherwise it returns a
        /// scalar subselect.
        /// </summary>
        protected override SqlNode VisitAggregate(Expression sequence, LambdaExpression lambda, SqlNodeType aggType, Type returnType) {
            bool isCount = aggType == SqlNodeType.Count || aggType == SqlNodeType.LongCount;
            // Visit Sequence
            SqlNode node = this.Visit(sequence);
            // The sequence is wrapped in an alias so the aggregate reads its rows through aref;
            // both are replaced below when a Select call is folded in.
            SqlSelect select = this.CoerceToSequence(node);
            SqlAlias alias = new SqlAlias(select);
            SqlAliasRef aref = new SqlAliasRef(alias);
            MethodCallExpression sequenceCast = sequence as MethodCallExpression;

            // For a nested non-count aggregate with no lambda, or an identity lambda like x => x,
            // over a Select call, the Select's lambda becomes the aggregate's argument over the
            // Select's source, so xs.Select(x => x.Price).Sum() sums x.Price over xs directly.
            if (!this.outerNode && !isCount) {
                if (lambda == null || lambda.Parameters.Count == 1 && lambda.Parameters[0] == lambda.Body) {
                    if (sequenceCast != null && this.IsSequenceOperatorCall(sequenceCast, "Select") && select.From is SqlAlias) {
                        LambdaExpression slambda = this.GetLambda(sequenceCast.Arguments[1]);
                        // Rebuilds the Select's lambda with the same delegate type, body and
                        // parameters, so the parameter bound below is the one its body refers to.
                        lambda = Expression.Lambda(slambda.Type, slambda.Body, slambda.Parameters);
                        alias = (SqlAlias)select.From;
                        aref = new SqlAliasRef(alias);
                    }
                }
            }
            // A lambda whose body type TypeSystem.IsSimpleType rejects throws here, before any SQL
            // is built.
            if (lambda != null && !TypeSystem.IsSimpleType(lambda.Body.Type)) {
                throw Error.CannotAggregateType(lambda.Body.Type);
            }
            // Rows of a runtime-only type can only be counted unless they form a grouping or a
            // lambda picks a value; Sum or Max over them without a selector throws.
            if (select.Selection.SqlType.IsRuntimeOnlyType && !this.IsGrouping(sequence.Type) && !isCount && lambda == null) {
                throw Error.NonCountAggregateFunctionsAreNotValidOnProjections(aggType);
            }
            if (lambda != null) {

                // Binding the parameter to aref makes its references in the body read columns of
                // the alias; the grouping branch rebinds it.
                map[lambda.Parameters[0]] = aref;
            }
            if (outerNode) {
                SqlExpression arg = (lambda != null) ? this.VisitExpression(lambda.Body) : null;
                SqlExpression where = null;
                // use where instead
                if (isCount && arg != null) {
                    where = arg;
                    arg = null;
                }
                else if (arg == null && !isCount) {
                    arg = aref;
                }
                if (arg != null) {
                    arg = new SqlSimpleExpression(arg);
                }
                // The select reads from alias, which after Select folding is the Select's source
                // rather than its projection.
                SqlSelect result = new SqlSelect(this.GetAggregate(aggType, returnType, arg), alias, dominatingExpression);
                result.Where = where;
                result.OrderingType = SqlOrderingType.Never;
                return result;
            }
            GroupInfo info;
            SqlExpression exp;
            SqlExpression ag;
            SqlColumn cref;
            // Counts with a filter lambda never take the grouping path; they reach the subselect
            // below, where the lambda becomes a WHERE clause.
            if (!isCount || lambda == null) {
                // When group information exists for the visited node, the aggregate goes into that
                // group's select instead of a subquery.
                info = this.FindGroupInfo(node);
                if (info != null) {
                    exp = null;
                    if (lambda != null) {
                        // Each aggregate column gets a fresh copy of the group's element
                        // expression, so no element node is shared between columns.
                        map[lambda.Parameters[0]] = SqlDuplicator.Copy(info.ElementOnGroupSource);
                        exp = this.VisitExpression(lambda.Body);
                    }
                    else if (!isCount) {
                        exp = info.ElementOnGroupSource;
                    }
                    if (exp != null) {
                        exp = new SqlSimpleExpression(exp);
                    }
                    ag = this.GetAggregate(aggType, returnType, exp);
                    // The aggregate is appended as one more column of the group's select row, and
                    // the caller receives a reference to that column.
                    cref = new SqlColumn(ag.ClrType, ag.SqlType, null, null, ag, dominatingExpression);
                    info.SelectWithGroup.Row.Columns.Add(cref);
                    return new SqlColumnRef(cref);
                }
            }
            // Reached below the outer level when no group applies; the scalar subselect yields the
            // single aggregate value.
            SqlExpression arg2 = (lambda != null) ? this.VisitExpression(lambda.Body) : null;
            if (arg2 != null) {
                arg2 = new SqlSimpleExpression(arg2);
            }
            // The argument is null for counts, aref without a lambda, and the lambda body
            // otherwise; counts put the body in WHERE instead, so Count(x => x.Active) filters on
            // x.Active.
            SqlSelect result2 = new SqlSelect(this.GetAggregate(aggType, returnType, (isCount) ? null : ((lambda == null) ? aref : arg2)), alias, dominatingExpression);
            result2.Where = (isCount) ? arg2 : null;
            return this.sql.SubSelect(SqlNodeType.ScalarSubSelect, result2);
        }
        /// <summary>
        /// The optional predicate lambda becomes the WHERE clause. When isFirst is true the select
        /// is capped at one row; when false no limit is set. At the outer level the select is
        /// returned as is, and nested it becomes a subselect.
        /// </summary>
        protected override SqlNode VisitFirst(Expression sequence, LambdaExpression lambda, bool isFirst) {
            SqlSelect select = this.LockSelect(this.VisitSequence(sequence));
            if (lambda != null) {
                // The cast requires the locked select's selection to be a SqlAliasRef; any other
                // node throws InvalidCastException.
                map[lambda.Parameters[0]] = (SqlAliasRef)select.Selection;
                select.Where = this.VisitExpression(lambda.Body);
            }
            if (isFirst) {
                Expression skipExpression = Expression.Constant(-1);
                Expression takeExpression = Expression.Constant(1);
                SqlExpression skipExp = this.VisitExpression(skipExpression);
                SqlExpression takeExp = this.VisitExpression(takeExpression);
                IEnumerable<SqlExpression> skiptake = new SqlExpression[] { skipExp, takeExp };
                Type integerType = typeof(int);
                ProviderType integerSqlType = this.typeProvider.From(integerType);
                // Skip -1 and take 1 use the same layout GenerateSkipTake produces, so at most one
                // row comes back; the source here is dominatingExpression.
                select.Top = new SqlFunctionCall(integerType, integerSqlType, "Limit", skiptake, dominatingExpression);
            }
            if (outerNode) {
                return select;
            }
            // A scalar subselect is used when the selected CLR type maps to a column-capable type
            // such as int; otherwise an Element subselect carrying sequence.Type.
            SqlNodeType elementType = (this.typeProvider.From(select.Selection.ClrType).CanBeColumn) ? SqlNodeType.ScalarSubSelect : SqlNodeType.Element;
            return this.sql.SubSelect(elementType, select, sequence.Type);
        }
        /// <summary>
        /// Any other member, including DateTime members missing from the switch, falls out of it
        /// and goes to the base converter.
        /// </summary>
        protected override SqlNode VisitMemberAccess(MemberExpression expression) {
            if (expression.Expression.Type == typeof(DateTime)) {
                Type integerType = typeof(int);
                ProviderType stringSqlType = this.typeProvider.From(typeof(string));
                switch (expression.Member.Name) {
                    // strftime gives text, which SQLite never finds equal to a number: adding 0 makes it one
                    case "Year":
                        SqlExpression year = this.VisitExpression(Expression.Constant("%Y"));
                        // The strftime call is typed int on the CLR side but carries the string
                        // provider type of its text output; the Add node carries the int provider
                        // type.
                        return new SqlBinary(SqlNodeType.Add, integerType, this.typeProvider.From(integerType), new SqlFunctionCall(integerType, stringSqlType, "strftime", new SqlExpression[] { year, this.VisitExpression(expression.Expression) }, dominatingExpression), this.VisitExpression(Expression.Constant(0)));
                    case "Month":
                        // %m yields two-digit text such as 03, and adding 0 turns it into the
                        // integer 3, so Month == 3 compares equal.
                        SqlExpression month = this.VisitExpression(Expression.Constant("%m"));
                        return new SqlBinary(SqlNodeType.Add, integerType, this.typeProvider.From(integerType), new SqlFunctionCall(integerType, stringSqlType, "strftime", new SqlExpression[] { month, this.VisitExpression(expression.Expression) }, dominatingExpression), this.VisitExpression(Expression.Constant(0)));
                    case "Day":
                        SqlExpression day = this.VisitExpression(Expression.Constant("%d"));
                        return new SqlBinary(SqlNodeType.Add, integerType, this.typeProvider.From(integerType), new SqlFunctionCall(integerType, stringSqlType, "strftime", new SqlExpression[] { day, this.VisitExpression(expression.Expression) }, dominatingExpression), this.VisitExpression(Expression.Constant(0)));
                    case "Date":
                        Type dateTimeType = typeof(DateTime);
                        ProviderType dateTimeSqlType = this.typeProvider.From(dateTimeType);
                        SqlExpression date = this.VisitExpression(Expression.Constant("%Y-%m-%d"));
                        // Only the %Y-%m-%d part is kept, so the time of day is dropped; unlike
                        // the parts above, the text is not converted and the node is typed
                        // DateTime.
                        return new SqlFunctionCall(dateTimeType, dateTimeSqlType, "strftime", new SqlExpression[] { date, this.VisitExpression(expression.Expression) }, dominatingExpression);
                }
            }
            else if (expression.Expression.Type == typeof(string)) {
                Type type = typeof(int);
                ProviderType sqlType = this.typeProvider.From(type);
                switch (expression.Member.Name) {
                    case "Length":
                        // In SQLite, length() of a text value counts characters.
                        return new SqlFunctionCall(type, sqlType, "length", new SqlExpression[] { this.VisitExpression(expression.Expression) }, dominatingExpression);
                }
            }
            return base.VisitMemberAccess(expression);
        }
        /// <summary>
        /// Only instance calls on strings are handled; static calls, calls on other types and
        /// unmatched string methods go to the base converter.
        /// </summary>
        protected override SqlNode VisitMethodCall(MethodCallExpression mc) {
            if (mc.Object != null && mc.Object.Type == typeof(string)) {
                switch (mc.Method.Name) {
                    case "Substring":
                        Type type = mc.Method.ReturnType;

                        SqlExpression length;
                        // Without a length argument, int.MaxValue lets substr run to the end of
                        // the string.
                        if (mc.Arguments.Count > 1) {
                            length = this.VisitExpression(mc.Arguments[1]);
                        }
                        else {
                            length = this.VisitExpression(Expression.Constant(int.MaxValue));
                        }
                        // substr counts from 1, Substring from 0
                        SqlExpression start = new SqlBinary(SqlNodeType.Add, typeof(int), this.typeProvider.From(typeof(int)), this.VisitExpression(mc.Arguments[0]), this.VisitExpression(Expression.Constant(1)));
                        // s.Substring(1, 3) becomes substr(s, 1 + 1, 3), which for hello returns
                        // ell; Substring(2) becomes substr(s, 3, int.MaxValue).
                        SqlExpression[] @params = new[] { this.VisitExpression(mc.Object), start, length };
                        return new SqlFunctionCall(type, this.typeProvider.From(type), "substr", @params, dominatingExpression);
                    case "IndexOf":
                        Type returnType = mc.Method.ReturnType;
                        List<SqlExpression> arguments = new List<SqlExpression>();
                        arguments.Add(this.VisitExpression(mc.Object));
                        arguments.Add(this.VisitExpression(mc.Arguments[0]));
                        // instr counts from 1 and gives 0 for no match, IndexOf from 0 and -1
                        SqlExpression position = new SqlFunctionCall(returnType, this.typeProvider.From(returnType), "instr", arguments, dominatingExpression);
                        // Subtracting 1 lines both up: instr(hello, ll) gives 3, minus 1 is 2, as
                        // IndexOf returns; no match gives 0 - 1 = -1.
                        return new SqlBinary(SqlNodeType.Sub, returnType, this.typeProvider.From(returnType), position, this.VisitExpression(Expression.Constant(1)));
                    case "Trim":
                        Type returnTypeTrim = mc.Method.ReturnType;
                        SqlExpression[] trimParams = new[] { this.VisitExpression(mc.Object) };
                        return new SqlFunctionCall(returnTypeTrim, this.typeProvider.From(returnTypeTrim), "Trim", trimParams, dominatingExpression);
                    case "TrimStart":
                        Type returnTypeTrimStart = mc.Method.ReturnType;
                        SqlExpression[] trimStartParams = new[] { this.VisitExpression(mc.Object) };
                        return new SqlFunctionCall(returnTypeTrimStart, this.typeProvider.From(returnTypeTrimStart), "LTrim", trimStartParams, dominatingExpression);
                    case "TrimEnd":
                        Type returnTypeTrimEnd = mc.Method.ReturnType;
                        SqlExpression[] trimEndParams = new[] { this.VisitExpression(mc.Object) };
                        return new SqlFunctionCall(returnTypeTrimEnd, this.typeProvider.From(returnTypeTrimEnd), "RTrim", trimEndParams, dominatingExpression);
                    case "Insert":
                        Type returnTypeInsert = mc.Method.ReturnType;
                        // Insert requires its index and inserted text to be constants in the
                        // expression tree; the casts throw InvalidCastException for any other
                        // argument.
                        int startIndex = (int)((ConstantExpression)mc.Arguments[0]).Value;
                        string value = (string)((ConstantExpression)mc.Arguments[1]).Value;
                        SqlExpression insertValue = this.VisitExpression(mc.Object);
                        SqlExpression insertStartIndex = this.VisitExpression(Expression.Constant(startIndex));
                        // The result is leftstr(s, i) + value + rightstr(s, length(s) - i); for
                        // abcd.Insert(1, X) that is leftstr(abcd, 1) + X + rightstr(abcd, 3),
                        // piece counts 1 and 3 summing to the length 4.
                        SqlFunctionCall leftString = new SqlFunctionCall(returnTypeInsert, this.typeProvider.From(returnTypeInsert), "leftstr", new[] { insertValue, insertStartIndex }, dominatingExpression);
                        SqlBinary left = new SqlBinary(SqlNodeType.Add, typeof(string), this.typeProvider.From(typeof(string)), leftString, this.VisitExpression(Expression.Constant(value)));
                        Type integerType = typeof(int);
                        ProviderType integerSqlType = this.typeProvider.From(typeof(int));
                        SqlFunctionCall valueLength = new SqlFunctionCall(integerType, integerSqlType, "length", new[] { this.VisitExpression(mc.Object) }, dominatingExpression);
                        // length(s) is evaluated in SQL because s is not known at translation
                        // time, while i is the constant read above.
                        SqlBinary rightIndex = new SqlBinary(SqlNodeType.Sub, typeof(int), this.typeProvider.From(typeof(int)), valueLength, insertStartIndex);
                        SqlFunctionCall rightString = new SqlFunctionCall(typeof(string), this.typeProvider.From(typeof(string)), "rightstr", new[] { insertValue, rightIndex }, dominatingExpression);
                        left = new SqlBinary(SqlNodeType.Add, typeof(string), this.typeProvider.From(typeof(string)), left, rightString);
                        return left;
                    case "Remove":
                        Type returnTypeRemove = mc.Method.ReturnType;
                        // Remove likewise reads its start index, and its count when given, as
                        // constants, so the casts throw for computed arguments.
                        int removeStartIndex = (int)((ConstantExpression)mc.Arguments[0]).Value;

                        SqlExpression removeValue = this.VisitExpression(mc.Object);
                        SqlExpression removeValue2 = this.VisitExpression(mc.Object);
                        SqlExpression removeStartIndexSql = this.VisitExpression(Expression.Constant(removeStartIndex));
                        // leftstr gets the start index as its count, so abcdef.Remove(2)
                        // translates to leftstr(s, 2) alone.
                        SqlFunctionCall leftStr = new SqlFunctionCall(typeof(string), this.typeProvider.From(typeof(string)), "leftstr", new[] { removeValue2, removeStartIndexSql }, dominatingExpression);
                        if (mc.Arguments.Count == 2) {
                            int count = (int)((ConstantExpression)mc.Arguments[1]).Value;
                            // start + count is added in C# at translation time, so
                            // abcdef.Remove(1, 2) gives index 3, rightstr(s, 6 - 3), and
                            // leftstr(s, 1) + rightstr(s, 3) as the result.
                            SqlExpression index = this.VisitExpression(Expression.Constant(removeStartIndex + count));
                            Type valueType = typeof(int);
                            ProviderType valueSqlType = this.typeProvider.From(typeof(int));
                            SqlFunctionCall valueLengthFunc = new SqlFunctionCall(valueType, valueSqlType, "length", new[] { removeValue }, dominatingExpression);
                            SqlBinary difference = new SqlBinary(SqlNodeType.Sub, typeof(int), this.typeProvider.From(typeof(int)), valueLengthFunc, index);
                            SqlFunctionCall valueRight = new SqlFunctionCall(typeof(string), this.typeProvider.From(typeof(string)), "rightstr", new[] { removeValue, difference }, dominatingExpression);
                            SqlBinary combined = new SqlBinary(SqlNodeType.Add, returnTypeRemove, this.typeProvider.From(returnTypeRemove), leftStr, valueRight);
                            return combined;
                        }
                        return leftStr;
                    case "Replace":
                        Type returnTypeReplace = mc.Method.ReturnType;
                        ProviderType returnTypeReplaceProvider = this.typeProvider.From(returnTypeReplace);
                        SqlExpression text = this.VisitExpression(mc.Object);
                        SqlExpression oldValue = this.VisitExpression(mc.Arguments[0]);
                        SqlExpression newValue = this.VisitExpression(mc.Arguments[1]);
                        // Unlike Insert and Remove, all three arguments are translated rather than
                        // read as constants, so columns may be passed.
                        return new SqlFunctionCall(returnTypeReplace, returnTypeReplaceProvider, "Replace", new[] { text, oldValue, newValue }, dominatingExpression);
                }
            }
            return base.VisitMethodCall(mc);
        }
    }
}
