using System;
using System.Collections.Generic;
using ReflectLinq.SqlClient;
namespace LinqToSqLite {
    // Writes a converted query as SQLite's SQL: values as parameters, "||" to join strings, Limit(skip, take) as LIMIT skip, take.
    class SQLiteFormatter {
        internal string Format(SqlNode node) {
            SqlSelect select = node as SqlSelect;
            if (select != null) {
                string text = "SELECT " + (select.Selection == null ? "*" : Format(select.Selection));
                if (select.From != null) text += " FROM " + Format(select.From);
                if (select.Where != null) text += " WHERE " + Format(select.Where);
                SqlFunctionCall limit = select.Top as SqlFunctionCall;
                if (limit != null) text += " LIMIT " + Format(limit.Arguments[0]) + ", " + Format(limit.Arguments[1]);
                return text;
            }
            if (node is SqlParameter) return ((SqlParameter)node).Name;
            if (node is SqlSimpleExpression) return Format(((SqlSimpleExpression)node).Expression);
            if (node is SqlColumn) return Format(((SqlColumn)node).Expression);
            if (node is SqlColumnRef) return Format(((SqlColumnRef)node).Column);
            if (node is SqlSubSelect) return "(" + Format(((SqlSubSelect)node).Select) + ")";
            if (node is SqlAlias) return "(" + Format(((SqlAlias)node).Node) + ")";
            SqlBinary binary = node as SqlBinary;
            if (binary != null) {
                string op = binary.NodeType == SqlNodeType.Sub ? " - " : binary.ClrType == typeof(string) ? " || " : " + ";
                return "(" + Format(binary.Left) + op + Format(binary.Right) + ")";
            }
            SqlFunctionCall call = node as SqlFunctionCall;
            if (call != null) {
                List<string> arguments = new List<string>();
                foreach (SqlExpression argument in call.Arguments) arguments.Add(Format(argument));
                return call.Name + "(" + (arguments.Count == 0 && call.Name == "COUNT" ? "*" : string.Join(", ", arguments)) + ")";
            }
            throw new NotSupportedException("SQLiteFormatter cannot write " + node.NodeType);
        }
    }
}
